/*
 * Introduces a scene. On the first Update it shows the inventory, resets the quest to 0 and plays
 * the start panel. When the panel's transition completes, the quest moves to stage 10 and the
 * panel is deactivated rather than destroyed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("HG/Scene Controllers/Scene 70a")]
public class scn70a_controller : scn_controller
{
    public Camera worldCamera;

    public UIPanel startScenePanelPrefab;

    bool initialized = false;

    void Initialize()
    {
        H2Inventory.Instance.ShowInventIfNot (0.01f);

        Quest.Destroy ();
        Quest.Set (0);

        if (worldCamera == null)
            worldCamera = Camera.main;

        StartCoroutine (ShowStartPanel ());

        initialized = true;
    }

    IEnumerator ShowStartPanel()
    {
        UIPanel panel = Instantiate (startScenePanelPrefab) as UIPanel;
        // The short wait comes after the panel is created but before the callback is attached and
        // the transition starts.
        yield return new WaitForSeconds(0.1f);
        panel.SetTempTransitionDelegate(
            delegate(UIPanelBase pb1, EZTransition ezTr1)
            {
				Quest.GetQuest().SetStage(10);
                panel.gameObject.SetActiveRecursively(false);
            }
            );
        
        panel.StartTransition("Bring In Forward");
    }

    void Update ()
    {
        if (!initialized)
            Initialize ();
    }
}

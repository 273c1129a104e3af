/*
 * Makes its GameObject a click target that ends the scene. On the first Update it resets the quest
 * to stage 0 and subscribes to input. When a click hits this object while the quest is at
 * questStage and no search mode is active, it moves the quest ten stages on and destroys it. It
 * then shows the end panel and loads nextLevel when the panel's transition completes.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("HG/Other")]
public class GoToNextSceneObject : MonoBehaviour,IObserver<Vector2>
{
    public int questStage;
    public UIPanel endScenePanelPrefab;
    public string nextLevel;

    public Camera wc;

    bool initialized = false;
    public float waitTime = 0.5f;

    void Initialize()
    {
        Quest.Destroy ();
        Quest.Set (0);

        Globals.RegisterInput (this);

        if (wc == null)
            wc = Camera.main;

        initialized = true;
    }

    void Update()
    {
        if (!initialized)
            Initialize ();
    }
   
    public void OnNext (Vector2 info)
    {
        if (Quest.Get () == questStage && Globals.GetGameMode () == SearchHelper.SearchMode.None && Globals.GetObjectFromScreenPoint (wc, info) == gameObject)
        {
            Quest.Set (questStage+10);
            Quest.Destroy();

            StartCoroutine (ShowEndPanel (endScenePanelPrefab));
        }

    }

    /// <summary>
    /// Waits waitTime after creating the panel before registering the load callback and starting
    /// the "Bring In Forward" transition.
    /// </summary>
    IEnumerator ShowEndPanel(UIPanel pp)
    {
        UIPanel panel = Instantiate (pp) as UIPanel;
        yield return new WaitForSeconds(waitTime);
        panel.SetTempTransitionDelegate(
            delegate(UIPanelBase pb1, EZTransition ezTr1)
            {
                Application.LoadLevel(nextLevel);
            }
        );
        
        panel.StartTransition("Bring In Forward");
    }

    public void OnCompleted ()
    {
    }

    public void OnError ()
    {
    }		
}

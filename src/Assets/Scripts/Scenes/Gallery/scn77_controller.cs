/*
 * Shows the gallery background for the user's language and leaves the scene when the background is
 * tapped. Initialize, run from the first Update, removes "n1" from the inventory, registers for
 * input, resets the quest to 0 and clears the search mode.
 */
using UnityEngine;
using System;

[AddComponentMenu("HG/Scene Controllers/Scene 77")]
public class scn77_controller : scn_controller, IObserver<Vector2> {

    public Collider backgroundCollider;
    public GameObject ruBack;
    public GameObject engBack;
    public GameObject espBack;
    public GameObject frBack;
    public GameObject itBack;
    public GameObject germBack;
    public Camera wc;

    public string nextLevel;
    public UIPanel endScenePanelPrefab;

    bool initialized = false;


    void Initialize() {

        // Removal is done only after ContainsId confirms the item is there.
        if (H2Inventory.Instance.ContainsId("n1"))
            H2Inventory.Instance.RemoveInventoryElement("n1");
        H2Inventory.Instance.HideInventIf();

        Globals.RegisterInput(this);
        Quest.Destroy();
        Quest.Set(0);
        Globals.SetGameMode(SearchHelper.SearchMode.None);

        // OnNext uses this camera for the tap hit test.
        if (wc == null) wc = Camera.main;

        // Exactly one background is activated; a language with no case here leaves all of them
        // inactive.
        switch (Globals.UserLanguage) {
            case LocalizarionLanguage.DenchMark:
                germBack.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.English:
                engBack.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Espanian:
                espBack.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Fran:
                frBack.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Italian:
                itBack.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Russian:
                ruBack.SetActiveRecursively(true);
                break;
        }

        initialized = true;
    }

    void Update() {
        if (!initialized)
            Initialize();
    }

    #region IObserver<Vector2> Members

    public void OnNext(Vector2 info) {


        // All three conditions must hold: quest still 0, the tap hits the background collider, and
        // no search mode is active.
        if (Quest.Get() == 0
        && Globals.GetObjectNameFromScreenPoint(wc, info) == backgroundCollider.gameObject.name
        && Globals.GetGameMode() == SearchHelper.SearchMode.None) {
            // Moving the quest off 0 blocks later taps, so GoToLevel is called only once.
            Quest.Set(10);

            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
    }

    public void OnCompleted() {

    }

    public void OnError() {

    }

    #endregion
}

/*
 * Ends the scene when the player taps the tuba. Initialize, run from the first Update, calls
 * Quest.New, registers for input and clears the search mode. OnNext then loads nextLevel.
 */
using UnityEngine;
using System;

[AddComponentMenu("HG/Scene Controllers/Scene 74")]
public class scn74_controller : scn_controller, IObserver<Vector2> {
    public Collider tuba;

    public string nextLevel;
    public UIPanel endScenePanelPrefab;
    bool initialized = false;

    void Initialize() {
        Quest.New();

        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        initialized = true;
    }

    void Update() {
        if (!initialized)
            Initialize();
    }

    #region IObserver<Vector2> Members

    public void OnNext(Vector2 info) {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.None) {
            if (Quest.Get() == 0 && Globals.GetObjectNameFromScreenPoint(Camera.main, info) == tuba.gameObject.name) {
                // int.MaxValue makes the Quest.Get() == 0 test fail on later taps, so the
                // transition starts only once.
                Quest.Set(int.MaxValue);

                scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
            }
        }
    }

    public void OnCompleted() {
    }

    public void OnError() {
    }

    #endregion
}

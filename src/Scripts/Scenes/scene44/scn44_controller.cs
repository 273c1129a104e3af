/*
 * Loads nextLevel behind endScene when the letter collider is tapped in game mode None at quest
 * stage 0; setup runs once from the first Update and turns inventory hints off.
 */
using System;
using UnityEngine;


[AddComponentMenu("HG/Scene Controllers/Scene 44")]
public class scn44_controller : scn_controller, IObserver<Vector2>
{
    public Camera worldCamera;
    public UIPanel endScene;
    public string nextLevel;
    public Collider letterCollider;

    private bool initialized;
    
    private void Initialize()
    {
        Quest.Destroy();
        Quest.Set(0);
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        initialized = true;
        H2Inventory.Instance.hintsAllowed = false;
    }

    private void Update()
    {
        if (!initialized) 
            Initialize();
    }

    #region IObserver<Vector2> Members

    public void OnNext(Vector2 info)
    {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.None && Quest.GetQuest().GetCurrentStage() == 0 &&
            Globals.GetObjectNameFromScreenPoint(worldCamera, info) == letterCollider.gameObject.name)
        {
            // Stage 10 makes the stage 0 check fail, so repeat taps can't restart the transition.
            Quest.GetQuest().SetStage(10);
            endScene.gameObject.SetActiveRecursively(true);
            // The level loads from the transition's completion delegate, after the panel has come
            // in.
            endScene.SetTempTransitionDelegate((p, e) => Application.LoadLevel(nextLevel));
            endScene.StartTransition("Bring In Forward");
        }
    }   

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
    #endregion
}

/*
 * Loads nextLevel behind endScene when sundCollider is tapped while the game mode is None and the
 * quest is at stage 0.
 */
using System;
using UnityEngine;


[AddComponentMenu("HG/Scene Controllers/Scene 42")]
public class scn42_controller : scn_controller, IObserver<Vector2>
{
    #region Fields
    public Camera worldCamera;
    public UIPanel endScene;
    public string nextLevel;
    public Collider sundCollider;
    private bool initialized;
    #endregion


    #region Methods
    private void Initialize()
    {
        Quest.Destroy();
        Quest.Set(0);
        Globals.RegisterInput(this);
        initialized = true;
    }

    private void Update()
    {
        if (!initialized) 
            Initialize();
    }

    #region IObserver<Vector2> Members

    public void OnNext(Vector2 info)
    {
        // Initialize doesn't set the game mode, so taps are acted on only if it is already None.
        if (Globals.GetGameMode() == SearchHelper.SearchMode.None && Globals.GetObjectNameFromScreenPoint(worldCamera, info) == sundCollider.gameObject.name && Quest.GetQuest().GetCurrentStage() == 0)
        {
            // Stage 10 makes the stage 0 check fail, so later taps can't restart the transition.
            Quest.GetQuest().SetStage(10);
            endScene.gameObject.SetActiveRecursively(true);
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
    #endregion
}

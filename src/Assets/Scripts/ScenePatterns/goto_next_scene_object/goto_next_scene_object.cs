/*
 * Loads the next level when this object is tapped. Initialize, run from the first Update, resets
 * the quest, falls back to Camera.main, sets game mode None and registers for input. OnNext
 * accepts a tap only at quest stage 0 in mode None, not on the game menu activator or the hint
 * panel toggle, and only when the tap hits this gameObject.
 */
using UnityEngine;
using System;

public class goto_next_scene_object : MonoBehaviour, IObserver<Vector2>
{

    public UIPanel endScenePanelPrefab;
    public string nextLevel;

    public Camera worldCamera;

    private bool initialized = false;

    private void Initialize()
    {
        Quest.New();

        if (worldCamera == null) worldCamera = Camera.main;

        Globals.SetGameMode(SearchHelper.SearchMode.None);
        Globals.RegisterInput(this);        

        initialized = true;
    }

    private void Update()
    {
        if (!initialized) Initialize();

        
    }

    public void OnNext(Vector2 info)
    {
        if (Quest.GetQuest().GetCurrentStage() == 0 &&
            Globals.GetGameMode() == SearchHelper.SearchMode.None &&
            Globals.GetObjectNameFromScreenPoint(worldCamera, info) != GameMenuActivatorNew.Instance.gameObject.name &&
            Globals.GetObjectNameFromScreenPoint(worldCamera, info) != HintPanelNew.Instance.showHideCollider.gameObject.name &&
            Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
        {
            if (Globals.GetObjectFromScreenPoint(worldCamera, info) == gameObject)
            {
                // Setting stage 100 takes the quest off stage 0, so later taps are ignored.
                Quest.GetQuest().SetStage(100);
                scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
            }
        }
    }
    
    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}

/*
 * Shows the letter object for the player's language and waits for a tap on backObject. That tap
 * sets quest stage 10, which sends the player to nextLevel behind endScene through the shared
 * controller instance. Setup runs once from the first Update. It starts a new quest, subscribes
 * HandleStageChanged, routes taps to OnNext, sets the game mode to None and turns off inventory
 * hints.
 */
using System;
using UnityEngine;

[AddComponentMenu("HG/Scene Colliders/Scene 40")]
public class scn40_controller : scn_controller, IObserver<Vector2>
{
    public UIPanel endScene;
    public string nextLevel;

    public GameObject engLetter;
    public GameObject espLetter;
    public GameObject frLetter;
    public GameObject itLetter;
    public GameObject ruLetter;
    public GameObject herLetter;

    public Collider backObject;

    private bool initialized;

    #region IObserver<Vector2> Members

    public void OnNext(Vector2 info)
    {
        // Taps count only outside the menu and note-view modes, at stage 0, and when Camera.main
        // reports backObject under the point.
        if (Globals.GetGameMode() != SearchHelper.SearchMode.Menu &&
            Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible &&
            Quest.Get() == 0 &&
            Globals.GetObjectNameFromScreenPoint(Camera.main, info) == backObject.gameObject.name)
        {                        
            // Moving to 10 also makes the stage 0 check fail, so repeat taps do nothing.
            Quest.Set(10);
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

    #endregion

    private void Initialize()
    {
        Quest.New();
        Quest.GetQuest().StageChanged += HandleStageChanged;
        Globals.RegisterInput(this);
        // Only the matching letter is switched on; a language with no case leaves every letter as
        // the scene has it.
        switch (Globals.UserLanguage)
        {            
            case LocalizarionLanguage.DenchMark:
                herLetter.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.English:
                engLetter.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Espanian:
                espLetter.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Fran:
                frLetter.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Italian:
                itLetter.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Russian:
                ruLetter.SetActiveRecursively(true);
                break;
            default:
                break;

        }
        // здесь как и в других игровых сценах, отключаем этот мод
        Globals.SetGameMode(SearchHelper.SearchMode.None); 
        H2Inventory.Instance.hintsAllowed = false;
        initialized = true;
    }

    private void Update()
    {
        if (!initialized) Initialize();
    }



    private void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 10)
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScene);
    }
}

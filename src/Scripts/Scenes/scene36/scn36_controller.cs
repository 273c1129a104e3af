/*
 * Lets the player choose between backLevel and nextLevel by tapping one of two pointers.
 * Initialize runs once from the first Update. It resets the quest to stage 0, registers this
 * object for taps and subscribes HandleStageChanged. ShowPointers sets stage 10 after the pointer
 * animation. OnNext accepts a pointer tap only at stage 10 and sets 20 for back or 30 for forward.
 * HandleStageChanged turns either of those into stage 50 and a level load behind endScene.
 */
using System;
using System.Collections;
using UnityEngine;

public class scn36_controller : scn_controller, IObserver<Vector2>
{
    public Camera cam;
    public string backLevel;
    public string nextLevel;
    public Collider pointerBack;
    public Collider pointerForward;
    public UIPanel endScene;
    public HintText hintText;

    private bool initialized;

    private void Initialize()
    {
        Quest.Destroy();
        Quest.Set(0);
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        Quest.GetQuest().StageChanged += HandleStageChanged;
        StartCoroutine(ShowPointers());
        initialized = true;
    }

    void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 20)
        {
            // Moving to 50 first takes the quest off stage 10, so OnNext ignores further taps and
            // the other pointer cannot start a second transition.
            Quest.GetQuest().SetStage(50);
            endScene.gameObject.SetActiveRecursively(true);
            // The delegate runs when the panel's transition ends, so the level loads only after
            // the panel has come in.
            endScene.SetTempTransitionDelegate((p, ezTr) => Application.LoadLevel(backLevel));
            endScene.StartTransition("Bring In Forward");
        }
        else
            if (e.NewStage == 30)
            {
                Quest.GetQuest().SetStage(50);
                endScene.gameObject.SetActiveRecursively(true);
                endScene.SetTempTransitionDelegate((p, ezTr) => Application.LoadLevel(nextLevel));
                endScene.StartTransition("Bring In Forward");
            }
    }

    

    private IEnumerator ShowPointers()
    {
        pointerBack.gameObject.animation.Play();
        pointerForward.gameObject.animation.Play();
        // The wait uses only the back pointer's clip length, and taps stay ignored until it has
        // passed.
        yield return new WaitForSeconds(pointerBack.gameObject.animation.clip.length);
        Quest.GetQuest().SetStage(10);
    }

    private void Update()
    {
        if (!initialized) Initialize();
    }

    #region IObserver<Vector2> Members

    public void OnNext(Vector2 info)
    {
        if (searchHelper.Mode != SearchHelper.SearchMode.Menu)
        {
            // если мы нажали на назад
            if (Quest.GetQuest().GetCurrentStage() == 10 && Globals.GetObjectNameFromScreenPoint(cam, info) == pointerBack.gameObject.name && 
                Globals.GetObjectNameFromScreenPoint(cam, info) != GameMenuActivatorNew.Instance.gameObject.name && 
                Globals.GetObjectNameFromScreenPoint(cam, info) != HintPanelNew.Instance.showHideCollider.gameObject.name)
                Quest.GetQuest().SetStage(20);

            // если мы нажали на вперед
            if (Quest.GetQuest().GetCurrentStage() == 10 && Globals.GetObjectNameFromScreenPoint(cam, info) == pointerForward.gameObject.name &&
                Globals.GetObjectNameFromScreenPoint(cam, info) != GameMenuActivatorNew.Instance.gameObject.name &&
                Globals.GetObjectNameFromScreenPoint(cam, info) != HintPanelNew.Instance.showHideCollider.gameObject.name)
                Quest.GetQuest().SetStage(30);
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

    #endregion

    public void LocalizeCompleted()
    {
        // Unity objects convert to false when unassigned or destroyed, so a missing hint text is
        // skipped.
        if (hintText)
            hintText.SetItemText("1");
    }
}

/*
 * Plays a pointer animation, then waits for a tap on the pointer to load nextLevel behind
 * endScene. ShowPointer sets stage 10 once the animation ends. OnNext accepts the pointer tap only
 * at stage 10 and sets 20, and HandleStageChanged then moves to 30 and starts the panel
 * transition.
 */
using System;
using System.Collections;
using UnityEngine;

public class scn41_controller : scn_controller, IObserver<Vector2>
{
    public Collider pointer;
    public string nextLevel;
    public UIPanel endScene;
    public Camera worldCamera;


    private bool initialized;

    private void Update()
    {
        if (!initialized) Initialize();
    }

    private void Initialize()
    {
        Quest.Destroy();
        Quest.Set(0);
        Globals.RegisterInput(this);
        Quest.GetQuest().StageChanged += HandleStageChanged;        
        StartCoroutine(ShowPointer());  // проигрывается анимация указателя
        
        initialized = true;
    }

    private void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 20)
        {
            Quest.GetQuest().SetStage(30);
            endScene.gameObject.SetActiveRecursively(true);
            endScene.SetTempTransitionDelegate((p, e1) => Application.LoadLevel(nextLevel));
            endScene.StartTransition("Bring In Forward");
        }
    }

    private IEnumerator ShowPointer()
    {
        yield return new WaitForSeconds(0.5f);
        // With no pointer or no Animation component, stage 10 is set right after the half-second
        // wait.
        if (pointer != null && pointer.gameObject.animation != null)
        {
            pointer.gameObject.animation.Play();
            yield return new WaitForSeconds(pointer.animation.clip.length);
        }
        Quest.GetQuest().SetStage(10);
    }

    public void OnNext(Vector2 info)
    {
        // Initialize leaves the game mode as it was, so taps count only if the mode is already
        // None.
        if (Globals.GetGameMode() == SearchHelper.SearchMode.None && Quest.GetQuest().GetCurrentStage() == 10 &&
            Globals.GetObjectNameFromScreenPoint(worldCamera, info) == pointer.gameObject.name)
        {
            Quest.GetQuest().SetStage(20);
        }        
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}

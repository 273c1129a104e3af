/*
 * Plays a short dialogue between the panels richard and aby, then lets the player pick one of
 * three arches, each of which loads its own level. The quest stage drives the dialogue. The
 * StageChanged handler brings a panel in or out at stages 10, 30, 50 and 70, and the end callback
 * of each transition sets the next stage. Stages 20, 40 and 60 mean a panel is waiting on screen,
 * and during them OnNext turns taps into requests for that panel's next dialog item. Returning
 * from "Scene56a" or "Scene58a" skips the dialogue entirely.
 */
using System;
using UnityEngine;
using static SearchHelper;

[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 61")]
public class scn61_controller : scn_controller, IObserver<Vector2>
{
    public UIPanel endScenePanelPrefab;
    public string nextLevel;
    public string leftArcLevel;
    public string rightArcLevel;
    public UIPanel aby;
    public UIPanel richard;
    public GameObject forwardArc;
    public GameObject leftArc;
    public GameObject rightArc;


    public Camera wc;

    private Boolean initialized = false;

    private void Initialize()
    {
        Quest.New();
        Globals.SetGameMode(SearchMode.None);
        Globals.RegisterInput(this);
        string lastLevelName = Globals.GetLastLevelNameAndReset();
        if (wc == null)
        {
            wc = Camera.main;
        }

        // For these two scenes, stage 80 is set without attaching the handler, so no panel is
        // shown and the arches respond at once.
        if (lastLevelName == "Scene56a" || lastLevelName=="Scene58a")
        {
            Quest.Set(80);
        }
        else
        {
            // The handler is attached before Set(10) so that the change to 10 itself reaches it
            // and brings richard in.
            Quest.GetQuest().StageChanged += scn61_controller_StageChanged;
            Quest.Set(10);
        }
        initialized = true;
    }

    void scn61_controller_StageChanged(object sender, QuestStageChangedEventArgs e)
    {
        switch (e.NewStage)
        {
            case 10:
                richard.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
                // Registers a callback for the transition started below, so the end of richard's
                // entry moves the dialogue to stage 20.
                richard.SetTempTransitionDelegate(delegate(UIPanelBase pb1, EZTransition ezTr1) { Quest.Set(20); });
                richard.StartTransition("Bring In Forward");
                break;
            case 30:
                // Chains the swap: richard leaves first, and only in that exit callback is aby
                // given text "2" and brought in. Aby's arrival then sets stage 40.
                richard.SetTempTransitionDelegate(delegate(UIPanelBase pb2, EZTransition ezTr2) {
                    aby.GetComponentInChildren<MultiDialog>().SetNextItemText("2");

                    aby.SetTempTransitionDelegate(delegate(UIPanelBase pb3, EZTransition ezTr3)
                    {
                        Quest.Set(40);
                    });
                    aby.StartTransition("Bring In Forward");
                    
                });
                richard.StartTransition("Bring In Back");
                
                break;
            case 50:
                // Same chain in reverse: aby leaves, then richard enters with text "3" and sets
                // stage 60 on arrival.
                aby.SetTempTransitionDelegate(delegate(UIPanelBase pb4, EZTransition ezTr4) {
                    richard.GetComponentInChildren<MultiDialog>().SetNextItemText("3");
                    richard.SetTempTransitionDelegate(delegate(UIPanelBase pb5, EZTransition ezTr5) {
                        Quest.Set(60);
                    });
                    richard.StartTransition("Bring In Forward");
                });
                aby.StartTransition("Bring In Back");

                break;
            case 70:
                // After richard's final exit, stage 80 lets OnNext accept arch taps.
                richard.SetTempTransitionDelegate(delegate(UIPanelBase pb6, EZTransition ezTr6) { Quest.Set(80); });
                richard.StartTransition("Bring In Back");
                break;
            
            default:
                break;
        }
        
    }

    private void Update()
    {
        // дожидаемcя инициализации
        if (!initialized)
        {
            Initialize();
        }
    }

    // слежу за сообщениями от входного потока. и переключаю сцены
    public void OnNext(Vector2 info)
    {
        // While a panel waits, any tap except one on the game menu button asks that panel's dialog
        // for its next item. For example, at stage 45 a tap on empty space calls aby's dialog with
        // "2".
        if (Globals.GetGameMode() == SearchMode.None && Quest.Get() >= 20 && Quest.Get() < 30 && Globals.GetObjectNameFromScreenPoint(wc, info) != GameMenuActivatorNew.Instance.gameObject.name && Globals.GetGameMode() != SearchMode.NoteVisible)
        {
            richard.GetComponentInChildren<MultiDialog>().SetNextItemText("1");

        }
        else if (Globals.GetGameMode() == SearchMode.None && Quest.Get() >= 40 && Quest.Get() < 50 && Globals.GetObjectNameFromScreenPoint(wc, info) != GameMenuActivatorNew.Instance.gameObject.name && Globals.GetGameMode() != SearchMode.NoteVisible)
        {
            aby.GetComponentInChildren<MultiDialog>().SetNextItemText("2");
        }
        else if (Globals.GetGameMode() == SearchMode.None && Quest.Get() >= 60 && Quest.Get() < 70 && Globals.GetObjectNameFromScreenPoint(wc, info) != GameMenuActivatorNew.Instance.gameObject.name && Globals.GetGameMode() != SearchMode.NoteVisible)
        {
            richard.GetComponentInChildren<MultiDialog>().SetNextItemText("3");
        }
        else if (Globals.GetGameMode() == SearchMode.None && Quest.Get() == 80 && Globals.GetObjectNameFromScreenPoint(wc, info) == forwardArc.name && Globals.GetGameMode() != SearchMode.NoteVisible)
        {
            Quest.Set(90);
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
        // These checks are separate ifs, but once any arch branch sets stage 90 the later ones
        // fail their stage-80 test. So one tap loads at most one level.
        if (Globals.GetGameMode() == SearchMode.None && Quest.Get() == 80 && Globals.GetObjectNameFromScreenPoint(wc, info) == leftArc.name)
        {
            Quest.Set(90);
            scn_controller.ControllerInstance.GoToLevel(leftArcLevel, endScenePanelPrefab);
        }
        if (Globals.GetGameMode() == SearchMode.None && Quest.Get() == 80 && Globals.GetObjectNameFromScreenPoint(wc, info) == rightArc.name)
        {
            Quest.Set(90);
            scn_controller.ControllerInstance.GoToLevel(rightArcLevel, endScenePanelPrefab);
        }
        
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}

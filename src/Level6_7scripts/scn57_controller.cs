/*
 * Offers three arches. Tapping the right one loads the next level, while tapping the forward or
 * left one shows a locked panel for a few seconds. ShowHideLockPanel keeps lockPanelIsVisible set
 * for the whole time the panel is on screen, including its one-second exit. OnNext ignores every
 * arch tap while the flag is set, so the panel cannot be started twice. Initialize sets the
 * panel's dialog text once, before any tap can show it.
 */
using System;
using UnityEngine;

[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 57")]
public class scn57_controller : scn_controller, IObserver<Vector2>
{
    public UIPanel lockPanel;
    public Camera wc;
    public UIPanel endScenePanelPrefab;
    public string nextLevel;
    public Collider rightArc;
    public Collider forwardArc;
    public Collider leftArc;

    private Boolean initialized = false;
    private Boolean lockPanelIsVisible = false;

    /// <summary>
    /// This is how many seconds the panel stays before it starts to leave. Taps stay blocked for
    /// this plus one more second, so the default 2 gives a 3-second block.
    /// </summary>
    public float lockPanelDuration = 2f;

    private void Initialize()
    {
        Quest.New();
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        if (wc == null)
            wc = Camera.main;
        lockPanel.GetComponentInChildren<MultiDialog>().SetItemText("1");
        initialized = true;
    }

    private System.Collections.IEnumerator ShowHideLockPanel()
    {
        lockPanelIsVisible = true;
        lockPanel.StartTransition("Bring In Forward");
        yield return new WaitForSeconds(lockPanelDuration);
        lockPanel.StartTransition("Bring In Back");
        yield return new WaitForSeconds(1f);
        lockPanelIsVisible = false;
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
        if (Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
        {
            if ((Globals.GetGameMode() == SearchHelper.SearchMode.None) && !lockPanelIsVisible && (Globals.GetObjectNameFromScreenPoint(wc, info) == rightArc.gameObject.name) && (Quest.Get() == 0))
            {
                // Stage 10 fails the stage-0 check in all three branches, so no further arch tap
                // is handled once loading starts.
                Quest.Set(10);
                scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
            }
            else if ((Globals.GetGameMode() == SearchHelper.SearchMode.None) && !lockPanelIsVisible && (Globals.GetObjectNameFromScreenPoint(wc, info) == forwardArc.gameObject.name) && (Quest.Get() == 0))
            {
                StartCoroutine(ShowHideLockPanel());
            }
            else if ((Globals.GetGameMode() == SearchHelper.SearchMode.None) && !lockPanelIsVisible && (Globals.GetObjectNameFromScreenPoint(wc, info) == leftArc.gameObject.name) && (Quest.Get() == 0))
            {
                StartCoroutine(ShowHideLockPanel());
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

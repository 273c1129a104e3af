/*
 * Shows an animated pointer one second after initialization and loads the next level when the
 * pointer is tapped. The ShowPointer coroutine sets quest stage 10 only after the pointer
 * animation has played through. OnNext accepts a pointer tap only at that stage, so taps during
 * the delay or the animation are ignored.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using static SearchHelper;

[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 56")]
public class scn56_controller : scn_controller, IObserver<Vector2>
{
    public Camera wc;
    public string nextLevel;

    public UIPanel endScenePanelPrefab;
    public GameObject pointer;

    private Boolean initialized = false;

    private void Initialize()
    {
        Quest.New();
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchMode.None);
        if (wc == null)
            wc = Camera.main;
        StartCoroutine(ShowPointer());

        initialized = true;
    }

    private System.Collections.IEnumerator ShowPointer()
    {
        yield return new WaitForSeconds(1f);

        // The pointer must have an Animation component with a default clip, since both are used
        // here and below.
        pointer.SetActiveRecursively(true);
        pointer.animation.Play();
        yield return new WaitForSeconds(pointer.animation.clip.length);
        Quest.Set(10);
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
        if (Globals.GetGameMode() != SearchMode.NoteVisible && (Globals.GetGameMode() == SearchMode.None) && (Quest.Get() == 10) && (Globals.GetObjectNameFromScreenPoint(wc, info) == pointer.name))
        {
            // Stage 20 stops a second tap from calling GoToLevel again.
            Quest.Set(20);
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

}

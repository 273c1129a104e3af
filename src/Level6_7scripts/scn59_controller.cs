/*
 * Swaps two shields over two taps. Tapping the first shield starts an animation that brings in the
 * second, and tapping the second loads the next level. OnNext sets quest stage 10 on the first
 * tap, and the stage-change handler then starts ChangeShields. That coroutine sets stage 20 only
 * after the longer of the two animations has finished, so a tap on the second shield is accepted
 * only then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static SearchHelper;

[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 59")]
public class scn59_controller : scn_controller, IObserver<Vector2>
{
    public UIPanel endScenePanelPrefab;
    public string nextLevel;

    public Camera wc;
    public Collider shield1;
    public Collider shield2;

    public AudioClip shieldClip;
    private AudioSource soundSource;

    private Boolean initialized = false;

    private void Initialize()
    {
        Quest.New();
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchMode.None);
        if (wc == null)
        {
            wc = Camera.main;
        }
        Quest.GetQuest().StageChanged += scn59_controller_StageChanged;

        // Needs an object tagged "soundsSource" with an AudioSource, which ChangeShields plays
        // through directly.
        soundSource = (GameObject.FindGameObjectWithTag("soundsSource")).GetComponent<AudioSource>();
        print(Mathf.Pow(2,32).ToString());
        initialized = true;
    }

    void scn59_controller_StageChanged(object sender, QuestStageChangedEventArgs e)
    {
        switch (e.NewStage)
        {
            case 10:
                StartCoroutine(ChangeShields());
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

    private System.Collections.IEnumerator ChangeShields()
    {
        shield2.gameObject.SetActiveRecursively(true);
        // The wait uses the longer clip so that neither animation is cut off when the first shield
        // is hidden. For clips of 1.2 and 0.8 seconds, the wait is 1.2.
        float duration = Mathf.Max( shield2.gameObject.animation.clip.length, shield1.gameObject.animation.clip.length );
        shield1.gameObject.animation.Play();
        soundSource.PlayOneShot(shieldClip);
        shield2.gameObject.animation.Play();
        yield return new WaitForSeconds(duration);
        shield1.gameObject.SetActiveRecursively(false);
        Quest.Set(20);

    }

    // слежу за сообщениями от входного потока. и переключаю сцены
    public void OnNext(Vector2 info)
    {
        if ((Globals.GetGameMode() == SearchMode.None) && (Quest.Get() == 0) && (Globals.GetObjectNameFromScreenPoint(wc, info) == shield1.gameObject.name) && (Globals.GetGameMode() != SearchMode.NoteVisible))
        {
            Quest.Set(10);
        }

        // This is a separate if, but the first tap cannot fall into it. Stage 20 is set only after
        // the coroutine's wait, so that tap leaves the stage at 10.
        if ((Globals.GetGameMode() == SearchMode.None) && (Quest.Get() == 20) && (Globals.GetObjectNameFromScreenPoint(wc, info) == shield2.gameObject.name) && (Globals.GetGameMode() != SearchMode.NoteVisible))
        {
            Quest.Set(30);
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

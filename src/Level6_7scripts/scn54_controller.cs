/*
 * Runs a five-bottle tap sequence. Each tap on the bottle now on screen hides it, plays a hit
 * sound and shows the next bottle. The fourth tap also shows the note, and tapping the note loads
 * the next level. Initialize runs once from the first Update: it resets the quest, subscribes this
 * object to screen-tap input and finds the shared audio source by tag. OnNext uses the quest stage
 * as the step counter, so each branch accepts only the object that matches the current stage: 0,
 * 20, 40 and 60 for bottles, then 80 for the note.
 */
using System;
using UnityEngine;
using static SearchHelper;

public class scn54_controller : scn_controller, IObserver<Vector2>
{
    public GameObject bottle_1;
    public GameObject bottle_2;
    public GameObject bottle_3;
    public GameObject bottle_4;
    public GameObject bottle_5;
    public GameObject note;

    public UIPanel endScenePanelPrefab;
    public string nextLevel;

    public Camera wc;
    public AudioClip bottleHitClip;
    /// <summary>
    /// Optional. When set, its GameObject is activated and it emits once as the note appears.
    /// </summary>
    public ParticleEmitter noteEmiiter;

    private Boolean initialized = false;
    private AudioSource soundSource;

    private void Initialize()
    {
        Quest.New();
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchMode.None);
        if (wc == null)
        {
            wc = Camera.main;
        }
        // Needs an object tagged "soundsSource" in the scene, because GetComponent is called
        // directly on the search result.
        soundSource = (GameObject.FindGameObjectWithTag("soundsSource")).GetComponent<AudioSource>();
        initialized = true;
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
        if (Globals.GetGameMode() == SearchMode.None && Globals.GetObjectNameFromScreenPoint(wc, info) == bottle_1.name && Quest.Get() == 0)
        {
            // The odd stage marks the tap as in progress, and the stage ends on the next even
            // value. After bottle_1 is tapped the stage goes 0 to 10 to 20, so only a tap on
            // bottle_2 can match next and a second tap on bottle_1 does nothing.
            Quest.Set(10);
            bottle_1.SetActiveRecursively(false);
            // If either the source or the clip is missing, the sound is skipped and the sequence
            // still advances.
            if (soundSource != null && bottleHitClip != null)
                soundSource.PlayOneShot(bottleHitClip);
            bottle_2.SetActiveRecursively(true);
            Quest.Set(20);
        }
        else if (Globals.GetGameMode() == SearchMode.None && Globals.GetObjectNameFromScreenPoint(wc, info) == bottle_2.name && Quest.Get() == 20)
        {
            Quest.Set(30);
            bottle_2.SetActiveRecursively(false);
            if (soundSource != null && bottleHitClip != null)
                soundSource.PlayOneShot(bottleHitClip);
            bottle_3.SetActiveRecursively(true);
            Quest.Set(40);
        }
        else if (Globals.GetGameMode() == SearchMode.None && Globals.GetObjectNameFromScreenPoint(wc, info) == bottle_3.name && Quest.Get() == 40)
        {
            Quest.Set(50);
            bottle_3.SetActiveRecursively(false);
            if (soundSource != null && bottleHitClip != null)
                soundSource.PlayOneShot(bottleHitClip);
            bottle_4.SetActiveRecursively(true);
            Quest.Set(60);
        }
        else if (Globals.GetGameMode() == SearchMode.None && Globals.GetObjectNameFromScreenPoint(wc, info) == bottle_4.name && Quest.Get() == 60)
        {
            Quest.Set(70);
            bottle_4.SetActiveRecursively(false);
            if (soundSource != null && bottleHitClip != null)
                soundSource.PlayOneShot(bottleHitClip);
            bottle_5.SetActiveRecursively(true);
            note.SetActiveRecursively(true);
            if (noteEmiiter != null)
            {
                noteEmiiter.gameObject.SetActiveRecursively(true);
                noteEmiiter.Emit();
            }
            Quest.Set(80);
        }
        else if (Globals.GetGameMode() == SearchMode.None && Globals.GetObjectNameFromScreenPoint(wc, info) == note.name && Quest.Get() == 80)
        {
            // Stage 90 matches no branch, so further taps are ignored while the level loads.
            Quest.Set(90);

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

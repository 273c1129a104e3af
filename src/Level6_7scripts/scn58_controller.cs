/*
 * Runs a silhouette search. It counts the ElementForSilhouette objects in the scene into a shared
 * counter. When the counter reaches zero, it ends the search, plays shield particles and lets the
 * player tap the shield to load the next level. Control passes through events: a change of the
 * counter to zero sets quest stage 10, and the stage-10 handler switches the game mode to None and
 * starts ShowParticles. That coroutine sets stage 20 one second later, the only stage at which
 * OnNext accepts the shield tap.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using static SearchHelper;

[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 58")]
public class scn58_controller : scn_controller, IObserver<Vector2>
{
    public GameObject shield;
    public UIPanel endScenePanel;

    public ParticleEmitter shieldParticles;

    public Camera wc;
    public String nextLevel = "Scene59";

    private Boolean initialized = false;

    /// <summary>
    /// begin initialization
    /// </summary>
    private void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
        Quest.New();
        Globals.RegisterInput(this);
        // Search mode keeps OnNext from acting until the stage-10 handler switches to None.
        Globals.SetGameMode(SearchMode.Search);

        // The counter starts at the number of silhouette elements found at this moment, so all of
        // them must already exist when Initialize runs.
        Globals.TagVariable1 = FindObjectsOfType(typeof(ElementForSilhouette)).Length;
        Globals.TagVariableChanged += Globals_TagVariableChanged;
        
        Quest.GetQuest().StageChanged += scn58_controller_StageChanged;

        if (wc == null)
        {
            wc = Camera.main;
        }

        initialized = true;
    }

    void scn58_controller_StageChanged(object sender, QuestStageChangedEventArgs e)
    {
        switch (e.NewStage)
        {
            case 10:
                Globals.SetGameMode(SearchMode.None);
                StartCoroutine(ShowParticles());
                break;
            default:
                break;
        }
    }

    void Globals_TagVariableChanged(object sender, EventArgs e)
    {
        if (Globals.TagVariable1 == 0)
        {
            Quest.Set(10);
        }
    }

    private System.Collections.IEnumerator ShowParticles()
    {
        if (shieldParticles != null)
        {
            shieldParticles.gameObject.SetActiveRecursively(true);
            shieldParticles.Emit();
        }

        yield return new WaitForSeconds(1f);
        Quest.Set(20);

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
        if (Globals.GetGameMode() != SearchMode.NoteVisible && (Globals.GetGameMode() == SearchMode.None) && (Quest.Get() == 20) && (Globals.GetObjectNameFromScreenPoint(wc, info) == shield.name))
        {
            Quest.Set(30);
            // The counter handler is detached before leaving, so a later counter change cannot set
            // this controller's quest stage.
            Globals.TagVariableChanged -= Globals_TagVariableChanged;
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanel);
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}

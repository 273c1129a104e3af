/*
 * Controls a scene in two steps. Clicking the letter-drop collider while the quest is at 0 sets
 * stage 10. The StageChanged handler answers by setting stage 20 and clearing every object tagged
 * tag1. After one second it switches to Roller mode, shows the second background, the disabled
 * timer button with its countdown running, and the note.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("HG/Scene Controllers/Scene 69")]
public class scn69_controller : scn_controller,IObserver<Vector2>
{
    public Camera camera;
    public GameObject background2;

    public ButtonTimer buttonTimer;

    public ParticleEmitter[] torches;

    public Note rozeNote;

    bool initialized = false;

    public Collider letterDropCollider;

    void Initialize()
    {
        Quest.New ();

        Init ();
        this.Init (ref camera);
        Globals.RegisterInput (this);

        SearchHelper.Mode = SearchHelper.SearchMode.Drag;

        // The timer button and the note stay hidden until FadeMaterialAndDestroyObject turns them
        // back on.
        buttonTimer.gameObject.SetActiveRecursively (false);

        if (rozeNote != null)
            rozeNote.gameObject.SetActiveRecursively (false);

        Quest.GetQuest().StageChanged+= new QuestStageChanged(scn69_controller_StageChanged);

        initialized = true;
    }

    /// <summary>
    /// Only the change to stage 10 starts the sequence. Stage 20, set here, doesn't match, so a
    /// later notification for it does nothing.
    /// </summary>
    void scn69_controller_StageChanged (object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 10)
        {
            Quest.Set (20);
            StartCoroutine (FadeMaterialAndDestroyObject (gameObject, 1f));
        }
    }

    void Update ()
    {
        if (!initialized)
            Initialize ();
    }

    /// <summary>
    /// Tagged objects carrying a SpriteBase have Delete called before their GameObject is
    /// destroyed.
    /// </summary>
    IEnumerator FadeMaterialAndDestroyObject(GameObject fadeObject,float time)
    {
        GameObject[] tag1Objects = GameObject.FindGameObjectsWithTag("tag1");

        for (int i=0; i<tag1Objects.Length; i++)
        {
            if (tag1Objects[i].GetComponent<SpriteBase>() != null)
                tag1Objects[i].GetComponent<SpriteBase>().Delete();
            Destroy(tag1Objects[i]);
        }

        yield return new WaitForSeconds(1f);

        Globals.SetGameMode(SearchHelper.SearchMode.Roller);
        background2.SetActiveRecursively(true);

        buttonTimer.gameObject.SetActiveRecursively(true);

        // The timer button is shown but kept disabled while its timer runs.
        buttonTimer.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

        buttonTimer.StartTimer();

        if (rozeNote != null)
            rozeNote.gameObject.SetActiveRecursively (true);
    }

    /// <summary>
    /// The drop counts only at stage 0. It is refused while the menu or a note is open.
    /// </summary>
    public void OnNext (Vector2 info)
    {
        if (Quest.Get () == 0 && Globals.GetObjectNameFromScreenPoint (Camera.main, info) == letterDropCollider.gameObject.name
                              && Globals.GetGameMode () != SearchHelper.SearchMode.Menu
                              && Globals.GetGameMode () != SearchHelper.SearchMode.NoteVisible)
        {
            Quest.Set (10);


        }
    }

    public void OnCompleted ()
    {
    }

    public void OnError ()
    {
    }
}

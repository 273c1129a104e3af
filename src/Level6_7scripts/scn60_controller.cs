/*
 * Shows the note in the player's language. When the note is tapped, it adds item "n2" to the
 * inventory and loads the next level 1.5 seconds later. Initialize activates one of six note
 * objects by matching Globals.UserLanguage. OnNext reacts only at quest stage 0 and only to a tap
 * on noteCollider, whatever note is shown.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using static SearchHelper;


public class scn60_controller : scn_controller, IObserver<Vector2>
{
    public GameObject ru_note;
    public GameObject eng_note;
    public GameObject esp_note;
    public GameObject it_note;
    public GameObject fr_note;
    public GameObject hr_note;
    

    public Collider noteCollider;
    public Note inventoryNote;

    public Camera wc;

    public UIPanel endScenePanelPrefab;
    public string nextLevel;

    private Boolean initialized = false;

    private void Initialize()
    {
        
        Quest.New();
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        if (wc == null)
        {
            wc = Camera.main;
        }

        // A language that matches no case leaves all six notes hidden. The tap still works because
        // it is tested against noteCollider, not against a note object.
        switch (Globals.UserLanguage)
        {
            case LocalizarionLanguage.DenchMark:
                hr_note.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.English:
                eng_note.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Espanian:
                esp_note.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Fran:
                fr_note.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Italian:
                it_note.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Russian:
                ru_note.SetActiveRecursively(true);
                break;
            
        }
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
        if ((Globals.GetGameMode() == SearchMode.None) && (Quest.Get() == 0) && (Globals.GetObjectNameFromScreenPoint(wc, info) == noteCollider.gameObject.name) && (Globals.GetGameMode() != SearchMode.NoteVisible))
        {
            // Stage 10 blocks repeated taps during the wait, so the item is added and the level
            // change is started only once.
            Quest.Set(10);
            StartCoroutine(ShowInventoryNote());
        }
    }

    private System.Collections.IEnumerator ShowInventoryNote()
    {
        // The item is added at once; the level change follows only after the wait below.
        H2Inventory.Instance.AddToInventory("n2");
        yield return new WaitForSeconds(1.5f);
        scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
    }

    public void OnCompleted()
    {
        
    }

    public void OnError()
    {
        
    }
}

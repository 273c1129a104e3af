/*
 * Runs a letter-pickup scene. A tap on the letter at stage 0 sets stage 10, and HandleStageChanged
 * then moves on to 20. It starts a coroutine that hides the letter, adds "n1" to the inventory
 * and, two seconds later, brings in endScene, whose completion loads nextLevel.
 */
using System;
using System.Collections;
using UnityEngine;

public class scn39_controller : scn_controller, IObserver<Vector2>
{
    public Collider letter;
    public Camera hitCamera;
    public UIPanel endScene;
    public string nextLevel;
    public GameObject inventoryNote;

    private bool initialized;

    private void Initialize()
    {
        Quest.Destroy();
        Quest.Set(0);
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        Quest.GetQuest().StageChanged += HandleStageChanged;
        initialized = true;
    }

    void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 10)
        {
            Quest.GetQuest().SetStage(20);
            StartCoroutine(ActivateInventoryNoteAndLoadNextScene());
        }   
    }

    private IEnumerator ActivateInventoryNoteAndLoadNextScene(){
        // The letter is hidden before the note is added, so it can't be hit again.
        letter.gameObject.SetActiveRecursively(false);
        H2Inventory.Instance.AddToInventory("n1");
        yield return new WaitForSeconds(2);        
        endScene.gameObject.SetActiveRecursively(true);
        endScene.SetTempTransitionDelegate((p, ezTr) => Application.LoadLevel(nextLevel));
        endScene.StartTransition("Bring In Forward");
    }

    private void Update()
    {
        if (!initialized) Initialize();
    }

    #region IObserver<Vector2> Members

    public void OnNext(Vector2 info)
    {
        // Taps are ignored while the menu is open, and only a hit on the letter at stage 0 counts.
        if (searchHelper.Mode != SearchHelper.SearchMode.Menu)            
        {
            if (Quest.GetQuest().GetCurrentStage() == 0 && Globals.GetObjectNameFromScreenPoint(hitCamera, info) == letter.gameObject.name)
                Quest.GetQuest().SetStage(10);
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

    #endregion
}

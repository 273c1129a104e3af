/*
 * Runs a hidden-object search followed by a key pickup, moving the quest through numbered stages.
 * After the search panel comes in, stage 10 lets taps collect item sprites. When all items are
 * collected, stage 20 starts the pillow fall, and stage 40 follows once the inventory is shown.
 * Tapping the keys adds "nkey1" and leads to stage 90, where a tap on the bed in common game mode
 * loads nextLevel.
 */
using System;
using System.Collections;
using UnityEngine;

public class scn37_controller : scn_controller, IObserver<Vector2>
{
    public Camera wc;
    public UIPanel abyDlg;
    public GameObject pillow;
    public Collider keysInGame;
    public UIPanel searchPanel;
    public GameObject particles;
    public Collider bedCollider;
    public string nextLevel;
    public UIPanel endScenePanel;

    private bool initialized;

    private void Initialize()
    {        
        H2Inventory.Instance.HideInventIf();
        Quest.Destroy();
        Quest.Set(0);
        Globals.RegisterInput(this);
        int itemsCounts = FindObjectsOfType(typeof(InGameItemSprite)).Length;        
        // The helper is sized by the number of InGameItemSprite objects found in the scene at
        // setup.
        searchHelper = new SearchHelper(itemsCounts, 0);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        Quest.GetQuest().StageChanged += HandleStageChanged;        
        searchHelper.AllItemsCollected += HandleSearchHelperAllItemsCollected;
        // показать поисковую панель
        searchPanel.SetTempTransitionDelegate((p, ezTr) =>
            {
                // Stage 10 and search mode are set only once the panel is in, so taps made during
                // its transition don't pick items.
                Quest.Set(10);
                Globals.SetGameMode(SearchHelper.SearchMode.Search);
            });
        searchPanel.StartTransition("Bring In Forward");
        initialized = true;
    }

   
    void HandleSearchHelperAllItemsCollected(object sender, ItemsCollectedEventArgs e)
    {
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        Quest.Set(20);
    }

    void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        switch (e.NewStage)
        {
            case 20:    // упала подушка, погасла панель
                StartCoroutine(FallPillowChangePanels());
                break;
            // Nothing in this class sets stage 70; when it is reported, the quest moves straight
            // on to 80.
            case 70:    // мы в положении Сидя
                Quest.Set(80);
                break;            
        }
    }

    

    private IEnumerator FallPillowChangePanels()
    {
        // Stage 30 holds the scene while the pillow falls, because OnNext reacts only at stages
        // 10, 40 and 90.
        Quest.Set(30);
        pillow.animation.Play();
        yield return new WaitForSeconds(pillow.animation.clip.length);
        searchPanel.SetTempTransitionDelegate((p1, ezTr1) =>
        {
            // Stage 40 is set in the inventory's callback, so the keys become clickable only once
            // the inventory is shown.
            H2Inventory.Instance.ShowInv(0.01f, () => Quest.Set(40));
        });
        searchPanel.StartTransition("Bring In Back");
    }


    private IEnumerator AddKeysToInventory()
    {
        keysInGame.gameObject.animation.Play();
        yield return new WaitForSeconds(keysInGame.gameObject.animation.clip.length);
        keysInGame.gameObject.SetActiveRecursively(false);
        H2Inventory.Instance.AddToInventory("nkey1");
        yield return new WaitForSeconds(0.5f);
        particles.SetActiveRecursively(true);
        particles.GetComponent<ParticleEmitter>().Emit();
        particles.GetComponent<ParticleEmitter>().emit = true;
        // Stage 90 comes last, after the keys are hidden and added, so the bed can't be tapped
        // mid-sequence.
        Quest.Set(90);
    }

    private void Update()
    {
        if (!initialized) Initialize();
    }

    #region IObserver<Vector2> Members

    public void OnNext(Vector2 info)
    {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Search && Quest.Get() == 10)            
        {
            // The helper picks one of the item sprites under the tap and its Action runs; nothing
            // happens when no sprite is hit.
            InGameItemSprite itemSprite = searchHelper.GetInGameItemSpriteWithMinZ(
                searchHelper.GetInGameItemSpritesInPosition(info));
            if (itemSprite != null)                
                itemSprite.Action();            
         }
        else
        { 
            // клик мышкой по ключам        
            if (Globals.GetGameMode() == SearchHelper.SearchMode.None && Quest.Get() == 40 &&
                Globals.GetObjectNameFromScreenPoint(wc, info) == keysInGame.gameObject.name)
            {
                // Stage 50 is set before the coroutine starts, so a second tap on the keys can't
                // start it again.
                Quest.Set(50);
                StartCoroutine(AddKeysToInventory());                
            }
            else
                if (Globals.GetGameMode() == SearchHelper.SearchMode.None && Quest.Get() == 90 &&
                    Globals.GetObjectNameFromScreenPoint(wc, info) == bedCollider.gameObject.name &&
                    Globals.gm() == GameMode.Common)
                {                    
                    // Stage 100 stops repeat taps on the bed from calling GoToLevel twice.
                    Quest.Set(100);
                    scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanel);
                }              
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

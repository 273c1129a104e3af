/*
 * Runs a hidden-object search, then a short pointer sequence, then loads the next level. Taps in
 * search mode go to the CounterItems under the tap. Once a Counter fires its zero event and all
 * Counters read zero, the search panel leaves, the inventory returns, game mode becomes None and
 * the quest moves to stage 40. Stage 40 plays the pointer animation, which sets stage 60. Tapping
 * the pointer at stage 60 sets 70, which brings in the end panel, sets stage 80 and loads
 * nextLevel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 63")]
public class scn63_controller : scn_controller
{
    public ParticleEmitter armsEmitter;
    public Collider arms;

    public UIPanel abyDlg;
    public Collider pointer;
    public Camera worldCamera;
    public UIPanel endPanel;
    public string nextLevel;
    public UIPanel searchPanel;
    /// <summary>
    /// Collected once in Initialize, so only these counters are watched and checked.
    /// </summary>
    Counter[] counters;



    private HintBar hintBar;
    private bool initialized = false;

    /// <summary>
    /// Runs from the first Update instead of Start. The quest, input receiver, stage handler and
    /// counter handlers are all set up here, and OnNext checks the search mode set here first.
    /// </summary>
    private void Initialize()
    {
        H2Inventory.Instance.HideInventIf();

        Quest.New();
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = this.OnNext;
        this.worldCamera.GetComponent<CameraPositioner>().SetToStart();
        Quest.GetQuest().StageChanged += scn63_controller_StageChanged;
        Globals.SetGameMode(SearchHelper.SearchMode.Search);

        counters = (Counter[])FindObjectsOfType(typeof(Counter));
        for (int i = 0; i < counters.Length; i++)
        {
            counters[i].CounterIsZero += scn63_controller_CounterIsZero;
        }

        initialized = true;
    }

    void Update()
    {
        if (!initialized) Initialize();
    }

    /// <summary>
    /// Stage 70 brings in the end panel only when one is assigned, and the level load waits for its
    /// "Bring In Forward" transition to finish.
    /// </summary>
    private void scn63_controller_StageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 40)
        {
            StartCoroutine(ShowPointer());
        }

        if (e.NewStage == 70)
        {
            if (endPanel != null)
            {
                endPanel.gameObject.SetActiveRecursively(true);
                endPanel.SetTempTransitionDelegate((pb, ezTr2) =>
                {
                    Quest.GetQuest().SetStage(80);
                    Application.LoadLevel(nextLevel);
                });
                endPanel.StartTransition("Bring In Forward");
            }            
        }        
    }

    /// <summary>
    /// Stage 60 is reached only when the pointer has an animation; the wait lasts as long as its
    /// clip.
    /// </summary>
    private IEnumerator ShowPointer()
    {
        if (pointer != null)
        {
            pointer.gameObject.SetActiveRecursively(true);
            if (pointer.animation != null)
            {
                pointer.gameObject.animation.Play();
                
                yield return new WaitForSeconds(pointer.gameObject.animation.clip.length);
                Quest.GetQuest().SetStage(60);
            }
        }
    }

    /// <summary>
    /// Any counter reaching zero calls this, but the finish steps run only when every counter
    /// collected in Initialize reads zero.
    /// </summary>
    void scn63_controller_CounterIsZero(object sender, System.EventArgs e)
    {        
        if (AllCountersIsZero(counters))
        {
            if (armsEmitter != null)
            {
                armsEmitter.emit = true;
                armsEmitter.Emit(50);
            }
            // The inventory appears and game mode switches to None only after the search panel
            // finishes its "Bring In Back" transition, so taps are still handled as search taps
            // until then.
            searchPanel.SetTempTransitionDelegate((p, e1) =>
            {
                H2Inventory.Instance.ShowInv(0.01f, () => Globals.SetGameMode(SearchHelper.SearchMode.None));
            });
            searchPanel.StartTransition("Bring In Back");
            Quest.GetQuest().SetStage(40);
        }        
    }

    /// <summary>
    /// Search taps are resolved through Camera.main and stage taps through worldCamera. The two
    /// mode checks are separate ifs, so one tap is tested against both in turn.
    /// </summary>
    public void OnNext(Vector2 pos)
    {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Search)
        {
            List<CounterItem> items = GetCounterItemsInScene();
            string name = Globals.GetObjectNameFromScreenPoint(Camera.main, pos);

            for (int i = 0; i < items.Count; i++)
            {
                // Matching is by GameObject name, so every CounterItem with the tapped name gets
                // ActionOnTap.
                if (items[i].gameObject.name == name)
                {
                    items[i].ActionOnTap();
                }
            }                
        }

        if (Globals.GetGameMode() == SearchHelper.SearchMode.None)
        {
            if (Quest.GetQuest().GetCurrentStage() == 0 &&
                Globals.GetObjectNameFromScreenPoint(worldCamera, pos) == arms.gameObject.name)
            {
                return;
            }

            // Moving to stage 70 here brings in the end panel through the stage handler.
            if (Quest.GetQuest().GetCurrentStage() == 60 &&
                Globals.GetObjectNameFromScreenPoint(worldCamera, pos) == pointer.gameObject.name)
            {
                Quest.GetQuest().SetStage(70);
            }
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

    private List<CounterItem> GetCounterItemsInScene()
    {
        List<CounterItem> list = new List<CounterItem>();
        
        CounterItem[] tempCounterItems = (CounterItem[])FindObjectsOfType(typeof(CounterItem));
        for (int i = 0; i < tempCounterItems.Length; i++)
        {
            list.Add(tempCounterItems[i]);
        }

        return list;
    }
    
    /// <summary>
    /// Returns true for an empty array.
    /// </summary>
    private bool AllCountersIsZero(Counter [] cs)
    {
        for (int i = 0; i < cs.Length; i++)
        {
            if (cs[i].GetCounter() != 0) return false;
        }

        return true;
    }
}

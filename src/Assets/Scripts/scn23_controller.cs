/*
 * Five Unity scene controllers, each a scn_controller, run one scene apiece by reading and
 * advancing the shared quest stage number, and each ends by calling ControllerInstance.GoToLevel
 * with nextLevel and endScenePanelPrefab. Every controller puts off its setup until the first
 * Update: an initialized flag makes Initialize run exactly once. Clicks arrive at OnNext either
 * through an H2MouseReceiver added to the same game object or through Globals.RegisterInput for
 * the IObserver<Vector2> controllers. OnNext checks the current stage and game mode before it
 * acts. Stages mostly move in steps of ten, and stage-change, counter or transition callbacks
 * chain one step to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.XPath;

#region scenes
#region 12 task scene
/// <summary>
/// Once initialized, waits for the scene's Counter to report zero, then raises the quest stage by
/// ten and loads the next level one second later.
/// </summary>
public class scn23_controller : scn_controller
{
    public Camera wc;
    public UIPanel endScenePanelPrefab;
    public string nextLevel;
    public UIPanel abyDlg;
    /// <summary>
    /// Set at the end of Initialize, so Update calls Initialize on the first frame only.
    /// </summary>
    private bool initialized;
    private void Start()
    {
    }
    void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
        Init();
        Init(ref wc);
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        
        Globals.SetGameMode(SearchHelper.SearchMode.Search);
        // Stage 30 is set here, so the +10 in LoadLevel later moves it to 40.
        Quest.GetQuest().SetStage(30);
        // The scene must contain a Counter, because its CounterIsZero event is the only path that
        // reaches LoadLevel and the level change.
        Counter counter = FindObjectOfType(typeof(Counter)) as Counter;
        counter.CounterIsZero += HandleCounterCounterIsZero;
        
		initialized=true;
	}
    void Update()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    void HandleCounterCounterIsZero(object sender, EventArgs e)
    {
        StartCoroutine(LoadLevel());
    }

    /// <summary>
    /// The stage is raised before the delay, for example from 30 to 40, so it already reads as
    /// advanced during the one-second wait.
    /// </summary>
    IEnumerator LoadLevel()
    {
        Quest.GetQuest().SetStage(Quest.GetQuest().GetCurrentStage() + 10);
        yield return new WaitForSeconds(1f);
        ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
    }

    public void OnNext(Vector2 info)
    {  
    }


    public void OnCompleted()
    {
        
    }

    public void OnError()
    {
        
    }
}
#endregion

#region 14 task scene
/// <summary>
/// Starts a fresh quest at stage 0, shows the background that matches the user's language, and
/// loads the next level on the first qualifying click.
/// </summary>
public class scn25_controller : scn_controller
{
    public GameObject ru_back;
    public GameObject eng_back;
    public GameObject esp_back;
    public GameObject fr_back;
    public GameObject it_back;
    public GameObject hr_back;
    public UIPanel endScenePanelPrefab;
    public string nextLevel;
    private bool initialized;
    void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        // Destroy followed by Set(0) gives a new quest at stage 0, which is the only stage OnNext
        // responds to.
        Quest.Destroy();
        Quest.Set(0);
      
            // At most one background is activated. Unassigned fields are skipped by the null
            // checks, and a language with no case here leaves every background hidden.
            switch (Globals.UserLanguage)
            {
                case LocalizarionLanguage.Russian:
                    if (ru_back != null)
                        ru_back.SetActiveRecursively(true);
                    break;
                case LocalizarionLanguage.Italian:
                    if (it_back != null)
                        it_back.SetActiveRecursively(true);                    
                    break;

                case LocalizarionLanguage.Fran:
                    if (fr_back != null)
                        fr_back.SetActiveRecursively(true);                    
                    break;

                case LocalizarionLanguage.Espanian:
                    if ( esp_back != null)
                        esp_back.SetActiveRecursively(true);
                    break;

                case LocalizarionLanguage.English:
                    if (eng_back != null)
                        eng_back.SetActiveRecursively(true);
                    break;
                case LocalizarionLanguage.DenchMark:
                    if (hr_back != null)
                        hr_back.SetActiveRecursively(true);
                    break;
            }
        initialized=true;
	}



    private void Update()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    private IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(0.5f);
        ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
    }
    /// <summary>
    /// Moving the stage to 10 before starting the coroutine means further clicks during the
    /// half-second wait fail the stage-0 check, so the load starts only once.
    /// </summary>
    public void OnNext(Vector2 info)
    {        
        if (Quest.GetQuest().GetCurrentStage() == 0 && Globals.GetGameMode() == SearchHelper.SearchMode.None)
        {
            Quest.GetQuest().SetStage(10);
            StartCoroutine(LoadLevel());
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}
#endregion

#region 15 task scene
/// <summary>
/// Resets the quest, sets game mode None and shows the first dialog item; a click at stage 10 sets
/// stage 20 and loads the next level.
/// </summary>
public class scn26_controller : scn_controller
{
    public UIPanel endScenePanelPrefab;
    public string nextLevel;
		

    public MultiDialog abyDlg;
    private bool initialized;
    void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
		Quest.Destroy();
		Quest.Set(0);
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        
        // Item "1" is shown at startup and shown again on every click while the stage is between 0
        // and 9.
        abyDlg.SetNextItemText("1");
        initialized=true;
	}

    private void Update()
    {
        if (!initialized)
        {
            Initialize();
        }
    }
    public void OnNext(Vector2 info)
    {
     
        // During stages 0 through 9 with mode None, a click only re-shows the dialog item.
        if (Quest.GetQuest().GetCurrentStage() >= 0 && Quest.GetQuest().GetCurrentStage() < 10 && Globals.GetGameMode()==SearchHelper.SearchMode.None)
        {
            abyDlg.SetNextItemText("1");
            return;
        }

        if (Quest.GetQuest().GetCurrentStage() == 10)
        {
            // Setting 20 before GoToLevel means a second click no longer matches stage 10.
            Quest.Set(20);
            
            ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
    }

    public void OnCompleted()
    {
        
    }

    public void OnError()
    {
        
    }
}
#endregion

#region 19 task scene
/// <summary>
/// Runs a search scene as a chain of stages: 40 slides the search panel in, 50 enables searching,
/// collecting all items gives 60, which drops the bear. The bear's fall leads to 70, which slides
/// the panel back. That gives 80, which shows the inventory, and then 90. A click on kukla then
/// gives 120, which becomes 130 and loads the level after waitTime.
/// </summary>
public class scn29_controller : scn_controller, IObserver<Vector2>
{
    /// <summary>
    /// Passed to SearchHelper as the number of items the player must collect before
    /// AllItemsCollected fires.
    /// </summary>
    public int needsItems;
    public UIPanel abyMultiDialog;
    public UIPanel searchPanel;
    public Collider background;
    public Collider kukla;
    public GameObject bearObject;
    public float waitTime = 1f;
    public string nextLevel;
    public UIPanel endScenePanelPrefab;
    private bool initialized;

    void Awake()
	{
		
	}
    void Start()
    {
        if (H2Inventory.Instance.inventoryVisible)
        {            
            H2Inventory.Instance.Hide();
        }
    }
    void Initialize()
    {
        Quest.Destroy();
        searchHelper = new SearchHelper(needsItems);
        searchHelper.ItemCollected += HandleSearchHelperItemCollected;
        searchHelper.AllItemsCollected += HandleSearchHelperAllItemsCollected;
        Globals.RegisterInput(this);
        // Stage 0 is set before subscribing to StageChanged, so the handler first sees the step to
        // 40, which starts the chain.
        Quest.GetQuest().SetStage(0);
        Quest.GetQuest().StageChanged += HandleStageChanged;
        Quest.GetQuest().SetStage(40);
        initialized=true;
	}

    private void Update()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    void HandleSearchHelperAllItemsCollected(object sender, ItemsCollectedEventArgs e)
    {           
        // Turning search off stops OnNext from picking items; stage 60 then starts FallBear.
        searchHelper.Mode = SearchHelper.SearchMode.None;
        Quest.GetQuest().SetStage(60);
 
    }

    void HandleSearchHelperItemCollected(object sender, ItemsCollectedEventArgs e)
    {
    }
    void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 40)
        {
            // The callback sets stage 50 once the "Bring In Forward" transition finishes, and
            // stage 50 is when searching starts.
            searchPanel.SetTempTransitionDelegate(delegate(UIPanelBase pb3, EZTransition ezTr3)
            {
                Quest.GetQuest().SetStage(50);
            });
            searchPanel.StartTransition("Bring In Forward");
        }
        if (e.NewStage == 50)
        {
            searchHelper.Mode = SearchHelper.SearchMode.Search;
        }
        if (e.NewStage == 60)
        {
            StartCoroutine(FallBear());            
        }
        // SetStage(130) re-enters this handler with a stage that matches no branch, so the level
        // load is started only once.
        if (e.NewStage == 120)
        {
            Quest.GetQuest().SetStage(130);
            StartCoroutine(GoToLevelCorouitine(waitTime, nextLevel, endScenePanelPrefab));
        }
        if (e.NewStage == 70)
        {
            searchPanel.SetTempTransitionDelegate(delegate(UIPanelBase pb5, EZTransition ezTr5)
            {
                Quest.GetQuest().SetStage(80);
            });
            searchPanel.StartTransition("Bring In Back");
        }
        if (e.NewStage == 80)
        {
            // The callback sets stage 90, the only stage at which OnNext accepts a click on kukla.
            H2Inventory.Instance.ShowInv(0.001f, delegate()
            {
                Quest.GetQuest().SetStage(90);
            });
        }
      
    }



	/// <summary>
	/// Sets the hint text to item "1" when a HintText exists in the scene.
	/// </summary>
	public void LocalizeCompleted()
	{
        HintText hint = FindObjectOfType(typeof(HintText)) as HintText;
        if (hint != null)
            hint.SetItemText("1");
	}
    /// <summary>
    /// Resets the camera and plays the bear animation, then waits for the clip to finish before
    /// setting stage 70. Without an animation the stage stays at 60, and kukla is activated in both
    /// cases.
    /// </summary>
    IEnumerator FallBear()
	{
        Camera.main.GetComponent<CameraPositioner>().SetToStart();
        if (bearObject.animation != null)
        {
            bearObject.animation.Play();
            yield return new WaitForSeconds(bearObject.animation.clip.length);
            Quest.GetQuest().SetStage(70);
            searchHelper.Mode = SearchHelper.SearchMode.None;
        }       
        kukla.gameObject.SetActiveRecursively(true);
		
	}
    public void OnNext(Vector2 pos)
    {        
        if (searchHelper.Mode == SearchHelper.SearchMode.Search && Quest.GetQuest().GetCurrentStage() == 50) 
		{
            // Passes the sprites under pos to GetInGameItemSpriteWithMinZ and runs Action on the
            // result when there is one. Hint items receive the touch whether or not an item was
            // hit.
            InGameItemSprite item = searchHelper.GetInGameItemSpriteWithMinZ(searchHelper.GetInGameItemSpritesInPosition(pos));			
            if (item != null)			
                item.Action();			
            searchHelper.SendTouchToHintItems(pos);			
        }

        // At stage 90 with search off, the click must hit a collider with the same name as kukla's
        // game object.
        if (searchHelper.Mode == SearchHelper.SearchMode.None && Quest.GetQuest().GetCurrentStage() == 90 && Globals.NameExistInColliders(Camera.main, pos, kukla.gameObject.name))
        { 
            Quest.GetQuest().SetStage(120);
        }
    }

      public void OnCompleted()
      {
      }

      public void OnError()
      {
      }
  
}

#endregion

#region scene with dolls
/// <summary>
/// Each click on the doll head moves the stage from 10 up to 60 in steps of ten, swapping one doll
/// object for the next. At stage 60 a click on the letter ends the scene.
/// </summary>
[AddComponentMenu("HG/Scene Controllers/Scene30 controller")]
public class scn30_controller : scn_controller,IObserver<Vector2>
{
    private bool initialized;
    private int tcounter=0;

    
    public string nextLevel;
    public UIPanel endScenePanelPrefab;
   
    /// <summary>
    /// Must hold at least six objects, because OnNext uses indices 0 through 5.
    /// </summary>
    public GameObject[] dolls;
    public Collider dollHeadCollider;

    public Collider letterCollider;
    public AudioClip dollHitClip;
    
    
    private int dollIndex = -1;

    private HintText hint;
    private AudioSource soundSource;
    /// <summary>
    /// Subscribed to the quest, but no stage triggers any action here.
    /// </summary>
    private void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
            {
                switch (e.NewStage)
                {
                    case 20:
                        break;
                    case 30:
                        break;
                    case 40:
                        break;
                    case 50:
                        break;
                    case 60:                        
                        break;
                    case 70:
                       break;
                }
            }

    private void Initialize()
    {
        H2Inventory.Instance.ShowInventIfNot();
        if (H2Inventory.Instance)
        {
            H2Inventory.Instance.tag = 0;
        }
        // A new quest is created before subscribing, so the handler attaches to that quest.
        Quest.New();
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        Quest.GetQuest().StageChanged += HandleStageChanged;

        Globals.RegisterInput(this);
		
        hint = FindObjectOfType(typeof(HintText)) as HintText;
        if (hint != null)
            hint.SetItemText("1");
        // Stage 10 enables the first head click.
        Quest.GetQuest().SetStage(10);        
        // The scene needs an object tagged soundsSource that carries an AudioSource. PlayOneShot
        // is skipped if the source or the clip is null.
        soundSource = GameObject.FindGameObjectWithTag("soundsSource").GetComponent<AudioSource>();
        initialized=true;
	}


	private void Update()
	{
		if(!initialized)
		{
			Initialize();
		}
	}
    /// <summary>
    /// Every branch requires its own stage, a hit on the named collider, SearchHelper.Mode None and
    /// a game mode other than NoteVisible. The return in each branch means one click advances one
    /// step; for example, at stage 30 a head click sets 40 and swaps dolls[2] for dolls[3].
    /// </summary>
    public void OnNext(Vector2 pos)
    {
        if (Quest.GetQuest().GetCurrentStage() == 10 && Globals.NameExistInColliders(Camera.main, pos, dollHeadCollider.gameObject.name) && SearchHelper.Mode == SearchHelper.SearchMode.None && Globals.GetGameMode()!=SearchHelper.SearchMode.NoteVisible)
        {
            Quest.Set(20);
            dolls[0].SetActiveRecursively(false);
            dolls[1].SetActiveRecursively(true);
            if (soundSource != null && dollHitClip != null)
            {
                soundSource.PlayOneShot(dollHitClip);
            }
            
            return;
        }
        if (Quest.GetQuest().GetCurrentStage() == 20 && Globals.NameExistInColliders(Camera.main, pos, dollHeadCollider.gameObject.name) && SearchHelper.Mode == SearchHelper.SearchMode.None && Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
        {
            Quest.Set(30);
            dolls[1].SetActiveRecursively(false);
            dolls[2].SetActiveRecursively(true);
            if (soundSource != null && dollHitClip != null)
            {
                soundSource.PlayOneShot(dollHitClip);
            }
            return;
        }
        if (Quest.GetQuest().GetCurrentStage() == 30 && Globals.NameExistInColliders(Camera.main, pos, dollHeadCollider.gameObject.name) && SearchHelper.Mode == SearchHelper.SearchMode.None && Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
        {
            Quest.Set(40);
            dolls[2].SetActiveRecursively(false);
            dolls[3].SetActiveRecursively(true);
            if (soundSource != null && dollHitClip != null)
            {
                soundSource.PlayOneShot(dollHitClip);
            }
            return;
        }
        if (Quest.GetQuest().GetCurrentStage() == 40 && Globals.NameExistInColliders(Camera.main, pos, dollHeadCollider.gameObject.name) && SearchHelper.Mode == SearchHelper.SearchMode.None && Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
        {
            Quest.Set(50);
            dolls[3].SetActiveRecursively(false);
            dolls[4].SetActiveRecursively(true);
            if (soundSource != null && dollHitClip != null)
            {
                soundSource.PlayOneShot(dollHitClip);
            }
            return;
        }
        if (Quest.GetQuest().GetCurrentStage() == 50 && Globals.NameExistInColliders(Camera.main, pos, dollHeadCollider.gameObject.name) && SearchHelper.Mode == SearchHelper.SearchMode.None && Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
        {
            Quest.Set(60);
            dolls[4].SetActiveRecursively(false);
            dolls[5].SetActiveRecursively(true);
            if (soundSource != null && dollHitClip != null)
            {
                soundSource.PlayOneShot(dollHitClip);
            }
            return;
        }
        if (Quest.GetQuest().GetCurrentStage() == 60
        && Globals.NameExistInColliders(Camera.main, pos, letterCollider.gameObject.name)
        && SearchHelper.Mode == SearchHelper.SearchMode.None && Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
        {
            // No branch matches int.MaxValue, so clicks after this one do nothing.
            Quest.Set(int.MaxValue);
            ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }

    }




  public void OnCompleted()
  {
  }

  public void OnError()
  {
  }
}

#endregion
#endregion

/*
 * Scene controllers for a run of short scenes, turning screen clicks (Vector2 positions) into
 * story progress and then a level change. Most components initialize on their first Update instead
 * of Start, then register with Globals.RegisterInput. NoteActivator instead takes clicks from an
 * H2MouseReceiver it adds to itself. A click usually counts only when the name of the object under
 * the point matches a known object, and only in the right game mode and quest stage. The
 * controllers move the shared Quest stage forward; StageChanged handlers watch for given stage
 * numbers and start coroutines or panel transitions. Those end by loading the next level.
 */
using System;
using UnityEngine;
using System.Collections;

#region scenes
#region 1st and 2nd scenes
#region 1st scene
/// <summary>
/// Shows its note and moves on once the object it sits on is clicked, outside Menu mode; the
/// activated flag lets this happen a single time per instance.
/// </summary>
public class NoteActivator : MonoBehaviour
{
    public GameObject note;
    public string nextLevel;
    public UIPanel endScenePanelPrefab;
    public Camera wc;
    private bool activated = false;
    private bool initialized;

    void Initialize()
    {
        if (wc == null)
        {
            wc = Camera.main;
        }
        // The receiver passes the clicked screen point to OnNext, which checks that the hit object
        // is this one.
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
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
        print(Globals.GetObjectNameFromScreenPoint(wc, info));
        // Objects are matched by name, so another object with the same name under the point also
        // counts.
        if (!activated && (Globals.GetGameMode() != SearchHelper.SearchMode.Menu) &&
            Globals.GetObjectNameFromScreenPoint(wc, info) == gameObject.name)
        {            
            // Set before the coroutine starts, so clicks during the half-second wait cannot start
            // a second transition.
            activated = true;
            StartCoroutine(ShowNoteAndLoadNextScene());
        }
    }
    IEnumerator ShowNoteAndLoadNextScene()
    {
        note.SetActiveRecursively(true);

        yield return new WaitForSeconds(0.5f);
        // The quest is cleared before the level change, so the next scene's controller starts from
        // its own stage.
        Quest.Destroy();
        scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
    }
}
#endregion

#region 2nd scene
[AddComponentMenu("HG/Scene Controllers/Scene 31")]
public class scn31_controller : scn_controller, IObserver<Vector2>
{
    public GameObject ruBackground;
    public GameObject engBackground;
    public GameObject espBackground;
    public GameObject franBackground;
    public GameObject italBackground;
    public GameObject germBackground;
    public Collider sceneCollider;
    public GameObject inactiveInventoryNote;
    public UIPanel endScenePanelPrefab;
    public string nextLevel;
    private bool initialized;
    void Initialize()
    {
        H2Inventory.Instance.ShowInventIfNot();
        // The quest is created before input is registered, so OnNext cannot read a stage left over
        // from another scene.
        Quest.New();
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        // A language not listed here leaves every background inactive.
        switch(Globals.UserLanguage)
        {
            case LocalizarionLanguage.English:
                engBackground.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.DenchMark:
                germBackground.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Espanian:
                espBackground.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Fran:
                franBackground.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Italian:
                italBackground.SetActiveRecursively(true);
                break;
            case LocalizarionLanguage.Russian:
                ruBackground.SetActiveRecursively(true);
                break;
        }
        initialized=true;
	}
	
    void Start()
    {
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
        // Setting stage 10 right away makes the stage-0 check fail for later clicks, so the reward
        // is added only once.
        if (Globals.GetGameMode() == SearchHelper.SearchMode.None && Quest.Get() == 0 && Globals.GetObjectNameFromScreenPoint(Camera.main, info) == sceneCollider.gameObject.name)
        {
            Quest.Set(10);
            StartCoroutine(goto_next_level());
        }
    }
    IEnumerator goto_next_level()
    {
        H2Inventory.Instance.AddToInventory("n4");
        yield return new WaitForSeconds(0.5f);
        print("INVENTORY HIDED");
        // The level loads only from the Hide callback, after the inventory has finished hiding.
        H2Inventory.Instance.Hide(delegate()
        {
            scn_controller.GoToLvl(nextLevel);
        });
        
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

#region 4 task scene
/// <summary>
/// A scene driven by a pointer: the pointer is shown at stage 40, clicks on it count from stage 50,
/// and then the scene ends.
/// </summary>
public class scn32_controller : scn_controller, IObserver<Vector2>
{
    public UIPanel aby_dlg;
    public GameObject pointer;
    public string nextLevel;
    public Camera wc;
    public UIPanel end_scene_pnl;
    private bool initialized;

    void Initialize()
    {
        H2Inventory.Instance.ShowInventIfNot();
        Globals.RegisterInput(this);
        Quest.Destroy();
        // The -10 stage is set before the handler is attached, and 40 after it. This way only the
        // change to 40 can reach HandleStageChanged and start ShowPointer.
        Quest.Set(-10);
        Quest.GetQuest().StageChanged += HandleStageChanged;
        if (wc == null)
            wc = Camera.main;
        Quest.Set(40);
        initialized=true;
	}
    void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 40)
        {
            StartCoroutine(ShowPointer());
        }

    }
    IEnumerator ShowPointer()
    {
        pointer.SetActiveRecursively(true);
        // With no Animation component the stage moves to 50 at once. Otherwise it waits the clip's
        // length, so clicks on the pointer are ignored until it finishes.
        if (pointer.animation != null)
        {
            pointer.animation.Play();
            yield return new WaitForSeconds(pointer.animation.clip.length);
        }
        Quest.Set(50);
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
        if (Quest.Get() == 50 && Globals.GetObjectNameFromScreenPoint(wc, info) == pointer.gameObject.name)
        {
            // Stage 60 and the quest's destruction stop later clicks from matching the stage-50
            // check. The base-class coroutine is given a 0.5 s delay with the target level and
            // panel.
            Quest.Set(60);
            Quest.Destroy();
            StartCoroutine(GoToLevelCorouitine(0.5f, nextLevel, end_scene_pnl));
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

#region 7 task scene
/// <summary>
/// A search scene. Stage 30 brings the search panel in, and once its transition finishes stage 40
/// switches to Search mode. Clicking every item in interactiveItems leads to stage 50, where a
/// chest click sets 60 and the end panel loads nextLevel.
/// </summary>
public class scn34_controller : scn_controller, IObserver<Vector2>
{
    public UIPanel abyDlg;
    public UIPanel searchPanel;
    public Collider back;
    public Collider chestCollider;
    public Camera worldCamera;
    public UIPanel endScene;
    public string nextLevel;
    public ParticleEmitter ps_interactive_items;
    private bool initialized;

    public System.Collections.Generic.List<InGameItemSprite> interactiveItems;

    private void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
        Globals.RegisterInput(this);
        Quest.Destroy();
        // Stage 0 is set before the handler is attached. The later assignment q = 30 comes after
        // it, so that change is the one that starts the panel.
        Quest.Set(0);

        searchHelper = new SearchHelper(100);
        Quest.GetQuest().StageChanged += HandleStageChanged;
        Globals.SetGameMode(SearchHelper.SearchMode.None);

        // Starts at 30 and skips the 10–20 dialog stages that OnNext still handles.
        q = 30;
        initialized=true;
    }

    void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 30)
        {
            searchPanel.SetTempTransitionDelegate(delegate(UIPanelBase pb10, EZTransition ez10)
            {
                // Runs only when the panel's transition completes, so Search mode (stage 40) does
                // not begin while the panel is still moving.
                q = 40;
            });
            searchPanel.StartTransition("Bring In Forward");
        }

        if (e.NewStage == 40)
        {
            Globals.SetGameMode(SearchHelper.SearchMode.Search);
        }
        if (e.NewStage == 60)
        {
            endScene.gameObject.SetActiveRecursively(true);
            endScene.SetTempTransitionDelegate(delegate(UIPanelBase pb2, EZTransition ez2)
            {
                Application.LoadLevel(nextLevel);
            });
            endScene.StartTransition("Bring In Forward");
        }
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
        if (Globals.GetGameMode() == SearchHelper.SearchMode.None)
        {
            // Stages 10 to 19 advance the dialog by one line per click, and a click at stage 20
            // moves to 30.
            if (q >= 10 && q < 20)
            {
                abyDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
                return;
            }
            else
            {
                if (q == 20)
                {
                    q = 30;
                    return;
                }
                else
                {
                    if (q == 50)
                    {
                        // At stage 50, after all items are collected, only a click that hits the
                        // chest collider finishes the scene.
                        if (Globals.NameExistInColliders(worldCamera, info, chestCollider.gameObject.name))
                        {
                            q = 60;
                        }
                    }
                }

            }
        }
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Search)
        {
            // When several item sprites overlap at the click, the one with the smallest Z is
            // taken. Sprites not in interactiveItems, or already removed, are ignored.
            InGameItemSprite item = searchHelper.GetInGameItemSpriteWithMinZ(searchHelper.GetInGameItemSpritesInPosition(info));
            if ((item != null) && interactiveItems.Contains(item))
            {
                // The item is removed before Action runs, so the same item can never count twice.
                // For example, with 3 items the third valid click leaves Count at 0 and sets stage
                // 50.
                interactiveItems.Remove(item);
                item.Action();

                if (H2Console.Instance)
                {
                    H2Console.Instance.strConsoleText += "items count: " + interactiveItems.Count + "\n";
                }

                if (interactiveItems.Count == 0)
                {
                    // Leaving Search mode stops further item picking before the chest stage
                    // starts.
                    Globals.SetGameMode(SearchHelper.SearchMode.None);

                    if (ps_interactive_items != null)
                    {
                        ps_interactive_items.gameObject.SetActiveRecursively(true);
                        ps_interactive_items.emit = true;
                        ps_interactive_items.Emit();
                    }

                    q = 50;
                }
            }
        }
    }

    /// <summary>
    /// Shortcut to the shared quest stage: reading it and writing it both go through
    /// Quest.GetQuest(), the same quest this class subscribes to.
    /// </summary>
    int q
    {
        get
        {
            return Quest.GetQuest().GetCurrentStage();
        }
        set
        {
            Quest.GetQuest().SetStage(value);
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

#region 8 task scene
/// <summary>
/// Plays the locked sound when its own collider is clicked, except in NoteVisible, Menu or Blum
/// mode; it never touches the quest.
/// </summary>
[RequireComponent(typeof(Collider))]
public class scn35_PlaySoundWhenClick : MonoBehaviour, IObserver<Vector2>
{
    
    private bool initialized;
    public void Initialize()
    {        
        Globals.RegisterInput(this);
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
        if (Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible
            && Globals.GetGameMode() != SearchHelper.SearchMode.Menu
            &&Globals.GetGameMode() != SearchHelper.SearchMode.Blum
            && Globals.GetObjectNameFromScreenPoint(Camera.main, info) == gameObject.name)
        {
            SoundController.Instance.PlaySound(SoundController.Instance.locked);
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

#region 9 task scene

/// <summary>
/// Stage 30 plays the pointer animation and then sets 40. A pointer click at 40 sets 50, whose
/// handler ends the scene; stages below 10 and stage 10 handle the dialog.
/// </summary>
public class scn35_controller : scn_controller, IObserver<Vector2>
{
    public Camera cam;
    public string nextLevel;
    public UIPanel abyDlg;
    public Collider pointer;
    public UIPanel endScene;
    private bool initialized;
    void Initialize()
    {
        Globals.RegisterInput(this);
        Quest.Destroy();
        Quest.GetQuest().SetStage(0);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        Quest.GetQuest().StageChanged += HandleStageChanged;
        // Set after the handler is attached, so the change to 30 starts ShowPointer.
        Quest.Set(30);
        initialized=true;
	}

	private void Update()
	{
		if(!initialized)
		{
			Initialize();
		}
	}
    void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
    {
        if (e.NewStage == 30)
        {
            StartCoroutine(ShowPointer());
        }
        if (e.NewStage == 50)
        {
            // Moving straight to 60 keeps the stage-40 click check from matching again while the
            // end panel transition runs.
            Quest.GetQuest().SetStage(60);
            endScene.gameObject.SetActiveRecursively(true);
            endScene.SetTempTransitionDelegate(delegate(UIPanelBase pb1, EZTransition ezTR1)
            {
                Application.LoadLevel(nextLevel);
            });
            endScene.StartTransition("Bring In Forward");
        }
    }
    IEnumerator ShowPointer()
    {     
        
        pointer.gameObject.animation.Play();
        // Stage 40, the only stage where pointer clicks count, is set only after the full clip
        // length has passed.
        yield return new WaitForSeconds(pointer.animation.clip.length);

        Quest.GetQuest().SetStage(40);
    }


    public void OnNext(Vector2 info)
    {
        

        // Every branch below also ignores clicks on the game menu activator and on the hint
        // panel's show/hide collider, so those controls do not move the dialog or quest on.
        if (searchHelper.Mode != SearchHelper.SearchMode.Menu)
        {
            if (Quest.GetQuest().GetCurrentStage() >= 0 && Quest.GetQuest().GetCurrentStage() < 10 && 
                Globals.GetObjectNameFromScreenPoint(cam, info) != GameMenuActivatorNew.Instance.gameObject.name && 
                Globals.GetObjectNameFromScreenPoint(cam, info) != HintPanelNew.Instance.showHideCollider.gameObject.name)
            {
                // Stages 0 to 9 step the dialog forward one line per click, and a click at stage
                // 10 moves the quest to 20.
                abyDlg.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
                return;
            }

            if (Quest.GetQuest().GetCurrentStage() == 10 && 
                Globals.GetObjectNameFromScreenPoint(cam, info) != GameMenuActivatorNew.Instance.gameObject.name &&
                Globals.GetObjectNameFromScreenPoint(cam, info) != HintPanelNew.Instance.showHideCollider.gameObject.name)
            {
                Quest.GetQuest().SetStage(20);       
                return;
            }

            if (Quest.GetQuest().GetCurrentStage() == 40 && 
                Globals.GetObjectNameFromScreenPoint(cam, info) == pointer.gameObject.name && 
                Globals.GetObjectNameFromScreenPoint(cam, info) != GameMenuActivatorNew.Instance.gameObject.name &&
                Globals.GetObjectNameFromScreenPoint(cam, info) != HintPanelNew.Instance.showHideCollider.gameObject.name)
            {
                Quest.GetQuest().SetStage(50);                
                return;
            }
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

/*
 * Runs a silhouette search with an intro dialogue, set up lazily on the first Update. Initialize
 * resets the quest, loads numberSilhouette into Globals.TagVariable1 and brings abyMultiDialog
 * forward, which sets stage 10 when it finishes. A tap at stages 10–29 outside the menu sets 30.
 * The panel then slides back and sets 40, which turns on Search mode. When TagVariable1 reaches 0
 * at stage 40, the level moves on.
 */
using UnityEngine;

public class scn19_controller : scn_controller, IObserver<Vector2>
{
	public UIPanel abyMultiDialog;
	public UIPanel  endScenePanelPrefab;
	public string nextLevel;
	
	public int numberSilhouette = 12;
	
	private bool initialized = false;
	
	private void Initialize()
	{
		H2Inventory.Instance.HideInventIf();
	
		Quest.Destroy();
		Globals.TagVariable1 = numberSilhouette;
		Quest.Destroy();
		Globals.RegisterInput(this);
		Quest.GetQuest().SetStage(0);
		SetMode(SearchHelper.SearchMode.None);
		Quest.GetQuest().StageChanged += new QuestStageChanged(HandleStageChanged);
		
		abyMultiDialog.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
		abyMultiDialog.SetTempTransitionDelegate( (pb, ezTr1) => {
			Quest.GetQuest().SetStage(10);
		});
		abyMultiDialog.StartTransition("Bring In Forward");
		
		Globals.TagVariable1 = numberSilhouette;
		
		Globals.TagVariableChanged += new System.EventHandler(HandleGlobalsTagVariableChanged);
		
		initialized = true;
	}
	
	/// <summary>
	/// Initialize runs once, on the first frame, guarded by the initialized flag.
	/// </summary>
	void Update()
	{
		if(!initialized)
			Initialize();
	}
	
	void HandleGlobalsTagVariableChanged (object sender, System.EventArgs e)
	{
		if( (Globals.TagVariable1 == 0) && (Quest.Get() == 40))
		{
			// From 40 this sets 140, and the handler then detaches itself so the level change
			// starts only once.
			Quest.Set(Quest.Get() + 100);
			Globals.SetGameMode(SearchHelper.SearchMode.None);
			Globals.TagVariableChanged -= new System.EventHandler(HandleGlobalsTagVariableChanged);
			scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
		}
	}
	
	void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
	{
		if(e.NewStage == 30)
		{
			abyMultiDialog.SetTempTransitionDelegate( (pb, ezTr) => {
					Quest.GetQuest().SetStage(40);
			});
			abyMultiDialog.StartTransition("Bring In Back");
		}
		if(e.NewStage == 40)
		{
			SetMode(SearchHelper.SearchMode.Search);
		}
	}
	
	public void OnNext (Vector2 info)
	{
		if( (Globals.GetGameMode() != SearchHelper.SearchMode.Menu) &&
		    (Quest.GetQuest().GetCurrentStage() >= 10) &&
		    (Quest.GetQuest().GetCurrentStage() < 30)
		  )
		{
			Quest.GetQuest().SetStage(30);
		}
	}
	
	#region IObserver implementation

	public void OnCompleted ()
	{
	}

	public void OnError ()
	{
	}

	#endregion
}

/*
 * Runs a counting search: on the first Update it enters Search mode, hooks the scene's Counter and
 * sets stage 10. When the counter hits zero, Search ends at stage 40 and abyDlg's dialogue comes
 * forward, setting 50 when it arrives. Taps during stages 50–59 set its item again. At stage 60
 * abyDlg slides back, and then the pointer is activated and animated.
 */
using System;
using UnityEngine;

public class scn21_controller : scn_controller, IObserver<Vector2> 
{
	public UIPanel  endScenePanelPrefab;
	public float waitTimeBeforeNextScene = 1.0f;
	public string nextLevel;
	public UIPanel abyDlg;
	public GameObject pointer;
	
	private bool startCalled = false;
	
	private void Initialize()
	{
		H2Inventory.Instance.HideInventIf();
		
		Quest.Destroy();
		MouseInputController.instance.Subscribe(this);
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		
		// FindObjectOfType returns a single Counter, so only that Counter's CounterIsZero event
		// ends the search.
		Counter counter = FindObjectOfType(typeof(Counter)) as Counter;
		counter.CounterIsZero += bookCounter_CounterIsZero;
		
		Quest.GetQuest().StageChanged += scn21_controller_StageChanged;
		
		Quest.Set(10);
		
		startCalled = true;
	}
	
	void scn21_controller_StageChanged (object sender, QuestStageChangedEventArgs e)
	{
		if(e.NewStage == 60)
		{
			abyDlg.SetTempTransitionDelegate( (pb, ez) => {
				pointer.SetActiveRecursively(true);
				pointer.animation.Play();
			});
			abyDlg.StartTransition("Bring In Back");
		}
	}
	
	void bookCounter_CounterIsZero (object sender, EventArgs e)
	{
		// Switching to None first stops TouchMouseCounterItem clicks, which need Search mode,
		// while the dialogue plays.
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		Quest.Set(40);
		abyDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
		
		abyDlg.SetTempTransitionDelegate( (pb, ezTr) => {
			Quest.Set(50);
		});
		abyDlg.StartTransition("Bring In Forward");
	}
	
	void Update()
	{
		if(!startCalled)
			Initialize();
	}
	#region IObserver implementation

	public void OnNext (Vector2 info)
	{
		if((Quest.Get() >= 50) && 
		   (Quest.Get() < 60) &&
		   (Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
		  )
		{
			abyDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
		}
	}

	public void OnCompleted ()
	{
	}

	public void OnError ()
	{
	}
	#endregion
}

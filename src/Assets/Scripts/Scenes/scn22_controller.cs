/*
 * Opens a new quest with a start panel and an intro dialogue. Start creates the quest, registers
 * for input and runs ShowStartPanel. That coroutine waits two seconds and brings the start panel
 * in, then hides it and brings abyDlg forward, whose end sets stage 10. Taps during stages 10–19
 * set the dialogue item again. At 20, outside Menu and NoteVisible modes, abyDlg slides back and
 * sets 40. HandleStageChanged takes no action on any stage.
 */
using UnityEngine;
using System.Collections;

public class scn22_controller : scn_controller, IObserver<Vector2> 
{
	public UIPanel abyDlg;
	public Camera wc;
	public UIPanel startScenePanelPrefab;
	
	private bool initialized = false;
	private void Initialize()
	{
		H2Inventory.Instance.ShowInventIfNot(0.01f);
		initialized = true;
	}
	
	void Update()
	{
		if(!initialized)
			Initialize();
	}
	
	void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
	{
		switch (e.NewStage)
		{
		case 30:
	        break;
		}
	}
	
	IEnumerator ShowStartPanel()
	{
		// The panel is created before the two-second wait but only starts its transition after it.
		UIPanel panel = Instantiate(startScenePanelPrefab) as UIPanel;
		yield return new WaitForSeconds(2.0f);
		panel.SetTempTransitionDelegate( (pb1, ezTr1) => {
			panel.gameObject.SetActiveRecursively(false);
			abyDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
			abyDlg.SetTempTransitionDelegate( (pb2, ezTr2) => {
				Quest.Set(10);
			});
			abyDlg.StartTransition("Bring In Forward");
		});
		panel.StartTransition("Bring In Forward");
	}
	
	void Start()
	{
		Quest.New();
		Quest.GetQuest().StageChanged += new QuestStageChanged(HandleStageChanged);
		Globals.RegisterInput(this);
		
		StartCoroutine(ShowStartPanel());
	}
	
	public void OnNext (Vector2 info)
	{
		if((Quest.Get() >= 10) && 
		   (Quest.Get() < 20) &&
		   (Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
		  )
		{
			abyDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
		}
		else if((Quest.Get() == 20) && 
		   (Globals.GetGameMode() != SearchHelper.SearchMode.Menu) &&
			 (Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
		  )
		{
			Debug.Log("Quest changed event");
			abyDlg.SetTempTransitionDelegate( (pb, ezTr1) => {
				Quest.Set(40);
			});
			abyDlg.StartTransition("Bring In Back");
		}
		else
		{
			Debug.Log("quest stage: " + Quest.Get());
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

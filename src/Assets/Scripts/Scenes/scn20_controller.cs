/*
 * Controls a scene whose goal is a tap on the book store collider. Initialize runs on the first
 * Update and subscribes for stage changes and input. If the previous level was Scene18a it starts
 * directly at stage 40; otherwise it plays abyDlg's intro, which sets 10. A tap at 10 sets 30,
 * after which abyDlg slides back and sets 40. At 40, in None mode, tapping the book store sets 50,
 * and LoadNextLevel waits 0.7 seconds, brings in end_panel and loads nextLevel when its transition
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class scn20_controller : scn_controller, IObserver<Vector2>
{
	public UIPanel abyDlg;
	public Collider booksStoreCollider;
	public Camera worldCamera;
	public UIPanel end_panel;
	public string nextLevel;
	
	private bool initialized = false;
	
	void Start()
	{
		Quest.Destroy();
		Quest.GetQuest().SetStage(0);
	}
	
	private void Initialize()
	{
		H2Inventory.Instance.ShowInventIfNot(0.01f);

		Quest.Destroy();
		Quest.Set(0);
		Quest.GetQuest().StageChanged += new QuestStageChanged(HandleStageChanged);
		MouseInputController.instance.Subscribe(this);
		
		// Falls back to the main camera when none is assigned in the inspector.
		if(worldCamera == null)
			worldCamera = Camera.main;
		
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		
		string prevLevelName = Globals.GetLastLevelNameAndReset();
		
		if(prevLevelName == "Scene18a")
		{
			Quest.Set(40);
		}
		
		else
		{
			abyDlg.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
			abyDlg.SetTempTransitionDelegate( (pb, ezTr) => {
				Quest.GetQuest().SetStage(10);
			});
			abyDlg.StartTransition("Bring In Forward");
		}
		
		initialized = true;
	}
	
	void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
	{
		if(e.NewStage == 30)
		{
			abyDlg.SetTempTransitionDelegate( (apb, aezTr) => 
			{
				Quest.Set(40);
			});
			abyDlg.StartTransition("Bring In Back");
		}
	}
	
	IEnumerator LoadNextLevel()
	{
		yield return new WaitForSeconds(0.7f);
		UIPanel p = (UIPanel)Instantiate(end_panel);
		p.SetTempTransitionDelegate((pb, ezTr) => {
			Application.LoadLevel(nextLevel);
		});
		p.StartTransition("Bring In Forward");
	}
	
	void Update()
	{
		if(!initialized)
			Initialize();
	}
	
	public void OnNext (Vector2 info)
	{
		if((Quest.GetQuest().GetCurrentStage() >= 0) && 
		   (Quest.GetQuest().GetCurrentStage() < 10) &&
		   (Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
		  )
		{
			abyDlg.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
		}
		
		if( (Quest.GetQuest().GetCurrentStage() == 10) && 
		    (SearchHelper.Mode != SearchHelper.SearchMode.Menu)
		  )
		{
			Quest.GetQuest().SetStage(30);
		}
		
		if( (Quest.Get() == 40) &&
		    (Globals.GetGameMode() == SearchHelper.SearchMode.None) &&
		    (Globals.GetObjectNameFromScreenPoint(worldCamera, info) == booksStoreCollider.gameObject.name)
		  )
		{
			// Leaving stage 40 before the coroutine starts keeps a second tap from starting it
			// again.
			Quest.Set(50);
			StartCoroutine(LoadNextLevel());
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

/*
 * Plays a scripted conversation between abyDlgPanel and richardDlgPanel as a chain of quest
 * stages. Awake resets the quest to stage 0 and subscribes HandleStageChanged, and
 * LocalizeCompleted sets stage 10, which starts the chain. For each handled stage,
 * HandleStageChanged slides one panel out and the other in. The transition delegate set before
 * each StartTransition moves the quest to the next stage once that transition finishes. Between
 * these steps the quest sits on waiting stages, where OnTouches, fed through OnNext after Start
 * registers this object for input, reacts to taps on the background collider.
 */
using System;
using UnityEngine;

public class scn17_controller : scn_controller, IObserver<Vector2>
{	
	public UIPanel abyDlgPanel;
	public UIPanel richardDlgPanel;
	public Collider background;
	public GUIText demoLabel = null;
	public GameObject richardFirst;
	public GameObject richardSecond;
	public UIPanel endScenePanelPrefab;
	public string nextLevel;
	public GameObject pointerToBedroom = null;
	
	void Awake()
	{
		// The reset happens before the handler is attached, so stage 0 never reaches
		// HandleStageChanged.
		Quest.GetQuest().SetStage(0);
		Quest.GetQuest().StageChanged += new QuestStageChanged(HandleStageChanged);
	}
	
	void Start()
	{
		Globals.RegisterInput(this);
		H2Inventory.Instance.HideInventIf();
	}
	
	void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
	{
		if(e.NewStage == 10)
		{
			// Runs when the Bring In Forward transition finishes and parks the quest at 20, where
			// OnTouches waits; nothing in this class sets 30, 80, 100, 120, 140 or 160.
			abyDlgPanel.SetTempTransitionDelegate( (pb1, ezTr1) => {
				Quest.GetQuest().SetStage(20);
			});
			
			abyDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
			
			abyDlgPanel.StartTransition("Bring In Forward");
		}
		
		if(e.NewStage == 30)
		{
			// Stages 30, 60, 80, 100, 120 and 140 share one nested pattern: the current panel
			// slides back; when it is done, the other panel gets its dialogue item and slides
			// forward; when that finishes, the next waiting stage is set. Here abyDlgPanel leaves,
			// richardDlgPanel comes in with item 2, and its end sets 40.
			abyDlgPanel.SetTempTransitionDelegate( (pb2, ezTr2) => {
				richardDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("2");
				richardDlgPanel.SetTempTransitionDelegate( (pb3, ezTr3) => {
					Quest.GetQuest().SetStage(40);
				});
				richardDlgPanel.StartTransition("Bring In Forward");
			});
			abyDlgPanel.StartTransition("Bring In Back");			
		}
		
		if(e.NewStage == 40)
		{
			// Swaps the first Richard object for the second, then moves straight on to 50 from
			// inside this handler, so stage 40 lasts only for this nested call.
			richardFirst.gameObject.SetActiveRecursively(false);
			richardSecond.gameObject.SetActiveRecursively(true);
			Quest.GetQuest().SetStage(50);
		}
		
		if(e.NewStage == 60)
		{
			richardDlgPanel.SetTempTransitionDelegate( (pb4, ezTr4) => {
				abyDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("3");
				
				abyDlgPanel.SetTempTransitionDelegate( (pb5, ezTr5) => {
					Quest.GetQuest().SetStage(70);
				});
				abyDlgPanel.StartTransition("Bring In Forward");
			});
			richardDlgPanel.StartTransition("Bring In Back");			
		}
		
		if(e.NewStage == 80)
		{
			abyDlgPanel.SetTempTransitionDelegate( (pb6, ezTr6) => {
				richardDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("4");
				
				richardDlgPanel.SetTempTransitionDelegate( (pb3, ezTr3) => {
					Quest.GetQuest().SetStage(90);
				});
				richardDlgPanel.StartTransition("Bring In Forward");
			});
			abyDlgPanel.StartTransition("Bring In Back");			
		}
		
		if(e.NewStage == 100)
		{
			richardDlgPanel.SetTempTransitionDelegate( (pb4, ezTr4) => {
				abyDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("5");
				
				abyDlgPanel.SetTempTransitionDelegate( (pb5, ezTr5) => {
					Quest.GetQuest().SetStage(110);
				});
				abyDlgPanel.StartTransition("Bring In Forward");
			});
			richardDlgPanel.StartTransition("Bring In Back");			
		}
		
		if(e.NewStage == 120)
		{
			abyDlgPanel.SetTempTransitionDelegate( (pb6, ezTr6) => {
				richardDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("6");
				
				richardDlgPanel.SetTempTransitionDelegate( (pb3, ezTr3) => {
					Quest.GetQuest().SetStage(130);
				});
				richardDlgPanel.StartTransition("Bring In Forward");
			});
			abyDlgPanel.StartTransition("Bring In Back");			
		}
		
		if(e.NewStage == 140)
		{
			richardDlgPanel.SetTempTransitionDelegate( (pb4, ezTr4) => {
				abyDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("7");
				
				abyDlgPanel.SetTempTransitionDelegate( (pb5, ezTr5) => {
					Quest.GetQuest().SetStage(150);
				});
				abyDlgPanel.StartTransition("Bring In Forward");
			});
			richardDlgPanel.StartTransition("Bring In Back");			
		}
		
		if(e.NewStage == 160)
		{
			// Last step of the chain: after abyDlgPanel slides back, the bedroom pointer is shown
			// and the quest waits at 170 for a background tap.
			abyDlgPanel.SetTempTransitionDelegate( (pb6, ezTr6) => {
				pointerToBedroom.gameObject.SetActiveRecursively(true);
				Quest.GetQuest().SetStage(170);
			});
			abyDlgPanel.StartTransition("Bring In Back");			
		}
		
		if( e.NewStage == 180)
		{
		}
	}
	
	/// <summary>
	/// Each block acts only when the object under Camera.main at the tap, compared by name, is the
	/// background collider and the stage is in that block's waiting range. In the ranges starting
	/// at 20, 40, 70, 90, 110, 130 and 150, the tap sets the item of the panel shown in that range
	/// again.
	/// </summary>
	public void OnTouches(Vector2 pos)
	{
		int stage = Quest.GetQuest().GetCurrentStage();
		
		if( (Quest.GetQuest().GetCurrentStage() >= 20) && 
		    (Quest.GetQuest().GetCurrentStage() < 30) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			abyDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
		}
		
		if( (Quest.GetQuest().GetCurrentStage() >= 40) && 
		    (Quest.GetQuest().GetCurrentStage() < 50) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			richardDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("2");
		}
		
		// Stage 50, reached through the 40 handler, only moves on through this tap, which sets 60
		// and starts the next exchange.
		if( (Quest.GetQuest().GetCurrentStage() == 50) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			Quest.GetQuest().SetStage(60);
		}
		
		if( (Quest.GetQuest().GetCurrentStage() >= 70) && 
		    (Quest.GetQuest().GetCurrentStage() < 80) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			abyDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("3");
		}
		
		if( (Quest.GetQuest().GetCurrentStage() >= 90) && 
		    (stage < 100) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			richardDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("4");
		}
		
		if( (Quest.GetQuest().GetCurrentStage() >= 110) && 
		    (stage < 120) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			abyDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("5");
		}
		
		if( (Quest.GetQuest().GetCurrentStage() >= 130) && 
		    (stage < 140) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			richardDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("6");
		}
		
		if( (Quest.GetQuest().GetCurrentStage() >= 150) && 
		    (stage < 160) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			abyDlgPanel.gameObject.GetComponentInChildren<MultiDialog>().SetNextItemText("7");
		}
		
		// The 180 set by this tap ends the chain; HandleStageChanged takes no action on 180.
		if( (Quest.Get() == 170) &&
		    (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == background.gameObject.name)
			)
		{
			Quest.Set(180);	
		}
	}
	
	/// <summary>
	/// Setting 10 here brings abyDlgPanel in with item 1 through HandleStageChanged.
	/// </summary>
	public void LocalizeCompleted()
	{
		Quest.GetQuest().SetStage(10);
	}
	#region IObserver<Vector2> implementation

	/// <summary>
	/// Input from the observer registered in Start goes straight to OnTouches.
	/// </summary>
	public void OnNext (Vector2 info)
	{
		OnTouches(info);
	}

	public void OnCompleted ()
	{
	}

	public void OnError ()
	{
	}

	#endregion
}

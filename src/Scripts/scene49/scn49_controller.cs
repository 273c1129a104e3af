/*
 * Runs a scripted two-speaker dialog scene driven by quest stage changes. Each stage brings dialog
 * panels forward or back, and their transition callbacks set the next stage. Taps on the back
 * collider replay the current dialog line, or at stage 80 move on to 90. After the pointer
 * animation sets 110, tapping the pointer reaches 120, which shows the end panel and loads
 * nextLevel.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("HG/Scene Controllers/Scene 49")]
public class scn49_controller : scn_controller, IObserver<Vector2>
{
	public UIPanel abyDlg;
	public UIPanel richDlg;
	public Camera worldCamera;
	public UIPanel endScene;
	public Collider pointer;
	public string nextLevel;
    public Collider back;
	private bool initialized;
	
	/// <summary>
	/// Reads and writes the shared quest's stage, so HandleStageChanged and OnNext see the same
	/// value.
	/// </summary>
	private int stage
	{
		get{return Quest.GetQuest().GetCurrentStage();}
		set{Quest.GetQuest().SetStage(value);}
	}
	
	/// <summary>
	/// The handler is attached before Quest.Set(20), so any stage change that call raises reaches
	/// HandleStageChanged.
	/// </summary>
	private void Initialize()
	{
		Quest.New();
		Globals.RegisterInput(this);
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		Quest.GetQuest().StageChanged += new QuestStageChanged(HandleStageChanged);
		Quest.Set(20);
		initialized = true;
	}
	
	/// <summary>
	/// Setup waits for the first Update; the initialized flag makes it run once.
	/// </summary>
	private void Update()
	{
		if (!initialized)
			Initialize();
	}
	
	private void HandleStageChanged (object sender, QuestStageChangedEventArgs e)
	{
		if (e.NewStage == 0)
		{
		}
		// Stage 20 brings the rich dialog forward on item "1" and sends the aby dialog back; when
		// the rich transition ends, stage becomes 30.
		if (e.NewStage == 20)
		{
            richDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
			richDlg.SetTempTransitionDelegate((UIPanelBase pb3, EZTransition ezTr3) =>
			                                  {
				stage = 30;
			});
			richDlg.StartTransition("Bring In Forward");
			abyDlg.StartTransition("Bring In Back");
		}
		if (e.NewStage == 40)
		{
			// The delegates are nested, so the aby panel only comes forward after the rich panel's
			// "Bring In Back" finishes, and stage 50 only after that.
			richDlg.SetTempTransitionDelegate((UIPanelBase pb4, EZTransition ezTr4) =>
			                                  {
                abyDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("2");
				abyDlg.SetTempTransitionDelegate((UIPanelBase pb5, EZTransition ez5) =>
				                                 {
					stage = 50;
				});
				abyDlg.StartTransition("Bring In Forward");
			});
			richDlg.StartTransition("Bring In Back");
		}
		if (e.NewStage == 60)
		{
			abyDlg.SetTempTransitionDelegate((UIPanelBase pb6, EZTransition ezTr6) =>
			                                 {
                richDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("3");
				richDlg.SetTempTransitionDelegate((UIPanelBase pb7, EZTransition ezTr7) =>
				                                  {
					stage = 70;
				});
				richDlg.StartTransition("Bring In Forward");
			});
			abyDlg.StartTransition("Bring In Back");
		}
		if (e.NewStage == 90)
		{
			richDlg.SetTempTransitionDelegate((UIPanelBase pb8, EZTransition ezTr8) => 
			                                  {
				stage = 100;
			});
			richDlg.StartTransition("Bring In Back");
		}
		if (e.NewStage == 100)
			StartCoroutine(ShowPointer());
		// Moving to 130 at once leaves stage 110, so more pointer taps do nothing; the end panel's
		// finished transition loads nextLevel.
		if (e.NewStage == 120)
		{
			Quest.GetQuest().SetStage(130);
			endScene.gameObject.SetActiveRecursively(true);
			endScene.SetTempTransitionDelegate((UIPanelBase pb1, EZTransition ez1) =>
			                                   {
				Application.LoadLevel(nextLevel);
			});
			endScene.StartTransition("Bring In Forward");
		}
	}
	
	/// <summary>
	/// With no Animation on the pointer, stage 110 is set immediately instead of after the clip's
	/// length.
	/// </summary>
	private IEnumerator ShowPointer()
	{
		if(pointer.gameObject.animation != null)
		{
			pointer.gameObject.animation.Play();
			yield return new WaitForSeconds(pointer.gameObject.animation.clip.length);
		}
		Quest.GetQuest().SetStage(110);
	}
	
	/// <summary>
	/// Taps do nothing while a note or the menu is shown. For example, a tap on back at stage 35
	/// resets the rich dialog to item "1" and returns before any later check.
	/// </summary>
	public void OnNext(Vector2 info)
	{
		if (Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
		if(Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
		{
			if(stage>=30&&stage<40)
			if(Globals.GetObjectNameFromScreenPoint(worldCamera, info)==back.gameObject.name)
			{
                richDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
				return;
			}
			if(stage>=50&&stage<60)
			if(Globals.GetObjectNameFromScreenPoint(worldCamera, info)==back.gameObject.name)
			{
                abyDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("2");
				return;
			}
			if(stage>=70&&stage<80)
			if(Globals.GetObjectNameFromScreenPoint(worldCamera, info)==back.gameObject.name)
			{
                richDlg.GetComponentInChildren<MultiDialog>().SetNextItemText("3");
				return;
			}
			if(stage==80)
			if(Globals.GetObjectNameFromScreenPoint(worldCamera, info)==back.gameObject.name)
			{
				stage = 90;
				return;
			}
			if(stage==110)
			if(Globals.GetObjectNameFromScreenPoint(worldCamera, info)==pointer.gameObject.name)
			{
				stage = 120;
			}
		}
	}

	public void OnCompleted ()
	{
	}
	
	public void OnError ()
	{
	}
}

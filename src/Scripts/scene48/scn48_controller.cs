/*
 * Drives a scene that ends when the player taps the door. The first frame starts a new quest,
 * registers for taps, sets mode None, subscribes HandleStageChanged to the quest's stage changes
 * and sets stage 0. A door tap at stage 0, outside the note, Blum and menu modes, sets stage 60.
 * When the stage-change event reports 60, the handler moves to 70 and brings in the end panel,
 * whose transition loads nextLevel.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("HG/Scene Controllers/Scene 48")]
public class scn48_controller : scn_controller, IObserver<Vector2>
{
	public UIPanel abyDlg;
	public Camera worldCamera;
	public Collider doorCollider;
	public Collider backCollider;
	public string nextLevel;
	public string previousLevel;
	public UIPanel endScene;
    public Collider pointer;
	private bool initialized;
	
	private void Initialize()
	{
		Quest.New();
		Globals.RegisterInput(this);
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		// The handler is subscribed before the quest is set to 0, so if that call raises a change
		// event, the handler already receives it.
		Quest.GetQuest().StageChanged += new QuestStageChanged(HandleStageChanged);
		Quest.Set(0);
		initialized = true;
	}

	private void Update()
	{
		if (!initialized)
			Initialize();
	}
	
	private void HandleStageChanged (object sender, QuestStageChangedEventArgs e)
	{
		if (e.NewStage == 60)
		{
			// Stage 70 takes the quest past both 60 and 0, so neither this handler nor another
			// door tap can start the ending again.
			Quest.GetQuest().SetStage(70);
			endScene.gameObject.SetActiveRecursively(true);
			endScene.SetTempTransitionDelegate((UIPanelBase pb1, EZTransition ez1) =>
			                                   {
				Application.LoadLevel(nextLevel);
			});
			endScene.StartTransition("Bring In Forward");
		}
		
	}
	
	private IEnumerator ShowPointer()
	{
		if(pointer.gameObject.animation != null)
		{
			pointer.gameObject.animation.Play();
			yield return new WaitForSeconds(pointer.gameObject.animation.clip.length);
		}
	}
	
	public void OnNext(Vector2 info)
	{
		if(Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
		if(Globals.GetGameMode() != SearchHelper.SearchMode.Blum)
		if(Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
		if(Quest.Get()==0)
		if(Globals.GetObjectNameFromScreenPoint(worldCamera, info)==doorCollider.gameObject.name)
		{
			Quest.Set(60);
			
		}
	}

	public void OnCompleted ()
	{
	}

	public void OnError ()
	{
	}
}

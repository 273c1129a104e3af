/*
 * Runs a one-tap scene. On the first frame it resets the quest to stage 0, registers for screen
 * taps and plays the pointer's animation, which moves the quest to stage 10 once it finishes. A
 * tap on the pointer at stage 10, outside the note and menu modes, moves to stage 20 and brings in
 * the end panel, whose transition loads nextLevel.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("HG/Scene Controllers/Scene 46")]
public class scn46_controller : scn_controller, IObserver<Vector2>
{
	public Collider pointer;
	public Camera worldCamera;
	public UIPanel endScene;
	public string nextLevel;
	private bool initialized;
	
	private void Initialize()
	{
		Quest.Destroy();
		Quest.Set(0);
		Globals.RegisterInput(this);
		StartCoroutine(ShowPointer());
		initialized = true;
	}

	private void Update()
	{
		if (!initialized)
			Initialize();
	}
	
	public IEnumerator ShowPointer()
	{
		if(pointer.gameObject.animation != null)
		{
			pointer.gameObject.animation.Play();
			yield return new WaitForSeconds(pointer.gameObject.animation.clip.length);
		}
		// With no animation on the pointer this runs inside StartCoroutine itself, so taps are
		// accepted from the first frame.
		Quest.GetQuest().SetStage(10);
	}
	
	public void OnNext(Vector2 info)
	{
		if (Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
			if (Quest.GetQuest().GetCurrentStage() == 10)
				if (Globals.GetObjectNameFromScreenPoint(worldCamera, info) == pointer.gameObject.name)
					if (Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
					{
						// Leaving stage 10 first makes any later tap fail the stage check, so the
						// level load is started only once.
						Quest.GetQuest().SetStage(20);
						endScene.gameObject.SetActiveRecursively(true);
						endScene.SetTempTransitionDelegate((UIPanelBase p, EZTransition e) =>
						                                   {
							Application.LoadLevel(nextLevel);
						});
						endScene.StartTransition("Bring In Forward");
					}
	}
	
	public void OnCompleted ()
	{
	}
	
	public void OnError ()
	{
	}
}

/*
 * Presents three arches, of which only the left one leads on. The first frame starts a new quest,
 * registers for taps, sets mode None, falls back to the main camera and writes the text 1 into the
 * lock panel's MultiDialog. At stage 0, tapping the right or forward arch shows the lock panel for
 * lockPanelDuration seconds, and tapping the left arch sets stage 10 and goes to nextLevel.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("HG/Scene Controllers/Scene 52")]
public class scn52_controller : scn_controller, IObserver<Vector2>
{
	public UIPanel lockPanel;
	public Camera wc;
	public UIPanel endScenePanelPrefab;
	public string nextLevel;
	public Collider rightArc;
	public Collider forwardArc;
	public Collider leftArc;
	public float lockPanelDuration = 2.0f;
	private bool initialized;
	/// <summary>
	/// This is true from the start of the show until one second after the hide transition begins.
	/// While it is set, right and forward arch taps start nothing, so showings never overlap.
	/// </summary>
	private bool lockPanelIsVisible;
	
	private void Initialize()
	{
		Quest.New();
		Globals.RegisterInput(this);
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		if (wc == null)
			wc = Camera.main;
		lockPanel.GetComponentInChildren<MultiDialog>().SetItemText("1");
		initialized = true;
	}

	private IEnumerator ShowHideLockPanel()
	{
		lockPanelIsVisible = true;
		lockPanel.StartTransition("Bring In Forward");
		yield return new WaitForSeconds(lockPanelDuration);
		lockPanel.StartTransition("Bring In Back");
		yield return new WaitForSeconds(1.0f);
		lockPanelIsVisible = false;
	}
	
	private void Update()
	{
		if (!initialized)
			Initialize();
	}
	
	public void OnNext(Vector2 info)
	{
		if (Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
		{
			if (Globals.GetGameMode() == SearchHelper.SearchMode.None)
			if (!lockPanelIsVisible)
			if (Globals.GetObjectNameFromScreenPoint(wc, info) == rightArc.gameObject.name)
			if (Quest.Get() == 0)
			{
				StartCoroutine(ShowHideLockPanel());
				return;
			}
			if (Globals.GetGameMode() == SearchHelper.SearchMode.None)
			if (!lockPanelIsVisible)
			if (Globals.GetObjectNameFromScreenPoint(wc, info) == forwardArc.gameObject.name)
			if (Quest.Get() == 0)
			{
				StartCoroutine(ShowHideLockPanel());
				return;
			}
			// The left arch skips the lockPanelIsVisible check, so it works even while the panel
			// is showing.
			if (Globals.GetGameMode() == SearchHelper.SearchMode.None)
			if (Globals.GetObjectNameFromScreenPoint(wc, info) == leftArc.gameObject.name)
			if (Quest.Get() == 0)
			{
				Quest.Set(10);
				scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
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

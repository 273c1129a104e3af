/*
 * Reveals a bottle once a Counter reaches zero, and leaves the scene when the bottle is tapped.
 * The first frame hides the inventory and the scene53_brickwall_c object, starts a new quest,
 * routes clicks to OnNext through an added H2MouseReceiver and enters Search mode. When the
 * counter fires, the bottle, box animation and particles are shown, and then mode None and stage
 * 10 are set. A bottle tap at that stage sets 20 and goes to nextLevel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class scn53_controller : scn_controller
{
	public Camera wc;
	public UIPanel endScenePanelPrefab;
	public string nextLevel;
	public ParticleEmitter interactiveBottleParticles;
	public Collider bottleCollider;
	public GameObject box;
	private bool initialized;
	public Collider scene53_brickwall_c;

	private void Initialize()
	{
		H2Inventory.Instance.HideInventIf();
		scene53_brickwall_c.gameObject.SetActiveRecursively(false);
		Quest.New();
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		if (wc == null)
			wc = Camera.main;
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		Counter cr = FindObjectOfType(typeof(Counter)) as Counter;
		// Without a Counter in the scene, nothing here starts ShowInteractiveBottle, so stage 10
		// is never reached.
		if (cr != null)
			cr.CounterIsZero += new EventHandler(HandleCounterCounterIsZero);
		initialized = true;
	}

	private void HandleCounterCounterIsZero (object sender, EventArgs e)
	{
		StartCoroutine(ShowInteractiveBottle());
	}
	
	private IEnumerator ShowInteractiveBottle()
	{
		bottleCollider.gameObject.SetActiveRecursively(true);
		box.animation.Play();
		yield return new WaitForSeconds(box.animation.clip.length);
		interactiveBottleParticles.gameObject.SetActiveRecursively(true);
		interactiveBottleParticles.Emit();
		interactiveBottleParticles.emit = true;
		// Mode and stage change only after the box animation, so OnNext ignores bottle taps until
		// it finishes.
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		Quest.Set(10);
	}
	
	private void Update()
	{
		if (!initialized)
			Initialize();
	}
	
	public void OnNext(Vector2 info)
	{
		if (Globals.GetGameMode() == SearchHelper.SearchMode.None)
		if (Quest.Get() == 10)
		if (Globals.GetObjectNameFromScreenPoint(wc, info) == bottleCollider.gameObject.name)
		{
			Quest.Set(20);
			scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
		}
	}
}

/*
 * Runs the arbor scene. After the text search, a flip mini-game appears 1.5 seconds later, or
 * Credits loads if no flip manager is assigned. Winning the mini-game sets Quest1 to 10. A stage
 * action for 10 hides the mini-game and search panel, shows the inventory and symbol particles,
 * and sets Quest1 to 20. Clicks arrive through OnNext via the input registration. At stage 20 in
 * Common mode, clicking the symbol sets 30, adds it to the inventory and then loads
 * Scene7_Backyard.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[AddComponentMenu("H2/SC/Scene 7 Arbor controller")]
public class Scene7_Arbor_Controller : scn_controller, IObserver<Vector2>
{
	public FlipMiniGameManager flipManager;
	public ParticleEmitter symbolShowParticles;
	public H2InventoryObject symbol;
	
	public void Start()
    {
        Globals.RegisterInput(this);

		// The stage action is registered in Start, before the mini-game can be won and set stage
		// 10.
		H2Quest.FindQuest("Quest1").AddQuestStageActionPair(10, () =>
		    {
		    flipManager.gameObject.SetActiveRecursively(false);
		    // With no search panel instance nothing inside runs, including the move to stage 20,
		    // so the symbol click in OnNext never matches.
		    if (H2SearchPanel.Instance)
		    {
		        H2SearchPanel.Instance.Hide(() =>
		            {
		            if (H2Inventory.Instance)
		            {
		                StartCoroutine(H2Inventory.Instance.ShowInventory());
		            }

		            if (symbolShowParticles)
		            {
		                symbolShowParticles.gameObject.SetActiveRecursively(true);
		            }

		            H2Quest.Set("Quest1", 20);
		            });
		    }
		    });
		
        var h2CommonTextSearchManager = GetComponent<H2CommonTextSearchManager>();

       	h2CommonTextSearchManager.actionWhenItemsCollected = delegate
        {
			// Unity's object truth test makes an unassigned flipManager take the Credits path.
			if (flipManager)
            {
				Globals.Instance.SetH2GameMode(GameMode.MiniGame);
			    StartCoroutine(ShowFlipGame());
            }
			else
            {
				ControllerInstance.GoToLevel("Credits");
            }

        };
        Globals.Instance.SetH2GameMode(GameMode.Search);

    }

	private IEnumerator ShowFlipGame()
	{
		yield return new WaitForSeconds(1.5f);
		flipManager.gameObject.SetActiveRecursively(true);
		
		// The win callback is assigned only after the 1.5 second wait and the activation.
		flipManager.actionWhenWin = delegate
		{
			Globals.Instance.SetH2GameMode(GameMode.Common);
			H2Quest.Set("Quest1",10);
		};
	}

	public void OnNext(Vector2 info)
	{
		// All three conditions must hold: stage 20 set by the stage-10 action, Common mode, and a
		// hit on the symbol's name.
		if (H2Quest.Get("Quest1") == 20
		    && Globals.Instance.GetH2GameMode() == GameMode.Common
		    && Globals.GetObjectNameFromScreenPoint(Camera.main, info) == symbol.name)
		{
			H2Quest.Set("Quest1",30);
			// The add callback is set before AddSelfToInventory, so the level change runs when the
			// add completes.
			symbol.objectActive = true;
			symbol.actionWhenAdded = () =>
			{
				ControllerInstance.GoToLevel("Scene7_Backyard");
			};
			symbol.AddSelfToInventory();
		}
	}

	public void OnCompleted()
	{
	}

	public void OnError()
	{
	}
}

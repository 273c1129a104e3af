/*
 * Runs the fence scene through Quest1 stages tied to registered actions. Collecting the search
 * items sets Common mode and plays the panel's "Bring In Back" transition, whose callback sets
 * stage 10. Stage 10 emits the symbol particles, shows the inventory, waits until it is visible
 * and sets 20. Clicking the symbol at stage 20 in Common mode sets 30 and adds an inventory
 * object, whose addition opens the picture mini-game. Winning it sets 40, and the stage-40 action
 * loads Scene7_Backyard.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Scene7_Fence_Controller : scn_controller, IObserver<Vector2>
{
	public ParticleEmitter symbolParticles;
	public H2InventoryObject symbolObject;
	public string nextLevel;
	public PictureMiniGameManager miniGame;

	public void Start()
	{
        Globals.RegisterInput(this);

        // Both stage actions are registered before Search mode is set, so they exist before any
        // stage change.
        H2Quest.FindQuest("Quest1").AddQuestStageActionPair(10, () =>
            {
            StartCoroutine(ShowInventory());
            });

        H2Quest.FindQuest("Quest1").AddQuestStageActionPair(40, () =>
            {
            ControllerInstance.GoToLevel("Scene7_Backyard");
            });

		H2CommonTextSearchManager h2CommonTextSearchManager = GetComponent<H2CommonTextSearchManager>();
		h2CommonTextSearchManager.actionWhenItemsCollected = delegate
		{
            Globals.Instance.SetH2GameMode(GameMode.Common);
            // The temporary delegate is attached before the transition starts, so stage 10 is set
            // from the transition callback rather than at once.
            H2SearchPanel.Instance.GetComponent<UIPanel>().SetTempTransitionDelegate(delegate(UIPanelBase p1, EZTransition t1)
                {
                H2Quest.Set("Quest1", 10);
                });
            H2SearchPanel.Instance.GetComponent<UIPanel>().StartTransition("Bring In Back");
		};
		Globals.Instance.SetH2GameMode(GameMode.Search);
	}

	private IEnumerator ShowInventory()
	{
        if (symbolParticles)
            {
            symbolParticles.Emit();
            }
        StartCoroutine(H2Inventory.Instance.ShowInventory());
		// Polls every 0.1 seconds until the inventory reports visible; if it never does, the
		// coroutine keeps waiting and stage 20 is not set.
		while(!H2Inventory.Instance.inventoryVisible)
		{
			yield return new WaitForSeconds(.1f);
		}
		// GetComponentInChildren also checks symbolObject itself; Emit gives a burst and emit =
		// true turns on continuous emission.
		symbolObject.GetComponentInChildren<ParticleEmitter>().Emit();
		symbolObject.GetComponentInChildren<ParticleEmitter>().emit = true;
        H2Quest.Set("Quest1", 20);
	}

    public void OnNext(Vector2 info)
    {
        if (H2Quest.Get("Quest1") == 20 && Globals.GetObjectNameFromScreenPoint(Camera.main, info) == symbolObject.name && Globals.Instance.GetH2GameMode() == GameMode.Common)
        {
            H2Quest.Set("Quest1", 30);
            // The object handled is whichever H2InventoryObject FindObjectOfType returns; if none
            // exists, the stage stays at 30 and nothing else happens.
            H2InventoryObject obj = FindObjectOfType(typeof(H2InventoryObject)) as H2InventoryObject;
            if (obj)
            {
                obj.objectActive = true;
                obj.actionWhenAdded = () =>
                {
                    Globals.Instance.SetH2GameMode(GameMode.MiniGame);
                    miniGame.gameObject.SetActiveRecursively(true);
                    miniGame.Init();
                    miniGame.actionWhenWin = () =>
                    {
                        // Stage 40 fires the action registered in Start, which loads
                        // Scene7_Backyard.
                        H2Quest.Set("Quest1", 40);
                    };
                };
                obj.AddSelfToInventory();
            }
        }
	}

	private IEnumerator HideInventoryAndLoadLevel()
	{
		// Waits 1 second, then hides the inventory and loads nextLevel from the hide callback;
		// nothing happens if no inventory instance exists.
		yield return new WaitForSeconds(1f);
		if (H2Inventory.Instance)
        {
			StartCoroutine(H2Inventory.Instance.HideInventory(delegate
            {
                ControllerInstance.GoToLevel(nextLevel);
            }));
        }
	}

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}

/*
 * Sets up the search phase of the loaded scene, choosing what happens after the search items are
 * collected based on the loaded level's name. Each branch sets the game mode to Search once the
 * callback is in place. In the Scene17_Table case, finishing the search opens a Hanoi mini-game.
 * Winning it sets Common mode and starts a short coroutine that leads to Scene8_Stairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene15_Table_Controller : scn_controller
{
	public HanoiGameManager sc17_table_mg_manager;	

	public void Start()
	{
		// Any level name other than the two listed falls to default, where finishing the search
		// loads Credits.
		switch (Application.loadedLevelName)
		{
			case "Scene1_Window":
				GetComponent<H2CommonTextSearchManager>().actionWhenItemsCollected = delegate
				{
					Globals.Instance.SetH2GameMode(GameMode.Common);
					ControllerInstance.GoToLevel("Scene2");
				};
				Globals.Instance.SetH2GameMode(GameMode.Search);
				break;
			case "Scene17_Table":
				InitScene15Table();
				break;
			default:
				GetComponent<H2CommonTextSearchManager>().actionWhenItemsCollected = delegate
				{
					Application.LoadLevel("Credits");
				};
				Globals.Instance.SetH2GameMode(GameMode.Search);
				break;
		}
	}

	private void InitScene15Table()
	{
		var h2CommonTextSearchManager = GetComponent<H2CommonTextSearchManager>();
		h2CommonTextSearchManager.actionWhenItemsCollected = delegate
		{
			{
				Globals.Instance.SetH2GameMode(GameMode.MiniGame);
				// The mini-game object is activated before its win callback is set and Init is
				// called.
				sc17_table_mg_manager.gameObject.SetActiveRecursively(true);
				
				sc17_table_mg_manager.actionWhenWin = delegate
				{
					{
						Globals.Instance.SetH2GameMode(GameMode.Common);
						StartCoroutine(Scene17TableMiniGameCompletedCor());
					}
				};
				
				sc17_table_mg_manager.Init();
			}
		};
		Globals.Instance.SetH2GameMode(GameMode.Search);
	}

	private IEnumerator Scene17TableMiniGameCompletedCor()
	{
		// A 0.01 second wait delays the tag write and level change until at least the next frame
		// after the win.
		yield return new WaitForSeconds(0.01f);
		// Sets the shared inventory tag to 2 just before leaving the level.
		H2Inventory.Instance.tag = 2;
		scn_controller.GoToLvl("Scene8_Stairs");
	}
}

/*
 * Runs the benches scene. Finishing the text search switches to MiniGame mode and, 1.5 seconds
 * later, shows a flip mini-game. Winning it sets Common mode and loads Credits. With no flip
 * manager assigned, the search goes straight to Credits.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene 7 Benches controller")]
public class Scene7_Benches_Controller : scn_controller
{
	public FlipMiniGameManager flipManager;

	public void Start()
    {
        var h2CommonTextSearchManager = GetComponent<H2CommonTextSearchManager>();

       	h2CommonTextSearchManager.actionWhenItemsCollected = delegate
        {
			// Unity's object truth test sends an unassigned flipManager to Credits without a
			// mini-game.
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
		// The 1.5 second wait runs before the mini-game appears and before its win callback is
		// set.
		yield return new WaitForSeconds(1.5f);
		flipManager.gameObject.SetActiveRecursively(true);
		
		flipManager.actionWhenWin = delegate
		{
			Globals.Instance.SetH2GameMode(GameMode.Common);			
			scn_controller.ControllerInstance.GoToLevel("Credits");	
		};
	}
}

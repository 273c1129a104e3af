/*
 * Starts the slide sign minigame in MiniGame mode after a 0.1 s delay. On a win it returns to
 * Common mode and loads Scene62, hiding the inventory first if it is visible.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/S61CL")]
public class S61CL : scn_controller {
	public SlideSignManager mg_manager;

	// MonoBehaviour methods
	public void Start() {
		Globals.setgm(GameMode.MiniGame);
		StartCoroutine("game");
	}
	
	// Handlers
	private IEnumerator game() {
		yield return new WaitForSeconds(0.1f);
		mg_manager.gameObject.SetActiveRecursively(true);		
		mg_manager.actionWhenWin = win;
		mg_manager.Init();
	}

	private void win() {
		Globals.setgm(GameMode.Common);
		if (H2Inventory.Instance.inventoryVisible) {
            H2Inventory.Instance.Hide(1, ()=>{
				GoToLvl("Scene62");
			});
        } else {
			GoToLvl("Scene62");
		}
	}
}

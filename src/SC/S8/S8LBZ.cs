/*
 * Chains a search, a minigame and an item pickup. Collecting the searched items starts the
 * PipeManager minigame. Winning it hides the minigame and the search panel, then shows the
 * inventory and activates the first H2InventoryObject found. Once that object reports it was
 * added, next_lvl loads 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("H2/SC/S8LBZ")]
public class S8LBZ : scn_controller {

	public PipeManager mg_manager;
	public string next_lvl="Scene8_Lefwing";

	
	public void Start() {
		H2CommonTextSearchManager stm=GetComponent<H2CommonTextSearchManager>();
		stm.actionWhenItemsCollected=collected;
		Globals.setgm(GameMode.Search);
	}
	
	
	void collected() {
		Globals.setgm(GameMode.MiniGame);
		mg_manager.gameObject.SetActiveRecursively(true);
		mg_manager.actionWhenWin=mgwin;
		mg_manager.Initialize();
	}
	
	
	void mgwin() {
		Globals.setgm(GameMode.Common);
		StartCoroutine("mgwin_cor");
	}
	
	IEnumerator mgwin_cor() {
		yield return new WaitForSeconds(0.01f);
		mg_manager.gameObject.SetActiveRecursively(false);
		H2SearchPanel.Instance.Hide(sphided);
	}
	
	
	
	void sphided() {
		H2Inventory.Instance.ShowInv(0.5f, inv_visible);
	}
	
	
	void inv_visible() {
		H2InventoryObject io=Globals.FindObjectOfType<H2InventoryObject>();
		// If no H2InventoryObject is found, added is never wired and the scene does not advance.
		if (io) {
			io.actionWhenAdded=added;          
			io.Activate();
		}
	}
	
	
	void added() {
		StartCoroutine("added_cor");
	}
	
	
	IEnumerator added_cor() {
		yield return new WaitForSeconds(1.5f);
		GoToLvl(next_lvl);
	}
}

/*
 * Chains a text search into a door minigame. Collecting all items starts the minigame in MiniGame
 * mode. A win returns to Common mode, hides the minigame after 1.5 s and waits another 0.5 s. It
 * then hides the search panel, shows the inventory and activates the inventory object; once that
 * object is added, it hides the inventory and loads Scene61_Crypt.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/S61CGZ1")]
public class S61CGZ1 : scn_controller {
	public DoorMiniGameManager mg_manager;
	// MonoBehaviour methods
	public void Start() {
		
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;
		H2CommonTextSearchManager mgr = GetComponent<H2CommonTextSearchManager>();
		
		// Search mode and the collected callback are set up only when the search manager component
		// exists.
		if(mgr) {
			// fetch win action
        	mgr.actionWhenItemsCollected = collected;
			Globals.setgm(GameMode.Search);
		}
	}
	
	// Handlers
	private void Click(Vector2 pos)
	{
	}
	
	private void collected() {
	
		Globals.setgm(GameMode.MiniGame);
		mg_manager.gameObject.SetActiveRecursively(true);
		mg_manager.actionWhenWin = mg_win;
		mg_manager.Init();
	}

	private void mg_win() {
		Globals.setgm(GameMode.Common);
		StartCoroutine(mg_win_cor());
	}
	
	private IEnumerator mg_win_cor() {
		yield return new WaitForSeconds(1.5f);
		mg_manager.gameObject.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.5f);
		H2SearchPanel.Instance.Hide(()=>{
			H2Inventory.Instance.ShowInv(0.5f, inv_visible);
		});
	}
	
	private void inv_visible() {
		H2InventoryObject inv_obj = Globals.FindObjectOfType<H2InventoryObject>();
		inv_obj.actionWhenAdded = inv_obj_added;
        inv_obj.Activate();
	}
	
	private void inv_obj_added() {
		H2Inventory.Instance.Hide(2, inv_hided);
	}
	
	private void inv_hided() {
		GoToLvl("Scene61_Crypt");
	}
}

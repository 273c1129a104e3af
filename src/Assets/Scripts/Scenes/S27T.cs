/*
 * Runs a search scene. On start it hides the inventory and enters Search mode. Once every item is
 * collected, it returns to Common mode, hides the search panel, shows the inventory and activates
 * the inventory object. After that object is added, it sets the inventory tag to -1, which keeps
 * the table hidden in S27, and returns to Scene27 two seconds later.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/S27T")]
public class S27T : scn_controller {
	// MonoBehaviour methods
	public void Start() {
		if (H2Inventory.Instance.inventoryVisible) {
            H2Inventory.Instance.Hide();
        }
		
		H2CommonTextSearchManager mgr = GetComponent<H2CommonTextSearchManager>();
		
		// fetch win action
        mgr.actionWhenItemsCollected = collected;
		Globals.setgm(GameMode.Search);
	}
	
	// Handlers
	private void collected() {
		Globals.setgm(GameMode.Common);
		
		// hide search panel and show inventory
		H2SearchPanel.Instance.Hide(sp_hided);
	}
	
	private void sp_hided() {
		// show inventory
        H2Inventory.Instance.ShowInv(0.5f, inv_visible);
	}
	
	private void inv_visible() {
		H2InventoryObject inv_obj = Globals.FindObjectOfType<H2InventoryObject>();
		inv_obj.actionWhenAdded = added;
        inv_obj.Activate();
	}
	
	private void added() {
		// go to table
		H2Inventory.Instance.tag = -1;
		StartCoroutine("added_cor");
	}
	
	private IEnumerator added_cor() {
		yield return new WaitForSeconds(2);
		GoToLvl("Scene27");
	}
}

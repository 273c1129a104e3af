/*
 * Runs a search scene that starts with the inventory hidden and the game in Search mode. When all
 * items are found, it returns to Common mode and waits 0.5 s. It then hides the search panel,
 * shows the inventory and activates the inventory object. Two seconds after that object is added,
 * it loads Scene61_ElectricalPanel. Clicks are received but ignored.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene61_Electrical_Panel_Under")]
public class S61EPU : scn_controller {
	// MonoBehaviour methods
	public void Start() {
		if (H2Inventory.Instance.inventoryVisible) {
            H2Inventory.Instance.Hide();
        }
		
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = click;
		H2CommonTextSearchManager mgr = GetComponent<H2CommonTextSearchManager>();
		
		// fetch win action
        mgr.actionWhenItemsCollected = collected;
		
		Globals.setgm(GameMode.Search);
	}
	
	// Handlers
	private void click(Vector2 pos) {
		
	}
	
	private void collected() {
		Globals.setgm(GameMode.Common);
		
		StartCoroutine("collected_cor");
	}
	
	private IEnumerator collected_cor() {
		yield return new WaitForSeconds(0.5f);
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
		StartCoroutine("added_cor");
	}
	
	private IEnumerator added_cor() {
		yield return new WaitForSeconds(2);
		GoToLvl("Scene61_ElectricalPanel");
	}
}

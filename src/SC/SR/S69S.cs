/*
 * Search scene. It removes item n4 from the inventory if held, hides the inventory and enters
 * Search mode. Collecting all items returns to Common mode and loads Scene70 two seconds later.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("H2/SC/S69S")]
public class S69S : scn_controller {

	private void Start() {
        if (H2Inventory.Instance.ContainsId("n4")){
            H2Inventory.Instance.RemoveInventoryElement("n4");
        }
		if (H2Inventory.Instance.inventoryVisible) {
			H2Inventory.Instance.Hide(null);
		}
		H2CommonTextSearchManager stm=GetComponent<H2CommonTextSearchManager>();
		stm.actionWhenItemsCollected=collected;
		Globals.setgm(GameMode.Search);
	}
	
	
	void collected() {
		Globals.setgm(GameMode.Common);
		StartCoroutine("collected_cor");
	}
	
	
	IEnumerator collected_cor() {
		yield return new WaitForSeconds(2.0f);
		GoToLvl("Scene70");	
	}
}

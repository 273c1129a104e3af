/*
 * On start, hides the inventory if it exists and is visible.
 */
using UnityEngine;

public class S68 : scn_controller {
	
	public void Start() {
		if (H2Inventory.Instance && H2Inventory.Instance.inventoryVisible) {
			H2Inventory.Instance.Hide(null);
		}
	}
}

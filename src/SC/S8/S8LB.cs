/*
 * Search scene. It hides the inventory and enters Search mode. When every item is found, it
 * returns to Common mode and loads next_lvl 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/S8LB")]
public class S8LB : scn_controller {

	public string next_lvl="Scene8_Leftwing_Bathroom_Zoom";


	public void Start() {
		if (H2Inventory.Instance.inventoryVisible) {
			H2Inventory.Instance.Hide(null);
		}
		
		H2MouseReceiver mm=gameObject.AddComponent<H2MouseReceiver>();
		mm.actionWhenClick=clicked;
		
		H2CommonTextSearchManager stm=GetComponent<H2CommonTextSearchManager>();
		// Search mode and the collected callback are set only when a search manager is attached.
		// Without one, nothing in this class leads to next_lvl.
		if (stm) {
			stm.actionWhenItemsCollected=items_collected;
			Globals.setgm(GameMode.Search);
		}
	}
	
	
	void clicked(Vector2 pos) {
	}
	
	
	void items_collected() {
		Globals.setgm(GameMode.Common);
		StartCoroutine("items_collected_cor");
	}
	
	
	IEnumerator items_collected_cor() {
		yield return new WaitForSeconds(1.5f);
		GoToLvl(next_lvl);
	}
}

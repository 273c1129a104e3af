/*
 * Search scene that hides the inventory. After all items are collected it returns to Common mode
 * and loads next_lvl 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("H2/SC/S8LS")]
public class S8LS : scn_controller {


	public string next_lvl="Scene8_Leftwing_Lab";


	public void Start() {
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
		yield return new WaitForSeconds(1.5f);
		GoToLvl(next_lvl);
	}
}

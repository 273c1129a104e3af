/*
 * Runs the park hut close-up. The text search hides the search panel and shows the inventory. An
 * inventory object is then activated, and two seconds after it is added the player moves into the
 * hut. Clicks on the scene itself do nothing.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene 61 Park Hut Controller")]
public class Scene61_Park_Hut_Controller : scn_controller
{

	public void Start()
	{
		// The inventory is hidden only if visible, over 0.01 seconds, before the search mode
		// begins.
		if (H2Inventory.Instance.inventoryVisible) { H2Inventory.Instance.Hide(0.01f, null); }

		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;
		var textSearch = GetComponent<H2CommonTextSearchManager>();
		textSearch.actionWhenItemsCollected = whenCollected;
		Globals.setgm(GameMode.Search);		
	}

	private void Click(Vector2 pos)
	{}

	public void whenCollected()
	{
		Globals.setgm(GameMode.Common);
		H2SearchPanel.Instance.Hide(() =>
		                            {
			H2Inventory.Instance.ShowInv(0.2f, inv_visible);
		});
	}
	
	private void inv_visible()
	{
		var o = Globals.FindObjectOfType<H2InventoryObject>();
		o.actionWhenAdded = whenAdded;
		o.Activate();
	}

	private void whenAdded()
	{
		StartCoroutine(whenAddedCor());	
	}

	private IEnumerator whenAddedCor()
	{
		// Waits two seconds after the item is added before loading the hut interior.
		yield return new WaitForSeconds(2f);
		GoToLvl("Scene61_Park_InHut");
	}	
}

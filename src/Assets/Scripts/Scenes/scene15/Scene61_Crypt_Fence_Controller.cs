/*
 * Runs the crypt fence close-up as a chain of completion callbacks. The text search starts a ball
 * mini-game, and winning it hides the search panel. The inventory is then shown and an inventory
 * object is activated. Once that object is added, pointer2zoom1 is enabled. Along the way the game
 * mode moves from Search to MiniGame to Common.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene 61 Crypt Fence Controller")]
public class Scene61_Crypt_Fence_Controller : scn_controller
{
	public BallMiniGameManager mg_manager;
	public GameObject pointer2zoom1;
	
	private void Start()
	{
		// The inventory is hidden only if currently visible, so the search starts with it out of
		// view.
		if (H2Inventory.Instance.inventoryVisible)
		{
			H2Inventory.Instance.Hide();
		}

		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;

		var textSearch = GetComponent<H2CommonTextSearchManager>();
		textSearch.actionWhenItemsCollected = items_collected;

		Globals.setgm(GameMode.Search);
	}

	private void Update()
	{
	}

	public void Click(Vector2 pos)
	{
	}

	private void items_collected()
	{
		Globals.setgm(GameMode.MiniGame);

		mg_manager.gameObject.SetActiveRecursively(true);
		mg_manager.actionWhenWin = mg_completed;

		mg_manager.Init();
	}

	private void mg_completed()
	{
		Globals.setgm(GameMode.Common);

		StartCoroutine(mg_completed_cor());
	}

	private IEnumerator mg_completed_cor()
	{
		// Waits 1.5 seconds so the win is on screen before the mini-game is deactivated.
		yield return new WaitForSeconds(1.5f);
		mg_manager.gameObject.SetActiveRecursively(false);

		H2SearchPanel.Instance.Hide(sp_hided);
		
	}

	private void sp_hided()
	{
		H2Inventory.Show(0.5f, inv_visible);
	}

	private void inv_visible()
	{
		var o = Globals.FindObjectOfType<H2InventoryObject>();
		o.actionWhenAdded = inv_obj_added;
		o.Activate();
	}

	private void inv_obj_added()
	{
		// Enabling this pointer is the only visible result of the chain; no level change happens
		// here.
		pointer2zoom1.gameObject.SetActiveRecursively(true);
	}

}

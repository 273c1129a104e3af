/*
 * Runs the hut interior in two parts. First comes a search, then a picture mini-game, then an
 * inventory object. After the inventory hides, the cabinet collider is enabled and Quest1 is set
 * to 10. After that, a click on the cabinet in Common mode at stage 10 sets 20 and opens the
 * cabinet close-up.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene61 Park InHut")]
public class Scene61_Park_InHut_Controller : scn_controller
{
	public PictureMiniGameManager mg_manager;
	public Collider cabinetCollider;
	
	public void Start()
	{
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;
		if (H2Inventory.Instance.inventoryVisible) { H2Inventory.Instance.Hide(); }
		var textSearch = GetComponent<H2CommonTextSearchManager>();
		textSearch.actionWhenItemsCollected = whenItemsCollected;
		Globals.setgm(GameMode.Search);		
	}

	public void Click(Vector2 pos)
	{
		// The Common-mode check keeps the cabinet closed during the search and mini-game, since
		// those run in Search and MiniGame modes.
		if (Globals.gm() == GameMode.Common
		    && H2Quest.Get("Quest1") == 10
		    && Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == cabinetCollider.name)
		{
			H2Quest.Set("Quest1", 20);
			GoToLvl("Scene61_Park_InHut_Cabinet");
			return;
		}
	}

	private void whenItemsCollected()
	{
		Globals.setgm(GameMode.MiniGame);
		
		mg_manager.gameObject.SetActiveRecursively(true);
		mg_manager.actionWhenWin = whenWinMiniGame;
		
		mg_manager.Init();
	}

	private void whenWinMiniGame()
	{
		Globals.setgm(GameMode.Common);
		
		StartCoroutine(whenWinMiniGameCor());
	}
	
	private IEnumerator whenWinMiniGameCor()
	{
		yield return new WaitForSeconds(2f);
		mg_manager.gameObject.SetActiveRecursively(false);

		H2SearchPanel.Instance.Hide(() =>
		                            {
			H2Inventory.Instance.ShowInv(0.5f, inv_visible);
		});
	}
	
	private void inv_visible()
	{
		var o = Globals.FindObjectOfType<H2InventoryObject>();
		o.Activate();
		o.actionWhenAdded = whenAdded;
	}
	
	private void whenAdded()
	{
		H2Inventory.Instance.Hide(2f, inv_hided);        
	}

	private void inv_hided()
	{
		StartCoroutine(inv_hided_cor());
	}

	private IEnumerator inv_hided_cor()
	{
		yield return new WaitForSeconds(0.2f);
		// The cabinet collider is enabled and Quest1 set to 10 together, which is the state the
		// click check needs.
		cabinetCollider.gameObject.SetActiveRecursively(true);
		H2Quest.Set("Quest1", 10);
	}

}

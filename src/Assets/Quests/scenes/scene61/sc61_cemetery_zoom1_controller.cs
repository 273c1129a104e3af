/*
 * Runs a cemetery close-up: it hides the inventory and enters search mode, and collecting every
 * item switches to a chess mini-game. After a win it waits 1.5 seconds, closes the board, returns
 * to common mode, then hides the search panel, shows the inventory, and activates the scene's
 * inventory object, each step starting in the previous step's completion callback. Once that
 * object is added, Scene61_Cemetery loads. Click and Update do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("H2/SC/Scene 61 Cemetery Zoom1")]
public class sc61_cemetery_zoom1_controller : scn_controller
{	
	public SimpleChessManager mg_manager;

	void Start () 
	{
		
		// Скрываем инвентарь
		if (H2Inventory.Instance.inventoryVisible)
			H2Inventory.Instance.Hide();	
		
		
		// Вешаем MouseReceiver
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;
	
		// Запускаем показ поиска вещей
		var cts = GetComponent<H2CommonTextSearchManager>();
		cts.actionWhenItemsCollected = items_collected;
		
		// Режим послать в поиск
		Globals.setgm(GameMode.Search);		
	}
	
	void Update () 
	{		
	}
	
	public void Click(Vector2 pos)
	{		
	}
	
	void items_collected()
	{
		// Включить мини-игру
		Globals.setgm(GameMode.MiniGame);
		// The manager is activated before its win callback is set and Init is called.
		mg_manager.gameObject.SetActiveRecursively(true);

		
		mg_manager.actionWhenWin = mg_completed;
		mg_manager.Init();
	}
	
	void mg_completed()
	{
		StartCoroutine (mg_completed_cor());
	}

	IEnumerator mg_completed_cor()
	{
		yield return new WaitForSeconds (1.5f);
		
		mg_manager.gameObject.SetActiveRecursively(false);
		
		Globals.setgm(GameMode.Common);

		H2SearchPanel.Instance.Hide(sp_hided);
	}
	
	void sp_hided()
	{
		H2Inventory.Show(0.5f, inv_visible);
	}
	
	void inv_visible()
	{		
		// The first H2InventoryObject found in the scene is the one activated.
		var iObj = Globals.FindObjectOfType<H2InventoryObject>();
		iObj.actionWhenAdded = inv_obj_added;
		iObj.Activate();
	}
	
	void inv_obj_added()
	{
		GoToLvl ("Scene61_Cemetery");
	}
}

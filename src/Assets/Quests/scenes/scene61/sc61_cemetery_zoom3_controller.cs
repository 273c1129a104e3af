/*
 * Runs another cemetery close-up with the same sequence as zoom 1: search, then a web mini-game,
 * then the search panel hides, the inventory shows, the inventory object is activated, and
 * Scene61_Cemetery loads. Unlike zoom 1, common mode is restored as soon as the game is won,
 * before the 1.5-second pause, and the manager is started with Initialize.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene 61 Cemetery Zoom 3 controller")]
public class sc61_cemetery_zoom3_controller : scn_controller
{	

	public WebManager mg_manager;
	
	// Use this for initialization
	void Start () {
		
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
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Click(Vector2 pos)
	{
	}
	
	void items_collected()
	{
		// Включить мини-игру
		Globals.setgm(GameMode.MiniGame);

		mg_manager.gameObject.SetActiveRecursively(true);

		
		mg_manager.actionWhenWin = mg_completed;
		mg_manager.Initialize();
	}
	
	void mg_completed()
	{

		Globals.setgm(GameMode.Common);
		
		StartCoroutine (mg_completed_cor());
	}
	
	
	IEnumerator mg_completed_cor()
	{
		yield return new WaitForSeconds (1.5f);
		
		mg_manager.gameObject.SetActiveRecursively(false);
		
		H2SearchPanel.Instance.Hide(sp_hided);
		

	}
	
	void sp_hided()
	{
		H2Inventory.Show(0.5f, inv_visible);
	}
	
	void inv_visible()
	{		
		var iObj = Globals.FindObjectOfType<H2InventoryObject>();
		iObj.actionWhenAdded = inv_obj_added;
		iObj.Activate();
	}
	
	void inv_obj_added()
	{
		GoToLvl ("Scene61_Cemetery");
	}
}

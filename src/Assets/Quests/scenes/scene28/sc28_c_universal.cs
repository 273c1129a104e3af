/*
 * Runs two scenes from one controller, choosing its setup by the loaded level name. In Scene28,
 * when the player comes from Scene27, clicking the door starts a lock-pick mini-game, and winning
 * it loads Scene28_Closet after two seconds. In Scene28_Closet, finding every listed item starts
 * the closet mini-game, and winning it loads next_lvl. Back in Scene28 after the closet, clicking
 * the door collider hides the inventory and then loads Scene29. Each door action runs only while
 * Quest1 reads 0 and sets it to 10 before acting.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/Scene 28 controller universal")]
public class sc28_c_universal : scn_controller
{
	public string next_lvl;
	public H2DraggableActionReceiver sc28DoorReceiver;
	public GameObject sc28LockPickParent;
	public Scene28_Closet_Manager sc28_closet_mg_manager;
	public Collider door1Collider;
	
	// Use this for initialization
	void Start ()
	{
		var mouseReceiver = gameObject.AddComponent<H2MouseReceiver>();
		// Clicks reach OnNext in every scene, but OnNext acts only in Scene28.
		mouseReceiver.actionWhenClick = OnNext;
		
		// Any other level name leaves only the click receiver attached.
		switch (Application.loadedLevelName)
		{
		case "Scene28": Init_sc28(); break;
		case "Scene28_Closet": Init_sc28_closet(); break;
		}
	}
	
	public void OnNext(Vector2 info)
	{
		if (Application.loadedLevelName == "Scene28")
		sc28_click(info);
	}


	
	void Init_sc28()
	{
		// The previous level chooses the flow, and any other value configures nothing.
		switch (H2Inventory.Instance.lastLevel)
		{
		case "Scene27":
			// Хинты отключаем
			H2Inventory.Instance.hintsAllowed = false;
			
			// Обработчик тыка по двери
			sc28DoorReceiver.actionWhenClicked = () => {
				if (H2Quest.Get("Quest1") == 0)
				{
					H2Quest.Set("Quest1", 10);
					// The selected inventory item is used up by the door.
					H2Inventory.Instance.RemoveSelected();
					Globals.Instance.SetH2GameMode(GameMode.MiniGame, null);
					sc28LockPickParent.gameObject.SetActiveRecursively(true);
					var lockPicker = sc28LockPickParent.GetComponentInChildren<LockPicker>();
					// The coroutine is started by its string name, so the name must match the
					// method exactly.
					lockPicker.actionWhenWin = () => {
						Globals.setgm(GameMode.Common);
						StartCoroutine("Sc28_MG_Completed_Cor");
					};
					lockPicker.Init();
				}
				
			};
			
			// Если нет инвентаря – выводим его
			if (H2Inventory.Instance && !H2Inventory.Instance.inventoryVisible)
				H2Inventory.Show(0.2f);
			break;
		// Coming back from the closet only restores the inventory and hints; the door click itself
		// is handled in sc28_click.
		case "Scene28_Closet":
			// Если нет инвентаря – выводим его
			if (!H2Inventory.Instance.inventoryVisible)
				H2Inventory.Show(0.1f);
			
			// Включаем хинты
			H2Inventory.Instance.hintsAllowed = true;
			
			break;
		}
	}
	
	IEnumerator Sc28_MG_Completed_Cor()
	{
		yield return new WaitForSeconds(2);
		
		GoToLvl("Scene28_Closet");
	}
	
	void sc28_click (Vector2 pos)
	{
		// Door clicks count only after returning from the closet and before Quest1 moves off 0.
		if (H2Inventory.Instance.lastLevel == "Scene28_Closet" && H2Quest.Get("Quest1") == 0)
		{
			// Clicks during a mini-game or search are ignored.
			if (Globals.gm() == GameMode.Common)
			{
				string name = Globals.GetObjectNameFromScreenPoint (Camera.main, pos);
			
				if (name == door1Collider.name)
				{
					H2Quest.Set("Quest1", 10);
					// The level change waits until the inventory has finished hiding.
					H2Inventory.Instance.Hide(() => GoToLvl("Scene29"));
				}
			}
		}
	}
	
	void Init_sc28_closet()
	{
		// Скрываем инвентарь вообще навсегда
		if (H2Inventory.Instance.inventoryVisible)
			H2Inventory.Instance.Hide();	
				
		// Обрабатывем ситуацию совершения игроком поиска всех вещей в комоде
		var cts = GetComponent<H2CommonTextSearchManager>();
		cts.actionWhenItemsCollected = () => {
			Globals.setgm(GameMode.MiniGame);
			sc28_closet_mg_manager.gameObject.SetActiveRecursively(true);
			sc28_closet_mg_manager.actionWhenWin = () => {
				Globals.setgm(GameMode.Common);
				StartCoroutine("sc28_closet_mg_completed_cor");
			};
			sc28_closet_mg_manager.Init();
		};
		
		// Search mode is entered only after the collection handler is hooked up.
		Globals.setgm(GameMode.Search);
	}
	
	IEnumerator sc28_closet_mg_completed_cor()
	{
		yield return new WaitForSeconds(0.01f);

		sc28_closet_mg_manager.gameObject.SetActiveRecursively(false);
		
		H2Inventory.Instance.tag = 2;
				
		
		GoToLvl(next_lvl);
	}
}

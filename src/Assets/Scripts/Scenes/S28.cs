using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/S28")]
public class S28 : scn_controller {
	public GameObject mg_manager;
	public Collider door1_c;
	public Collider door3_c;
	
	// MonoBehaviour methods
	public void Start() {
		
		// init mouse handlers
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = click;
		
		// if inventory is not visible, show it
		if(!H2Inventory.Instance.inventoryVisible) {
			H2Inventory.Instance.ShowInv();
		}
		
		// fetching draggable
		H2DraggableActionReceiver receiver = Globals.FindObjectOfType<H2DraggableActionReceiver>();
		
		// fetch draggable action for the second door
		if(receiver) {
			receiver.paramAction = door2_click;
		}
		
		// LOADING GAME
		// hide first door collider unless the lock was opened
		if(H2Inventory.Instance.tag != 2) {
			door1_c.gameObject.SetActiveRecursively(false);
		}
		
		// hide draggable if the lock was opened
		if(H2Inventory.Instance.tag == 2 && receiver) {
			receiver.gameObject.SetActiveRecursively(false);
		}
		
		// hide interactive object
		if(H2Inventory.Instance.tag == -1) {
			GameObject obj = GameObject.Find("ps_interactive_1");
			if(obj) {
				obj.SetActiveRecursively(false);
			}
		}
	}
	
	// Handlers
	private void click(Vector2 pos) {
		if(Globals.gm() == GameMode.Common) {
			if(H2Quest.Get("Quest1") == 0) {
        		if (Globals.ObjName(pos) == door1_c.name && H2Inventory.Instance.tag == 2) {
					H2Quest.Set("Quest1", 10);
					GoToLvl("Scene29");
				}
			}
		}
		
		if(Globals.gm() == GameMode.Common) {
			if(H2Quest.Get("Quest1") == 0) {
        		if (Globals.ObjName(pos) == door3_c.name) {
					H2Quest.Set("Quest1", 10);
					GoToLvl("Scene27");
					return;
				}
			}
		}
	}
	
	private void door2_click(H2DraggableActionReceiver h2r) {
		if(H2Inventory.Instance.tag == -1) {
			H2Inventory.Instance.DeselectAll();
			H2Inventory.Instance.RemoveInventoryElement(h2r.inventoryResourceId);
			
			// init minigame
			Globals.setgm(GameMode.MiniGame);
			mg_manager.SetActiveRecursively(true);			
			mg_manager.GetComponentInChildren<LockPicker>().Init();
			mg_manager.GetComponentInChildren<LockPicker>().actionWhenWin = win;
		}
	}
	
	// action after win
	private void win() {
		Globals.setgm(GameMode.Common);
		H2Inventory.Instance.tag = 1;
		StartCoroutine("win_cor");
	}
	
	private IEnumerator win_cor() {
		mg_manager.gameObject.SetActiveRecursively(false);
		yield return new WaitForSeconds(1f);
		GoToLvl("Scene28_Closet");
	}
}

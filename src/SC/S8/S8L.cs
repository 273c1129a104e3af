/*
 * Left-wing hub. On start it hides the click target of each room whose key (skey1 to skey4) is
 * already in the inventory. A click on a target that is still shown loads that room's scene.
 */
using UnityEngine;

[AddComponentMenu("H2/SC/S8L")]
public class S8L : scn_controller {

	public Collider bathroom_c;
	public Collider living_room_c;
	public Collider lib_c;
	public Collider lab_c;


	public void Start() {
		// The receiver is added in code, so clicks reach Click only after Start has run.
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick=Click;
		if (H2Inventory.Instance.ContainsId("skey1")) {
			bathroom_c.gameObject.SetActiveRecursively(false);
		}
		if (H2Inventory.Instance.ContainsId("skey2")) {
			living_room_c.gameObject.SetActiveRecursively(false);
		}
		if (H2Inventory.Instance.ContainsId("skey3")) {
			lib_c.gameObject.SetActiveRecursively(false);
		}
		if (H2Inventory.Instance.ContainsId("skey4")) {
			lab_c.gameObject.SetActiveRecursively(false);
		}
	}


	void Click(Vector2 pos) {
		// All four branches share one guard and differ only in the collider and the target scene.
		// Setting Quest1 from 0 to 10 before GoToLvl makes any later click fail the guard, so a
		// single load starts. A click in another game mode, or on another object, does nothing.
		if (Globals.gm()==GameMode.Common && H2Quest.Get("Quest1")==0 && Globals.ObjName(pos)==bathroom_c.name) {
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene8_Leftwing_Bathroom");
			return;
		}
		if (Globals.gm()==GameMode.Common && H2Quest.Get("Quest1")==0 && Globals.ObjName(pos)==living_room_c.name) {
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene8_Leftwing_Living_room");
			return;
		}
		if (Globals.gm()==GameMode.Common && H2Quest.Get("Quest1")==0 && Globals.ObjName(pos)==lib_c.name) {
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene8_Leftwing_Library");
			return;
		}
		if (Globals.gm()==GameMode.Common && H2Quest.Get("Quest1")==0 && Globals.ObjName(pos)==lab_c.name) {
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene8_Lefwing_Stairs");
			return;
		}
	}
}

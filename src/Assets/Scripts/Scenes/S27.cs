/*
 * Opens this scene and handles clicks on it. In Common mode with Quest1 at 0, clicking the table
 * sets Quest1 to 10 and loads Scene27_Table.
 */
using UnityEngine;

[AddComponentMenu("H2/SC/S27")]
public class S27 : scn_controller {
	
	public Collider tableCollider;

	// MonoBehaviour methods
	private void Start () {
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = click;
		// Any nonzero inventory tag disables the table, including the -1 that S27T sets after its
		// search.
		if(H2Inventory.Instance.tag != 0) {
			tableCollider.gameObject.SetActiveRecursively(false);
		}
	}
	
	// Handlers
	private void click(Vector2 pos) {
		if(Globals.gm() == GameMode.Common) {
			if(H2Quest.Get("Quest1") == 0) {
        		if (Globals.ObjName(pos) == tableCollider.name) {
					H2Quest.Set("Quest1", 10);
					GoToLvl("Scene27_Table");
					return;
				}
			}
		}
	}
}

/*
 * Sets up the park hub from inventory state and routes clicks to its sub-scenes. Holding s40, s41
 * and s42 hides the hut entrance. An inventory tag of 100 switches the background from back_off to
 * back_on, hides the hut and electrical colliders, enables the cemetery collider and removes s40
 * to s43. Clicks count only in Common mode with Quest1 at 0, and each sets Quest1 to 10 before
 * loading its scene.
 */
using UnityEngine;

[AddComponentMenu("H2/SC/Scene 61 Park Universal Controller")]
public class Scene61_Park_Universal_Controller : scn_controller
{
	public GameObject back_off;
	public GameObject back_on;
	public Collider park_hut_collider;
	public Collider electrical_collider;
	public Collider cemetery_c;

	public void Start()
	{
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;
		// Example: with s40 and s41 but not s42, the hut entrance stays clickable.
		if (H2Inventory.Instance.ContainsId("s40") && H2Inventory.Instance.ContainsId("s41") && H2Inventory.Instance.ContainsId("s42"))
		{
			park_hut_collider.gameObject.SetActiveRecursively(false);
		}

		// Tag 100 is written by the electrical panel scene when its mini-game is won.
		if (H2Inventory.Instance.tag == 100)
		{
			back_off.gameObject.SetActiveRecursively(false);
			back_on.gameObject.SetActiveRecursively(true);
			park_hut_collider.gameObject.SetActiveRecursively(false);
			electrical_collider.gameObject.SetActiveRecursively(false);
			cemetery_c.gameObject.SetActiveRecursively(true);
			
			// Each removal is guarded by ContainsId, so entering the park again with the tag still
			// 100 skips items already removed.
			if (H2Inventory.Instance.ContainsId("s40")) { H2Inventory.Instance.RemoveInventoryElement("s40"); }
			if (H2Inventory.Instance.ContainsId("s41")) { H2Inventory.Instance.RemoveInventoryElement("s41"); }
			if (H2Inventory.Instance.ContainsId("s42")) { H2Inventory.Instance.RemoveInventoryElement("s42"); }
			if (H2Inventory.Instance.ContainsId("s43")) { H2Inventory.Instance.RemoveInventoryElement("s43"); }
		} else
		{
			back_on.SetActiveRecursively(false);
		}
	}

	public void Click(Vector2 pos)
	{
		// The hut and electrical branches come first and return, so one click loads at most one
		// scene.
		if (Globals.gm() == GameMode.Common
		    && H2Quest.Get("Quest1") == 0
		    && Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == park_hut_collider.name)
		{
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene61_Park_Hut");
			return;
		}

		if (Globals.gm() == GameMode.Common
		    && H2Quest.Get("Quest1") == 0
		    && Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == electrical_collider.name)
		{
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene61_ElectricalPanel");
			return;
		}

		// The cemetery branch also needs tag 100; without it, cemetery_c clicks are ignored even
		// if the collider is clicked.
		if (H2Inventory.Instance.tag == 100 && Globals.gm() == GameMode.Common
			&& H2Quest.Get("Quest1") == 0 && Globals.ObjName(pos) == cemetery_c.name)
		{
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene61_Cemetery");
			return;
		}
	}
}

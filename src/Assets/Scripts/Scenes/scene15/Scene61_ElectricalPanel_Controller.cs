/*
 * Drives the electrical panel scene through Quest1 stages, but only while items s40 to s43 are all
 * held. A first transformer click at stage 0 opens the transformer and sets stage 10. A second
 * click at stage 10 sets stage 20, hides the unit and pointer, and starts the panel mini-game.
 * Winning it sets the inventory tag to 100 and, after 0.1 seconds, returns to Scene61_Park, whose
 * controller reads that tag.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene61 Electrical Panel Controller")]
public class Scene61_ElectricalPanel_Controller : scn_controller
{

	public GameObject opened_transformer;
	public Collider transformerUnit;
	public GameObject ePanelPointer;
	public ElectricalPanelMiniGameManager mg_manager;
	
	public void Start()
	{
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;
		if (!H2Inventory.Instance.inventoryVisible) { H2Inventory.Show(0.01f); }

		// The pointer shows only while s43 is missing from the inventory.
		if (!H2Inventory.Instance.ContainsId("s43")) { ePanelPointer.gameObject.SetActiveRecursively(true); }
		else { ePanelPointer.gameObject.SetActiveRecursively(false); }

		// Without all four items, both the unit and the opened transformer are hidden, so neither
		// click branch can match.
		if (H2Inventory.Instance.ContainsIds("s40", "s41", "s42", "s43"))
		{
			transformerUnit.gameObject.SetActiveRecursively(true);
		} else
		{
			transformerUnit.gameObject.SetActiveRecursively(false);
			opened_transformer.SetActiveRecursively(false);
		}
	}

	private void Click(Vector2 pos)
	{
		// This branch returns at once after setting stage 10, so one click advances only one
		// stage.
		if (Globals.gm() == GameMode.Common
		    && H2Quest.Get("Quest1") == 0
		    && Globals.ObjName(pos) == transformerUnit.name
		    && H2Inventory.Instance.ContainsIds("s40", "s41", "s42", "s43"))
		{
			H2Quest.Set("Quest1", 10);
			opened_transformer.SetActiveRecursively(true);
			return;
		}

		if (Globals.gm() == GameMode.Common
		    && H2Quest.Get("Quest1") == 10
		    && Globals.ObjName(pos) == transformerUnit.name
		    && H2Inventory.Instance.ContainsIds("s40", "s41", "s42", "s43"))
		{
			H2Quest.Set("Quest1", 20);
			transformerUnit.gameObject.SetActiveRecursively(false);
			ePanelPointer.gameObject.SetActiveRecursively(false);

			Globals.setgm(GameMode.MiniGame);
			mg_manager.gameObject.SetActiveRecursively(true);
			mg_manager.actionWhenWin = win;

			mg_manager.Init();
			return;
		}		
	}

	private void win()
	{
		Globals.setgm(GameMode.Common);
		
		// Tag 100 is what Scene61_Park_Universal_Controller checks to switch its background,
		// remove s40 to s43 and enable the cemetery.
		H2Inventory.Instance.tag = 100;
		// Started by string name, so this text must match win_cor.
		StartCoroutine("win_cor");
	}

	private IEnumerator win_cor()
	{
		yield return new WaitForSeconds(0.1f);
		mg_manager.gameObject.SetActiveRecursively(false);
		GoToLvl("Scene61_Park");
	}
}

/*
 * Controls the crypt hub scene. On start it shows the inventory and hides the fence and graves
 * colliders whose item pairs, s30/s31 and s32/s33, are already held. The crypt lock is enabled
 * only when all four items are held. Clicks count only in Common mode with Quest1 at 0. Each one
 * sets Quest1 to 10 and leads to the fence or graves close-up, or to the lock sequence. That
 * sequence removes the four items, hides the inventory and starts a slide-sign mini-game whose win
 * loads Scene62.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene 61 Crypt Universal")]
public class Scene61_Crypt_Universal : scn_controller
{

	public Collider fence_c;
	public Collider graves_c;
	public Collider crypt_lock;
	public SlideSignManager mg_manager;
	

	private void Start()
	{
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;
		// The lock starts disabled; only the four-item check below turns it back on.
		crypt_lock.gameObject.SetActiveRecursively(false);

		if (!H2Inventory.Instance.inventoryVisible)
		{
			H2Inventory.Instance.ShowInv(0.1f, null);
		}
		
		if (H2Inventory.Instance.ContainsId("s30") && H2Inventory.Instance.ContainsId("s31"))
		{
			fence_c.gameObject.SetActiveRecursively(false);
			crypt_lock.gameObject.SetActiveRecursively(false);
		}
		
		if (H2Inventory.Instance.ContainsId("s32") && H2Inventory.Instance.ContainsId("s33"))
		{
			graves_c.gameObject.SetActiveRecursively(false);
			crypt_lock.gameObject.SetActiveRecursively(false);
		}
		
		// Example: holding s30, s31 and s32 but not s33 hides only the fence collider and leaves
		// the lock disabled.
		if (H2Inventory.Instance.ContainsId("s30") && H2Inventory.Instance.ContainsId("s31")
			&& H2Inventory.Instance.ContainsId("s32") && H2Inventory.Instance.ContainsId("s33"))
		{
			crypt_lock.gameObject.SetActiveRecursively(true);
		}
		
	}

	private void Click(Vector2 pos)
	{
		// All three branches need Quest1 at 0 and set it to 10 before acting, so a second click in
		// the same scene matches none of them.
		if (Globals.gm() == GameMode.Common && H2Quest.Get("Quest1") == 0 && Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == fence_c.name)
		{
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene61_Crypt_Fence");
			return;
		}
		
		if (Globals.gm() == GameMode.Common && H2Quest.Get("Quest1") == 0 && Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == graves_c.name)
		{
			H2Quest.Set("Quest1", 10);
			GoToLvl("Scene61_Crypt_Graves");
			return;
		}
		
		if (Globals.gm() == GameMode.Common && H2Quest.Get("Quest1") == 0 && Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == crypt_lock.name)
		{
			H2Quest.Set("Quest1", 10);
			// Started by string name, so this text must match the go_lock method name.
			StartCoroutine("go_lock");
			return;
		}
	}

	private void Update()
	{
	}

	private IEnumerator go_lock()
	{
		// Items are removed 0.7 seconds apart, which gives 2.8 seconds of waiting before the
		// inventory starts hiding.
		H2Inventory.Instance.RemoveInventoryElement("s30");
		yield return new WaitForSeconds(0.7f);
		H2Inventory.Instance.RemoveInventoryElement("s31");
		yield return new WaitForSeconds(0.7f);
		H2Inventory.Instance.RemoveInventoryElement("s32");
		yield return new WaitForSeconds(0.7f);
		H2Inventory.Instance.RemoveInventoryElement("s33");
		yield return new WaitForSeconds(0.7f);

		// mg_start is handed to HideInv, so the mini-game is started from that coroutine rather
		// than here.
		StartCoroutine(H2Inventory.Instance.HideInv(mg_start));
	}
	
	public void mg_start()
	{
		Globals.setgm(GameMode.MiniGame);

		
		mg_manager.gameObject.SetActiveRecursively(true);
		mg_manager.actionWhenWin = win;
		
		mg_manager.Init();
	}


	/// <summary>
	/// Win callback of the slide-sign mini-game; it loads Scene62 directly.
	/// </summary>
	private void win()
	{
        	GoToLvl("Scene62");
	}

}

/*
 * On Start, shows the pointer and plays its animation if it has one, adds the keys item to the
 * inventory if it is missing, shows the inventory and routes clicks to OnNext; a click on the
 * pointer in Common mode while Quest1 is 0 sets Quest1 to 10 and loads nextLevelName.
 */
using UnityEngine;
using System.Collections;
public class scn8b_controller : scn_controller
{
	public Collider pointer;
	public string nextLevelName;
	
	void Start()
	{
		StartCoroutine(StartPointer());
		if (!H2Inventory.Instance.ContainsId("keys_inventory"))
		{
			H2Inventory.Instance.AddToInventory("keys_inventory");
		}
		this.gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        H2Inventory.Instance.ShowInventIfNot(0.01f);
		}
	
	IEnumerator StartPointer ()
	{
		if (pointer != null)
		{
			pointer.gameObject.SetActiveRecursively(true);
			if (pointer.gameObject.animation != null)
			{
				pointer.gameObject.animation.Play();
				yield return new WaitForSeconds(pointer.gameObject.animation.clip.length);
			}
		}
	}
	
	public void OnNext(Vector2 pos)
	{
		if (Globals.gm() == GameMode.Common)
		{
			if (H2Quest.Get("Quest1") == 0)
			{
				if (Globals.ObjName(pos) == pointer.name)
				{
					H2Quest.Set("Quest1", 10);
					GoToLvl(nextLevelName);
				}
			}
		}
	}
}

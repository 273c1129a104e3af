/*
 * Plays any animation on the back and forward colliders, shows the inventory and routes clicks to
 * OnNext; in Common mode with Quest1 at 0, a back click sets Quest1 to 10 and loads Scene8a, and a
 * forward click sets it to 20 and loads Scene10.
 */
using UnityEngine;
public class scn_9a_controller : scn_controller {
	public Collider backCollider;
	public Collider forwardCollider;
	public void Start()
	{
		if ( backCollider.gameObject.animation != null)
			backCollider.gameObject.animation.Play();
		if ( forwardCollider.gameObject.animation != null)
			forwardCollider.gameObject.animation.Play();
		
		this.gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        H2Inventory.Instance.ShowInventIfNot(0.01f);
	}
	
	public void OnNext(Vector2 pos)
	{
		if (Globals.gm() == GameMode.Common)
		{
			if (H2Quest.Get("Quest1") == 0)
			{
				if (Globals.ObjName(pos) == backCollider.name)
				{
					H2Quest.Set("Quest1", 10);
					GoToLvl("Scene8a");
				}
			}
		}
		if (Globals.gm() == GameMode.Common)
		{
			if (H2Quest.Get("Quest1") == 0)
			{
				if (Globals.ObjName(pos) == forwardCollider.name)
				{
					H2Quest.Set("Quest1", 20);
					GoToLvl("Scene10");
				}
			}
		}
	}
}

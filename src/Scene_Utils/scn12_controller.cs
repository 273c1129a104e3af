/*
 * On start, sets the door receiver's drop callback, shows the inventory and adds the keys item if
 * it is missing. The first drop while Quest1 is 0 sets Quest1 to 10, deselects the dropped
 * element, fades it out, removes the keys and loads Scene14 after one second.
 */
using UnityEngine;
using System.Collections;

public class scn12_controller : scn_controller
{
		
	public H2DraggableActionReceiver doorDragReceiver;
	
	public void Start ()
	{
		doorDragReceiver.paramAction2 = dropped;
		H2Inventory.Instance.ShowInventIfNot ( 0.01f, null, true );
		
		if ( !H2Inventory.Instance.ContainsId ("keys_inventory")  ) {
			H2Inventory.Instance.AddToInventory ("keys_inventory");
		}
	}

	void dropped ( H2DraggableActionReceiver r, H2DraggableActionElement e )
	{
		// This gate lets only one drop act. The element's identity is not checked, so any drop
		// onto the receiver qualifies.
		if ( H2Quest.Get ( "Quest1" ) == 0 ) {
			H2Quest.Set ( "Quest1", 10 );
			GameObject g = e.DeselectWithoutDestroyingMouse();
			if ( g ) {
				StartCoroutine ( DestroyAndLoad (g)  );		
			}
		}
	}
	
	IEnumerator DestroyAndLoad ( GameObject g )
	{
		if ( !g.animation )
			g.AddComponent<Animation>();
		// The curve runs from the current alpha at 0 s to 0 at 1 s, which matches the one-second
		// wait before loading.
		AnimationCurve ac = AnimationCurve.Linear(0, g.renderer.material.GetColor("_Color").a, 1, 0);
		
		AnimationClip clip = new AnimationClip();
		clip.SetCurve("", typeof(Material), "_Color.a", ac);
		
		g.animation.AddClip(clip, "adestroy");
		g.animation.Play("adestroy");
		
		
		H2Inventory.Instance.RemoveInventoryElement ( "keys_inventory" );
		yield return new WaitForSeconds(1.0f);
		GoToLvl("Scene14");

	}
}

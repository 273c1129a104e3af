/*
 * Controls scene 11. It makes sure item "s7" is in the inventory, turns on hints, shows the
 * inventory, sends clicks to OnNext and points every draggable receiver at bclicked. Each receiver
 * turns, falls and is destroyed. The last of counter receivers sets Quest1 to 10, removes "s7" and
 * plays the end panel, which swaps the backgrounds and sets Quest1 to 30. A click on "keys" at 30
 * then sets it to 40, adds the keys and loads Scene12 after 1.5 s.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("HG/Scene11/Scene controller")]
public class scn11_controller : scn_controller 
{
	public GameObject back1;
	public GameObject back2;
	
	public GameObject oldInventory;
	
	public InventoryItem item;
	
	/// <summary>
	/// The number of receivers that must fall before the scene completes.
	/// </summary>
	public int counter=4;
	
	void InitScene ()
	{
		// The check keeps "s7" from being added a second time.
		if ( !H2Inventory.Instance.ContainsId ("s7") )
			H2Inventory.Instance.AddToInventory ("s7");
		H2Inventory.Instance.hintsAllowed = true;
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		H2DraggableActionReceiver[] rs = (H2DraggableActionReceiver[])FindObjectsOfType ( typeof ( H2DraggableActionReceiver ) );
		for ( int i = 0; i < rs.Length; i++ ) {
			rs [i].paramAction = bclicked;
		}
		if ( !H2Inventory.Instance.inventoryVisible )
			H2Inventory.Instance.ShowInv ( 0.01f, null );
	}
	
	void bclicked ( H2DraggableActionReceiver r )
	{
		if ( !r.bloccked )
			StartCoroutine ( bclicked_cor ( r ) );
	}
	
	IEnumerator bclicked_cor ( H2DraggableActionReceiver r )
	{
		// bloccked is set before the first yield, so clicks during the roughly three seconds of
		// rotation and fall neither restart the sequence nor count the same receiver twice.
		if ( !r.bloccked ) {
			
			r.bloccked = true;
			
			if ( SoundController.Instance )
				SoundController.Instance.PlaySound ( SoundController.Instance.bolt );
			yield return StartCoroutine ( rotate ( r.transform ) );
			
			if ( SoundController.Instance )
				SoundController.Instance.PlaySound ( SoundController.Instance.falling_bolt );
			
			r.animation.Play ();
			yield return new WaitForSeconds ( r.animation.clip.length );
			
			// The count only drops while Quest1 is still 0; with four receivers, the fourth brings
			// it to 0.
			if ( H2Quest.Get ( "Quest1" ) == 0 )
				counter--;
			if ( counter == 0 ) {
				H2Quest.Set ( "Quest1", 10 );
				H2Inventory.Instance.DeselectAll ();
				H2Inventory.Instance.RemoveInventoryElement ( "s7" );
				// The coroutine is started on this controller, so it keeps running after r is
				// destroyed below.
				StartCoroutine ( "bcompletedcor" );
			}
			Destroy ( r.gameObject );
		}
	}
	
	IEnumerator rotate ( Transform t )
	{
		float timer = 0.0f;
		while ( timer < 3.0f ) {
			// The receiver turns 4° per second for 3 s, about 12° in all.
			t.RotateAround ( new Vector3 ( 0.0f, 0.0f, 1.0f ), 4.0f * Time.deltaTime );
			yield return new WaitForEndOfFrame ();
			timer += Time.deltaTime;
		}
	}

	#region IObserver implementation
	public void OnNext ( Vector2 info )
	{
		// Quest1 only reaches 30 at the end of bcompletedcor, so the keys respond only after the
		// end panel.
		if ( H2Quest.Get ( "Quest1" ) == 30 && Globals.ObjName ( info ) == "keys" ) {
			H2Quest.Set ( "Quest1", 40 );
			H2Inventory.Instance.AddToInventory ( "keys_inventory" );
			GameObject g = GameObject.Find ( "keys" );
			if ( g && g.animation )
				g.animation.Play ();
			StartCoroutine ( "added_cor" );
		}
	}
	#endregion
	
	public void Start ()
	{
		InitScene ();
	}

	
	IEnumerator bcompletedcor ()
	{
		yield return new WaitForSeconds ( 0.01f );
		UIPanel ep = (UIPanel)Resources.Load ( "endscene", typeof(UIPanel) );
		UIPanel ei = (UIPanel)Instantiate ( ep );
		bool b = false;
		// The delegate sets b when the transition calls it, and the loop below waits frame by
		// frame until that happens.
		ei.SetTempTransitionDelegate ( delegate ( UIPanelBase panel, EZTransition transition ) {
			b = true;
		} );
		if ( SoundController.Instance )
		SoundController.Instance.PlaySound ( SoundController.Instance.vent_cap_falling );
		ei.StartTransition ( "Bring In Forward" );
		while ( !b ) {
			yield return new WaitForEndOfFrame ();
		}
		// The backgrounds are swapped only after the panel transition has finished.
		back1.gameObject.SetActiveRecursively ( false );
		back2.gameObject.SetActiveRecursively ( true );
		
		Destroy ( ei.gameObject );
		H2Quest.Set ( "Quest1", 30 );
	}
	
	IEnumerator added_cor ()
	{
		yield return new WaitForSeconds ( 1.5f );
	
		GoToLvl ("Scene12");
	}
}

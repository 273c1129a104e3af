/*
 * Shows the pointer half a second after start and hooks clicks to OnNext. A click on the pointer
 * in Common mode while Quest1 is 0 sets Quest1 to 10 and loads nextScene.
 */
using UnityEngine;
using System.Collections;

public class scn14_controller : scn_controller 
{
	
	// panel which is view objects with dialogs
	public Collider showPanelCollider; //for panel burts
	
	public GameObject pointer;
	
	public string nextScene;
	
	void Start ()
	{
		StartCoroutine ( ShowPointer () );
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		H2Inventory.Instance.HideInventIf();
	}

	IEnumerator ShowPointer () {
		yield return new WaitForSeconds ( 0.5f );
		pointer.SetActiveRecursively ( true );
		if ( pointer.animation != null ) {
			pointer.animation.Play ();
		}
		// This trailing wait only delays the end of the coroutine, since nothing runs after it.
		if ( pointer.animation != null && pointer.animation.clip != null )
			yield return new WaitForSeconds ( pointer.animation.clip.length );
	}
	
	#region IObserver implementation
	public void OnNext ( Vector2 info )
	{
		if ( Globals.gm () == GameMode.Common && H2Quest.Get ( "Quest1" ) == 0 && Globals.ObjName ( info ) == pointer.name  ) {
			// Setting Quest1 before loading stops a second click from passing the check.
			H2Quest.Set ( "Quest1", 10 );
			scn_controller.GoToLvl ( nextScene );
		}
	}
	#endregion
}

/*
 * On start, shows the dialog for Quest1 stage 10. A click on the background in Common mode while
 * Quest1 is 10 advances it to 20 and loads the next level.
 */
using UnityEngine;

public class scn15_controller : scn_controller
{
	public UIPanel abyPanel;
	
	public GameObject _background;

	public string nextLevelName;
	
	void Start ()
	{
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		H2Inventory.Instance.HideInventIf();
		
		abyPanel.GetComponent<H2Dialog>().Show("Quest1", 10);
	}
	#region IObserver implementation

	public void OnNext ( Vector2 info )
	{
		if ( Globals.gm () == GameMode.Common && H2Quest.Get ( "Quest1" ) == 10 && Globals.ObjName ( info ) == _background.name  ) {
			H2Quest.Set ( "Quest1", 20 );
			scn_controller.GoToLvl ( nextLevelName );
		}
	}
	#endregion
}

/*
 * Applies the saved full-screen setting and hides the cursor, then after two seconds asks the
 * scene controller instance to go to nextLevel with endScenePanelPrefab.
 */
using UnityEngine;
using System.Collections;

public class DalsazoIconController : MonoBehaviour {

	public UIPanel endScenePanelPrefab;	
	public string nextLevel="";
	
	void Start () {
		if(Screen.fullScreen!=Globals.GetFullScreen())
		{
			Screen.fullScreen=Globals.GetFullScreen();
		}
		Screen.showCursor = false;
		StartCoroutine(WaitAndLoadNextScene());
	}
	
	private IEnumerator WaitAndLoadNextScene()
	{
		yield	return	new WaitForSeconds(2);
		scn_controller.ControllerInstance.GoToLevel(nextLevel,endScenePanelPrefab);
	}
}

/*
 * Attaches a click receiver that routes clicks to OnNext, and activates the window collider if one
 * is assigned. In common mode, while Quest1 is still 0, a click on the window object sets Quest1
 * to 10 and loads Scene2.
 */
using UnityEngine;

[AddComponentMenu("CGQuestGame/Scene Controllers/Scene 1")]
public class scn_1_controller : scn_controller 
{
	public Collider endSceneCollider;
	public UIPanel endSceneAnimationPanel;
	public string nextLevelName;
	public Collider windowCollider;
	public GUIText debugText;
	
	private void Start()
	{
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		if (windowCollider)
		{
			windowCollider.gameObject.SetActiveRecursively(true);
		}
	}
	
	
	public void OnNext(Vector2 pos)
	{
		if ((Globals.gm() == GameMode.Common)
		    && (H2Quest.Get("Quest1") == 0))
		{
			// The hit is matched by name only, so any object with the window collider's name also
			// triggers the transition.
			if (Globals.ObjName(pos) == windowCollider.name)
			{
				H2Quest.Set("Quest1", 10);
				GoToLvl("Scene2");
			}
		}
		
	}
	
}

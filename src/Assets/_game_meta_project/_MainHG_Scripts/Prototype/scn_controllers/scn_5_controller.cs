/*
 * Scene 5 tap-to-continue controller. After Start sets quest stage 1 and registers for input,
 * OnNext ends the scene when a tap lands on an object named like _background: it sets stage 2,
 * destroys the quest and loads nextLevelName, playing the end-scene panel's "Bring In Forward"
 * transition first if one is assigned.
 */
using UnityEngine;
using System;

[AddComponentMenu("HG/Scene Controllers/Scene 5")]
public class scn_5_controller : scn_controller, IObserver<Vector2>
{
	public UIPanel endSceneAnimationPanel;
	public UIPanel storePanel;
	public string nextLevelName;
	public GameObject _background;
	
	void  Awake()
	{
	}
	
	void Start()
	{
		Quest.GetQuest().SetStage(1);
		Globals.RegisterInput(this);
	}

	public void OnNext(Vector2 pos)
	{
		if ((Quest.GetQuest().GetCurrentStage() == 1)
		    && (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == _background.name))
		{
			Quest.GetQuest().SetStage(2);
			Quest.Destroy();
			
			if (endSceneAnimationPanel != null)
			{
				UIPanel panel = Instantiate(endSceneAnimationPanel,  new Vector3(0, 0, -40), Quaternion.identity) as UIPanel;
				panel.SetTempTransitionDelegate(delegate(UIPanelBase ppp, EZTransition transition) {
							Quest.Destroy();
							Application.LoadLevel(nextLevelName);
						});
				panel.StartTransition("Bring In Forward");
			}
			else
				Application.LoadLevel(nextLevelName);
		}
	}
#region Implementation of IObserver<Vector2>

	public void OnCompleted()
	{
	}

	public void OnError()
	{
	}

#endregion
}

/*
 * Scene 4 tap-to-continue controller with a per-language background. Start shows the background
 * that matches Globals.UserLanguage and keeps it. A tap on that background at quest stage 1 sets
 * stage 2, destroys the quest and loads nextLevelName, through the end-scene panel's transition
 * when one is set.
 */
using UnityEngine;
using System;

[AddComponentMenu("HG/Scene Controllers/Scene 4")]
public class scn_4_controller : scn_controller, IObserver<Vector2>
{
	public string nextLevelName;
	public GameObject _back_ru;
	public GameObject _back_eng;
	public GameObject _back_esp;
	public GameObject _back_french;
	public GameObject _back_it;
	public GameObject _back_german;
	public UIPanel endSceneAnimationPanel;
	
	/// <summary>
	/// Background chosen in Start; OnNext compares the tapped object's name against it.
	/// </summary>
	private GameObject _back;
	void  Awake()
	{
	}
	
	void Start()
	{
		switch (Globals.UserLanguage)
		{
		// The DenchMark case uses the German background; a language with no case activates nothing
		// and leaves _back null.
		case LocalizarionLanguage.DenchMark:
			_back_german.SetActiveRecursively(true);
			_back =   _back_german; break;
		case LocalizarionLanguage.English:
			_back_eng.SetActiveRecursively(true);
			_back =   _back_eng; break;
		case LocalizarionLanguage.Espanian:
			_back_esp.SetActiveRecursively(true);
			_back =   _back_esp; break;
		case LocalizarionLanguage.Fran:
			_back_french.SetActiveRecursively(true);
			_back =   _back_french; break;
		case LocalizarionLanguage.Italian:
			_back_it.SetActiveRecursively(true);
			_back =   _back_it; break;
		case LocalizarionLanguage.Russian:
			_back_ru.SetActiveRecursively(true);
			_back =   _back_ru; break;
		}
		Globals.RegisterInput(this);
		Quest.GetQuest().SetStage(1);
	}
	public void OnNext(Vector2 pos)
	{
		// Matching is by name only, so any object named like the active background also ends the
		// scene.
		if ((Quest.GetQuest().GetCurrentStage() == 1)
			&& (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == _back.name))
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

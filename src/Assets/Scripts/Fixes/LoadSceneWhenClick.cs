/*
 * Loads nextLevel when a click lands on an object with this GameObject's name, under one of three
 * rules. With useQuests off, only common game mode is needed. Otherwise the search mode must not
 * be Menu, NoteVisible or Blum, and the stage must match: the GameQuest stage against questStage,
 * or the stage from Quest.Get against oldQuestStage when useOldQuest is set. Both quest branches
 * load only once.
 */
using UnityEngine;


/// <summary>
/// Загружает сцену при клике.
/// </summary>
[AddComponentMenu("Fixes/Load Scene When Click")]
[RequireComponent(typeof(Collider))]
public class LoadSceneWhenClick : MonoBehaviour, IObserver<Vector2> 
{
	public string nextLevel;
	
	public bool useQuests = true;
	
	public UIPanel endScenePanelPrefab;
	
	public int questStage;
	
	public bool useOldQuest;
	public int oldQuestStage;
	
	/// <summary>
	/// Setup happens on the first Update rather than in Start.
	/// </summary>
	private bool initialized;

	// Saves information about wether the scene was previously loaded or not.
	private bool loaded;

	#region Unity functions

	private void Initialize()
	{
		Globals.RegisterInput(this);
		// This resets the shared stage to 0, and any handler registered for stage 0 runs.
		GameQuest.Instance.set(0);
		// When Quest1 reaches questStage, GameQuest is set to the same value, and the click check
		// compares against it.
		H2Quest.Create("Quest1").AddQuestStageActionPair(questStage, () => GameQuest.Instance.set(questStage));
		initialized = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if (!initialized)
		{
			Initialize();
		}
	}
	#endregion

	public void OnNext(Vector2 info)
	{
		if (!useQuests)
		{
			// Matching is by name, so any object with the same name also triggers the load.
			if (Globals.Instance.GetH2GameMode() == GameMode.Common)
			if (Globals.GetObjectNameFromScreenPoint (Camera.main, info) == gameObject.name)
				
            	scn_controller.ControllerInstance.GoToLevel(nextLevel);
		}
		else if (!useOldQuest)
		{
			if (Globals.GetGameMode() != SearchHelper.SearchMode.Menu &&
				Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible &&
				Globals.GetGameMode() != SearchHelper.SearchMode.Blum)
			if (Globals.GetObjectNameFromScreenPoint (Camera.main, info) == gameObject.name && GameQuest.Instance.get() == questStage && !loaded)
			{
				// The flag is set before loading, so clicks during the transition are ignored.
				loaded = true;
            	scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
			}
		}
		else
		{
			if (Globals.GetGameMode() != SearchHelper.SearchMode.Menu &&
				Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible &&
				Globals.GetGameMode() != SearchHelper.SearchMode.Blum)
			if (Globals.GetObjectNameFromScreenPoint (Camera.main, info) == gameObject.name && Quest.Get() == oldQuestStage && !loaded)
			{
				loaded = true;
            	scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
			}
		}
	}

	public void OnCompleted()
	{
	}
	
	public void OnError()
	{
	}
}

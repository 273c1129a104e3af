/*
 * Holds one integer quest stage and at most one callback per stage value. Set stores the stage and
 * then runs the callback registered for that exact value, and set/get simply forward to Set/Get.
 * Instance returns the first GameQuest found in the scene, or creates a new GameObject with one if
 * none exists. Awake starts the stage at int.MinValue.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameQuest : MonoBehaviour
{
	private int questStage;
	private Dictionary<int, GameQuestStageChanged> questStageChangedDelegatesDictionary;
	
	#region Unity functions
	// Notes how to use advanced delegates: http://msdn.microsoft.com/en-us/library/ms173171.aspx
	
	private void Awake() 
	{
		// Get returns int.MinValue until something calls Set.
		questStage = int.MinValue;
		questStageChangedDelegatesDictionary = new Dictionary<int, GameQuestStageChanged>();
	}
	#endregion
	
	public void Set(int stage)
	{
		questStage = stage;
		if (questStageChangedDelegatesDictionary != null && questStageChangedDelegatesDictionary.ContainsKey(questStage) && questStageChangedDelegatesDictionary[questStage] != null)
		{
			questStageChangedDelegatesDictionary[questStage]();
		}
	}
	
	public int Get()
	{
		return questStage;
	}
	
	public void set(int stage)
	{
		Set(stage);
	}
	
	public int get()
	{
		return Get();
	}
	
	public void AddStageHandler(int stage, GameQuestStageChanged handler)
	{
		if (questStageChangedDelegatesDictionary == null)
		{
			questStageChangedDelegatesDictionary = new Dictionary<int, GameQuestStageChanged>();
		}
		// The first handler for a stage wins: after adding A and then B for stage 5, Set(5) runs
		// only A.
		if (handler != null && questStageChangedDelegatesDictionary.ContainsKey(stage) == false)
		{
			questStageChangedDelegatesDictionary.Add(stage, handler);
		}
	}
	
	/// <summary>
	/// Create always makes a new object, even when one already exists; a null or empty name becomes
	/// "Game Quest".
	/// </summary>
	public static GameQuest Create(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			name = "Game Quest";
		}
		var go = new GameObject(name);
		return go.AddComponent<GameQuest>();
	}

	/// <summary>
	/// Gets the singleton.
	/// </summary>
	/// <value>The instance.</value>
	public static GameQuest Instance 
	{
		get 
		{ 
			// Try to find the singleton within the scene.
			var gameQuest = FindObjectOfType(typeof(GameQuest)) as GameQuest;

			if (gameQuest == null)
			{
				// Last try, create a singleton based on the GameQuest intance.
				var go = new GameObject("Game Quest");
				gameQuest = go.AddComponent<GameQuest>();
			}

			return gameQuest; 
		}
	}
}

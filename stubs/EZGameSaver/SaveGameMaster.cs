// Replacement for EZ Game Saver's SaveGameMaster: the named save profiles and the active one,
// kept in PlayerPrefs. Written from the callers in src/ (MainMenuSystem, namePanel, GameMenuNew, GameMenu).
using System.Collections.Generic;
using UnityEngine;

public class SaveGameMaster : MonoBehaviour
{
	const string ProfilesKey = "EZGameSaver.Profiles";
	const string ActiveKey = "EZGameSaver.ActiveProfile";

	static SaveGameMaster _instance;

	public static SaveGameMaster instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (SaveGameMaster)FindObjectOfType(typeof(SaveGameMaster));
				if (_instance == null)
					_instance = new GameObject("SaveGameMaster").AddComponent<SaveGameMaster>();
			}
			return _instance;
		}
	}

	public static string[] GetProfiles()
	{
		string all = PlayerPrefs.GetString(ProfilesKey, "");
		return all.Length == 0 ? new string[0] : all.Split('\n');
	}

	public static int GetProfileCount()
	{
		return GetProfiles().Length;
	}

	// 1-based number of the profile, 0 when there is none of that name.
	public static int FindProfileNum(string name)
	{
		return System.Array.IndexOf(GetProfiles(), name) + 1;
	}

	public static void CreateProfile(string name)
	{
		if (FindProfileNum(name) > 0)
			return;
		var list = new List<string>(GetProfiles());
		list.Add(name);
		PlayerPrefs.SetString(ProfilesKey, string.Join("\n", list.ToArray()));
	}

	public static void DeleteProfile(string name)
	{
		var list = new List<string>(GetProfiles());
		if (!list.Remove(name))
			return;
		PlayerPrefs.SetString(ProfilesKey, string.Join("\n", list.ToArray()));
		SaveGameManager.DeleteSaves(name);
		if (GetActiveProfile() == name)
			PlayerPrefs.DeleteKey(ActiveKey);
	}

	public static void SetActiveProfile(string name)
	{
		PlayerPrefs.SetString(ActiveKey, name);
	}

	public static string GetActiveProfile()
	{
		return PlayerPrefs.GetString(ActiveKey, "");
	}
}

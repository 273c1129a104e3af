/*
 * Moves profile data between PlayerPrefs keys named "HGProfile<n>.<field>" and Globals and
 * H2Inventory. The static currentProfileNumber selects the profile that Save, Load and
 * ClearProfile touch, clamped to 0–2. The number is also stored under Globals.ActiveProfileKey.
 * ChangeProfile saves the old profile, switches the number and loads the new one.
 */
using UnityEngine;

// The game's own save system: three user profiles kept in PlayerPrefs.
// Each profile holds the user name, the level to continue, the hint count,
// volumes, language, hardware mouse and the H2 inventory.
public class HGSaver : MonoBehaviour {
	public const string DefaultUserName = "Player";
	public const string DefaultLevelName = "Scene1";
	public const int ProfileCount = 3;
	
	/// <summary>
	/// Shared by all instances and may be out of range; each reader clamps it first.
	/// </summary>
	public static int currentProfileNumber = 0;
	
	public static HGSaver Instance
	{
		get
		{
			// Searches the scene on every access and creates a new object only when none exists;
			// Awake then keeps that object across level loads.
			HGSaver instance = FindObjectOfType(typeof(HGSaver)) as HGSaver;
			if(instance == null)
			{
				GameObject obj = new GameObject("HGSaver");
				instance = obj.AddComponent<HGSaver>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	string Key(int profile, string field)
	{
		// For example, profile 1 and UserName give "HGProfile1.UserName".
		return "HGProfile" + profile + "." + field;
	}
	
	public void ReadCurrentProfileNumber()
	{
		// A stored 5 becomes 2 and a stored -1 becomes 0; with no stored value, profile 0 is used.
		currentProfileNumber = Mathf.Clamp(PlayerPrefs.GetInt(Globals.ActiveProfileKey, 0), 0, ProfileCount - 1);
	}
	
	public void CreateDefaultProfiles(bool overwrite)
	{
		for(int i = 0; i < ProfileCount; i++)
		{
			// The UserName key serves as the mark that a profile exists, so without overwrite only
			// missing profiles are filled.
			if(overwrite || !PlayerPrefs.HasKey(Key(i, "UserName")))
			{
				Write(i, DefaultUserName, DefaultLevelName, 0, 0.5f, 0.5f, Globals.UserLanguage.ToString(), Globals.useNativeCursor, string.Empty, 0);
			}
		}
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Writes keys only; callers call PlayerPrefs.Save themselves.
	/// </summary>
	void Write(int profile, string userName, string levelName, int hintCount, float sound, float music, string language, bool nativeCursor, string inventory, int inventoryTag)
	{
		PlayerPrefs.SetString(Key(profile, "UserName"), userName);
		PlayerPrefs.SetString(Key(profile, "SavedLevel"), levelName);
		PlayerPrefs.SetInt(Key(profile, "HintCount"), hintCount);
		PlayerPrefs.SetFloat(Key(profile, "Sound"), sound);
		PlayerPrefs.SetFloat(Key(profile, "Music"), music);
		PlayerPrefs.SetString(Key(profile, "Language"), language);
		PlayerPrefs.SetInt(Key(profile, "NativeCursor"), nativeCursor ? 1 : 0);
		PlayerPrefs.SetString(Key(profile, "Inventory"), inventory);
		PlayerPrefs.SetInt(Key(profile, "InventoryTag"), inventoryTag);
	}
	
	public void Save()
	{
		int n = Mathf.Clamp(currentProfileNumber, 0, ProfileCount - 1);
		
		// the level being played is the one to continue; menus and credits are never saved
		string level = Application.loadedLevelName;
		// Only scene names starting with "Scene" are recorded, so saving from "MainMenu" keeps the
		// earlier level.
		if(!string.IsNullOrEmpty(level) && level.StartsWith("Scene"))
		{
			Globals.savedLevelName = level;
		}
		string levelName = Globals.savedLevelName;
		// If no level is known, the profile's stored level is kept, or DefaultLevelName if none is
		// stored.
		if(string.IsNullOrEmpty(levelName) || levelName == "MainMenu")
		{
			levelName = PlayerPrefs.GetString(Key(n, "SavedLevel"), DefaultLevelName);
		}
		
		string userName = string.IsNullOrEmpty(Globals.currentUserName) ? DefaultUserName : Globals.currentUserName;
		
		// Without an H2Inventory, the stored inventory and tag are written back unchanged.
		string inventory = PlayerPrefs.GetString(Key(n, "Inventory"), string.Empty);
		int inventoryTag = PlayerPrefs.GetInt(Key(n, "InventoryTag"), 0);
		H2Inventory inv = H2Inventory.Instance;
		if(inv)
		{
			inventory = inv.GetResourceString();
			inventoryTag = inv.tag;
		}
		
		Write(n, userName, levelName, Globals.HintCount, Globals.GetSound(), Globals.GetMusic(),
			Globals.UserLanguage.ToString(), Globals.useNativeCursor, inventory, inventoryTag);
		PlayerPrefs.SetInt(Globals.ActiveProfileKey, n);
		PlayerPrefs.Save();
	}
	
	public void Load()
	{
		int n = Mathf.Clamp(currentProfileNumber, 0, ProfileCount - 1);
		// Creates only the missing profiles, so the others keep their data.
		if(!PlayerPrefs.HasKey(Key(n, "UserName")))
		{
			CreateDefaultProfiles(false);
		}
		
		Globals.currentUserName = PlayerPrefs.GetString(Key(n, "UserName"), DefaultUserName);
		Globals.savedLevelName = PlayerPrefs.GetString(Key(n, "SavedLevel"), DefaultLevelName);
		Globals.HintCount = PlayerPrefs.GetInt(Key(n, "HintCount"), 0);
		Globals.SetSound(PlayerPrefs.GetFloat(Key(n, "Sound"), 0.5f));
		Globals.SetMusic(PlayerPrefs.GetFloat(Key(n, "Music"), 0.5f));
		string language = PlayerPrefs.GetString(Key(n, "Language"), string.Empty);
		// An empty or unknown language string leaves Globals.UserLanguage as it is.
		if(System.Enum.IsDefined(typeof(LocalizarionLanguage), language))
		{
			Globals.UserLanguage = (LocalizarionLanguage)System.Enum.Parse(typeof(LocalizarionLanguage), language);
		}
		// The current setting is the default, so a missing key keeps it.
		Globals.useNativeCursor = PlayerPrefs.GetInt(Key(n, "NativeCursor"), Globals.useNativeCursor ? 1 : 0) == 1;
		
		H2Inventory inv = H2Inventory.Instance;
		if(inv)
		{
			inv.ReloadInventoryFromSaveString(PlayerPrefs.GetString(Key(n, "Inventory"), string.Empty));
			inv.tag = PlayerPrefs.GetInt(Key(n, "InventoryTag"), 0);
		}
	}
	
	public string[] GetUserNames()
	{
		string[] result = new string[ProfileCount];
		for(int i = 0; i < ProfileCount; i++)
		{
			result[i] = PlayerPrefs.GetString(Key(i, "UserName"), DefaultUserName);
		}
		return result;
	}
	
	// the profiles as kept in PlayerPrefs (key: user name), for the log
	public string[] GetNames()
	{
		string[] result = new string[ProfileCount];
		for(int i = 0; i < ProfileCount; i++)
		{
			result[i] = Key(i, "UserName") + ": " + PlayerPrefs.GetString(Key(i, "UserName"), string.Empty);
		}
		return result;
	}
	
	public void ChangeProfile(int n, string caller)
	{
		print("HGSaver.ChangeProfile(" + n + ") from " + caller);
		// An out-of-range number is logged and ignored; nothing is saved.
		if(n < 0 || n >= ProfileCount)
		{
			return;
		}
		// Saving must come before the number changes, or the current values would be written into
		// the new profile.
		Save();
		currentProfileNumber = n;
		PlayerPrefs.SetInt(Globals.ActiveProfileKey, n);
		Load();
	}
	
	// the current profile starts again: default name, first level, no hints, empty inventory
	public void ClearProfile()
	{
		Globals.currentUserName = DefaultUserName;
		Globals.savedLevelName = DefaultLevelName;
		Globals.HintCount = 0;
		Globals.SetSound(0.5f);
		Globals.SetMusic(0.5f);
		
		H2Inventory inv = H2Inventory.Instance;
		if(inv)
		{
			inv.ClearInventory();
			inv.tag = 0;
		}
		
		int n = Mathf.Clamp(currentProfileNumber, 0, ProfileCount - 1);
		// Language and cursor settings carry over from the current globals; everything else gets
		// its default.
		Write(n, DefaultUserName, DefaultLevelName, 0, 0.5f, 0.5f, Globals.UserLanguage.ToString(), Globals.useNativeCursor, string.Empty, 0);
		PlayerPrefs.SetInt(Globals.ActiveProfileKey, n);
		PlayerPrefs.Save();
	}
	
	public void ClearWithName(string userName)
	{
		// The profile is reset and then saved again with the given name.
		ClearProfile();
		Globals.currentUserName = userName;
		Save();
	}
}

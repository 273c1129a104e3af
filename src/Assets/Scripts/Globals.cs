/*
 * Holds game-wide state: the search game mode kept on a scn_controller's SearchHelper, the hint
 * count and its display objects, music and sound volume, language-tagged objects, the current
 * user, and raycast name lookups. Most members are static. The H2 game mode, its save stack and
 * H2HintCountChnaged live on a Globals component reached through Instance, which creates one when
 * the scene has none. Several calls have side effects: GetGameMode and SetGameMode create a "Scene
 * Controller" object when none exists, and the hint count methods touch Instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Globals : MonoBehaviour
{
    public delegate void HintCountDelegate(object sender, HintCountEventArgs e);

    public const string BringInForward = "Bring In Forward";
    public const string DismissBack = "Dismiss Back";
    public const string BringInBack = "Bring In Back";

    public const string surveyFile = "survey.txt";
	public const string PrefsFullScreenKey = "IsFullScreen";
    public const string ActiveProfileKey = "HGActiveProfile";

    public const string RuTag = "ru";
    public const string EnTag = "en";
    public const string SpaTag = "spa";
	public const string musicSourceTag = "musicSource";
	public const string soundSourceTag = "soundsSource";

	/// <summary>
	/// Held until RemoveDraggableSprite deletes it and clears the field.
	/// </summary>
	public static PackedSprite DraggableSprite;

    private bool initialized = false;

	private static User currentUser;
	
	public static bool DialogIsVisible = false;
	public static bool IsDragListItemState = false;
	/// <summary>
	/// Cached copy of the mode; GetGameMode refreshes it from the scene controller on each call.
	/// </summary>
	public static SearchHelper.SearchMode SearchMode = SearchHelper.SearchMode.None;

    public static string currentUserName = null;
	public static string savedLevelName = "Scene1";

	public static bool isFullScreen = true;
	public static bool useNativeCursor = false;
	
	public static int ResolutionWidth = 1024;
	public static int ResolutionHeight = 768;
	
	/// <summary>
	/// UserLanguage reads only uLangStr, so until its setter runs it returns English while ulang
	/// still holds Russian.
	/// </summary>
	public static LocalizarionLanguage ulang = LocalizarionLanguage.Russian;
	public static string uLangStr = "English";
	public static User[] allUsers = new User[3];
	
	public static int SceneStage = 0;

	public static event HintCountDelegate HintCountChanged;

	private static float nMusicVolume = 0.5f;
	private static float nSoundVolume = 0.5f;

	public static int HintCount = 0;
	private static int tagVariable1 = 0;
	private static int tagVariable2 = 0;
	private static int tagVariable3 = 0;

	private static  string lastLevelName = string.Empty;

    #region GLOBALS

	public static string ObjName(Vector2 pos)
    {
        return Globals.GetObjectNameFromScreenPoint(Camera.main, pos);
    }
	
	/// <summary>
	/// Casts through object so any T can be asked for; when nothing is found, a reference type T
	/// comes back null.
	/// </summary>
	public static T FindObjectOfType<T>()
	{
		return (T)(object)FindObjectOfType(typeof(T));
	}
	
	/// <summary>
	/// FindSceneObjectsOfType returns scene objects only, not assets such as prefabs.
	/// </summary>
	public static T[] FindObjectsOfType<T>()
	{
		return (T[])(object)FindSceneObjectsOfType(typeof(T));
	}
	
	/// <summary>
	/// A missing key reads as 1, so fullscreen defaults to true; only a stored 0 gives false.
	/// </summary>
	public static bool GetFullScreen()
	{
		int IsFullScreen = PlayerPrefs.GetInt(Globals.PrefsFullScreenKey, 1);
		if (IsFullScreen == 0)
		{
			return false;
		}
		
		return true;
	}
	
	public static void SetFullScreen(bool bVal)
	{
		if (bVal)
		{
			PlayerPrefs.SetInt(Globals.PrefsFullScreenKey, 1);
		}
		else
		{
			PlayerPrefs.SetInt(Globals.PrefsFullScreenKey, 0);
		}
	}
	
	void Initialize()
    {
        initialized = true;
    }

    void Update()
    {
        if (!initialized) Initialize();
    }
	
	#endregion
	
	public static LocalizarionLanguage UserLanguage 
	{
		get 
		{
			// Null or empty resets to English; Enum.Parse throws for a name that is not a
			// LocalizarionLanguage member.
			if (string.IsNullOrEmpty(uLangStr))
			{
				uLangStr = "English";
			}
			return (LocalizarionLanguage)Enum.Parse(typeof(LocalizarionLanguage), uLangStr);
		}
		
		set 
		{
			ulang = value;
			uLangStr = value.ToString();
		}
	}

	public static User GetCurrentUser()
	{
		return currentUser;
	}

	public static void SetCurrentUser(User u)
	{
		currentUser = u;
		// FindObjectsOfType finds only active objects, so inactive listeners are not told of the
		// change.
		var actionListeners = FindObjectsOfType(typeof(CurrentUserChangedListener));	

		for (int i=0; i < actionListeners.Length; i++)
		{
			(actionListeners[i] as CurrentUserChangedListener).UserChangedAction(currentUser);
		}		
	}

    #region PACKED OBJECT

    public static void RemoveDraggableSprite()
    {
        // Nulling the field after destruction makes a second call a no-op.
        if (DraggableSprite != null)
        {
            DraggableSprite.Delete();
            DestroyImmediate(DraggableSprite.gameObject);

            DraggableSprite = null;
        }
    }

    #endregion

    #region COLLIDER

	public static string GetObjectNameFromScreenPoint(Camera cam, Vector2 pos)
	{
        var ray = cam.ScreenPointToRay(pos);
	    
		RaycastHit hit;
		// Physics.Raycast reports only the nearest hit; null means the ray hit nothing.
		if (Physics.Raycast(ray, out hit))
		{
			return hit.collider.gameObject.name;
		}
		
		return null;
	}
		
	
	public static GameObject GetObjectFromScreenPoint(Camera cam, Vector2 pos)
	{
		var ray = cam.ScreenPointToRay(pos);
		
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			return hit.collider.gameObject;
		}
		
		return null;
	}

    #endregion



    #region LANGUAGE

	/// <summary>
	/// Shows the objects tagged for the given language and hides those of the other two; a language
	/// outside the three cases changes nothing.
	/// </summary>
	public static void SetActiveObjectsForLanguage(LocalizarionLanguage lang)
	{
		GameObject[] russianObjects = GameObject.FindGameObjectsWithTag("rus");
		GameObject[] englishObjects = GameObject.FindGameObjectsWithTag("eng");
		GameObject[] spanishObjects = GameObject.FindGameObjectsWithTag(Globals.SpaTag);
		
		switch (lang)
		{
		case LocalizarionLanguage.Russian:
			SetActiveObjectArray(russianObjects, true);
			SetActiveObjectArray(englishObjects, false);
			SetActiveObjectArray(spanishObjects, false);
			break;
		case LocalizarionLanguage.English:
			SetActiveObjectArray(russianObjects, false);
			SetActiveObjectArray(englishObjects, true);
			SetActiveObjectArray(spanishObjects, false);
			break;
		case LocalizarionLanguage.Espanian:
			SetActiveObjectArray(russianObjects, false);
			SetActiveObjectArray(englishObjects, false);
			SetActiveObjectArray(spanishObjects, true);
			break;
		}	
	}

	private static void SetActiveObjectArray(GameObject[] objects, bool state)
	{
		foreach(GameObject obj in objects)
		{
			obj.SetActiveRecursively( state);	
		}
	}

    #endregion

    #region get object name
	
	/// <summary>
	/// Unlike GetObjectNameFromScreenPoint, every collider along the ray is checked, so a match
	/// behind another object still returns true; NameExistsInColliders below does the same.
	/// </summary>
	public static bool NameExistInColliders(Camera cam, Vector2 pos, string targetName)
	{
        var ray = cam.ScreenPointToRay(pos);
	    
        RaycastHit[] hits = Physics.RaycastAll(ray);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.gameObject.name == targetName)
            {
                return true;
            }
        }

		return false;
	}

    public static bool NameExistsInColliders(Camera cam, Vector2 mousePos, string targetName)
    {
        var ray = cam.ScreenPointToRay(mousePos);

        RaycastHit[] hits = Physics.RaycastAll(ray);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.gameObject.name == targetName)
            {
                return true;
            }
        }

        return false;
    }

	#endregion

    #region VOLUME

	/// <summary>
	/// The value is stored even when no tagged source exists, so GetMusic still reflects it;
	/// SetSound works the same way.
	/// </summary>
	public static void SetMusic(float val)
	{
		nMusicVolume = val;
		GameObject obj = GameObject.FindGameObjectWithTag(Globals.musicSourceTag);
		if (obj != null)
		{
			AudioSource source = obj.GetComponent<AudioSource>();
			if (source != null)
			{
				source.volume = nMusicVolume;
			}
		}
	}
	
	public static float GetMusic()
	{
		return nMusicVolume;
	}
	
	public static void SetSound(float val)
	{
		nSoundVolume = val;
		GameObject obj = GameObject.FindGameObjectWithTag(Globals.soundSourceTag);
		if (obj != null)
		{
			AudioSource source = obj.GetComponent<AudioSource>();
			if (source != null)
			{
				source.volume = nSoundVolume;
			}
		}
	}
	
	public static float GetSound()
	{
		return nSoundVolume;
	}	

    #endregion

    #region HINTCOUNT

	/// <summary>
	/// After the count changes, listeners are updated in this order: the static HintCountChanged
	/// event, every HintCountText, every HintCountTextNew, then Instance.H2HintCountChnaged.
	/// Reading Instance creates a Globals object if the scene has none. A negative incr lowers the
	/// count.
	/// </summary>
	public static void IncrementHintCount(int incr)
	{
		HintCount += incr;	
		
		if (HintCountChanged != null)
		{
			HintCountChanged(null, new HintCountEventArgs(HintCount));
		}
		
		HintCountText[] hintCountOnBlacks = (HintCountText[])FindObjectsOfType(typeof(HintCountText));
		
		for (int i=0; i < hintCountOnBlacks.Length; i++)
		{
			hintCountOnBlacks[i].SetHintCount(HintCount);
		}
		
		var hintCountNew = FindObjectsOfType(typeof(HintCountTextNew)) as HintCountTextNew[];
		
		for (int i=0; i < hintCountNew.Length; i++)
		{
			hintCountNew[i].SetHintCount(HintCount);
		}

        if (Instance && Instance.H2HintCountChnaged != null)
        {
            Instance.H2HintCountChnaged(null, new HintCountEventArgs(HintCount));
        }
	}

	public static void DecrementHintCount(int decr)
	{
		// No lower bound is applied: with HintCount 0, DecrementHintCount(1) leaves -1 and sends
		// the same four notifications as IncrementHintCount.
		HintCount -= decr;	

		if (HintCountChanged != null)
		{
			HintCountChanged(null, new HintCountEventArgs(HintCount));
		}

		HintCountText[] hintCountOnBlacks = (HintCountText[])FindObjectsOfType(typeof(HintCountText));

		for (int i=0; i < hintCountOnBlacks.Length; i++)
		{
			hintCountOnBlacks[i].SetHintCount(HintCount);
		}
		
		var hintCountNew = FindObjectsOfType(typeof(HintCountTextNew)) as HintCountTextNew[];
		
		for (int i=0; i < hintCountNew.Length; i++)
		{
			hintCountNew[i].SetHintCount(HintCount);
		}

        if (Instance && Instance.H2HintCountChnaged != null)
        {
            Instance.H2HintCountChnaged(null, new HintCountEventArgs(HintCount));
        }
	}
	
	public static int GetHintCount()
	{
		return HintCount;	
	}

    #endregion

    #region SET CURRENT USER NAME

	/// <summary>
	/// Replaces null and whitespace-only names, e.g. "  " becomes defaultStr; other names are kept
	/// as they are, untrimmed.
	/// </summary>
	public static void SetNameIfNullOrWhiteSpace(string defaultStr)
	{
		if (currentUserName == null)
		{
			currentUserName = defaultStr;
		}
		else
		if (currentUserName.Trim() == string.Empty)
		{
			currentUserName = defaultStr;
		}		
	}

	#endregion
	
	/// <summary>
	/// A non-null name like "Menu" becomes "Scene1" while "Scene3" is kept; a null name is left
	/// null.
	/// </summary>
	public static void CorrectSceneName()
	{
		if (savedLevelName != null)
		{
			if (!savedLevelName.StartsWith("Scene"))
			{
				savedLevelName = "Scene1";
			}
		}
	}
	
	/// <summary>
	/// Writes both the cached SearchMode and the controller's SearchHelper; with no scn_controller
	/// in the scene, one is created on a new "Scene Controller" object.
	/// </summary>
	public static void SetGameMode(SearchHelper.SearchMode mode)
	{
		SearchMode = mode;
		scn_controller controller = Globals.FindObjectOfType<scn_controller>();
		
		if (controller != null)
		{
			if (controller.SearchHelper == null)
				controller.SearchHelper = new SearchHelper(-1, -2);
			controller.SearchHelper.Mode = mode;
		} else 
		{
			GameObject newGameObject = new GameObject("Scene Controller");
			controller = newGameObject.AddComponent< scn_controller >();
			controller.SearchHelper = new SearchHelper(int.MinValue, int.MinValue);
			controller.SearchHelper.Mode = mode;
		}
	}
	
	/// <summary>
	/// Each call searches the scene; when no controller exists, one is created with mode None, so
	/// that first call returns None.
	/// </summary>
	public static SearchHelper.SearchMode GetGameMode()
	{
		scn_controller controller = Globals.FindObjectOfType<scn_controller>();
		
		if (controller != null)
		{
			if (controller.SearchHelper == null)
				controller.SearchHelper = new SearchHelper(-1, -2);
			SearchMode = controller.SearchHelper.Mode;
		} else
		{
			GameObject newGameObject = new GameObject("Scene Controller");
			controller = newGameObject.AddComponent< scn_controller >();
			controller.SearchHelper = new SearchHelper(int.MinValue, int.MinValue);
			controller.SearchHelper.Mode = SearchHelper.SearchMode.None;
			SearchMode = controller.SearchHelper.Mode;
		}
		
		return SearchMode;
	}

	public static int TagVariable1 
	{
		get 
		{
			return tagVariable1; 
		}
		// Every assignment raises TagVariableChanged with a null sender and null args, even when
		// the value is unchanged.
		set 
		{ 
			tagVariable1 = value;
			
			if (TagVariableChanged != null)
			{
				TagVariableChanged(null, null);
			}
		}
	}

	/// <summary>
	/// The observer then receives input positions through OnNext; the result of Subscribe is not
	/// kept.
	/// </summary>
	public static void RegisterInput(IObserver<Vector2> observer)
	{
		MouseInputController.instance.Subscribe(observer);	
	}

	public static event EventHandler TagVariableChanged;

	#region Important music and sound sources
	public static void SetLastLevelName(string llName)
	{
		lastLevelName = llName;	
	}

	/// <summary>
	/// One-shot read: the name is cleared, so a second call returns an empty string until
	/// SetLastLevelName runs again.
	/// </summary>
	public static string GetLastLevelNameAndReset()
	{
		var tmpStr = lastLevelName;
		lastLevelName = string.Empty;

		return tmpStr;
	}
	
	/// <summary>
	/// Looks up the object tagged soundsSource on every access; MusicSource does the same with
	/// musicSource.
	/// </summary>
	public static AudioSource SoundSource
	{
		get
		{
			return GameObject.FindGameObjectWithTag(Globals.soundSourceTag).GetComponent<AudioSource>();
		}			
	}
	
	public static AudioSource MusicSource
	{
		get
		{
	        return GameObject.FindGameObjectWithTag(Globals.musicSourceTag).GetComponent<AudioSource>();
		}		
	}

	#endregion

   #region  H2 object is static

    public GameMode h2GameMode = GameMode.Common;

    /// <summary>
    /// Save and restore pairs nest like a stack; RestoreGameMode with nothing saved leaves
    /// h2GameMode unchanged.
    /// </summary>
    Stack<GameMode> savedGameModes = new Stack<GameMode>();
    
    public HintCountDelegate H2HintCountChnaged; 

    public void SaveGameMode()
    {
        savedGameModes.Push(h2GameMode);
    }

    public void RestoreGameMode()
    {
        if (savedGameModes.Count > 0)
        {
            h2GameMode = savedGameModes.Pop();
        }
    }

    public void SetH2GameMode(GameMode mode, H2Action beforeChange = null)
    {
        // beforeChange runs while the old mode is still set, so it can read that mode through
        // GetH2GameMode.
        if (beforeChange != null)
        {
            beforeChange();
        }

        h2GameMode = mode;
        
    }

    public GameMode GetH2GameMode()
    {
        return h2GameMode;
    }

	public static string LocalizationResourceName
	{
		get
		{
			// Russian maps to locru; every other language, Spanish included, falls back to locen.
			switch(UserLanguage)
			{
				case LocalizarionLanguage.Russian:
                	return "locru";
            	default:
                	return "locen";
            }
        }
    }


    #region SINGLETON

    public static Globals Instance
    {
        get
        {
            // Each access searches the scene; a newly created Globals starts in GameMode.Common
            // with an empty save stack.
            var obj = FindObjectOfType(typeof(Globals)) as Globals;

            if (obj == null)
            {
                 var newGameObject = new GameObject("Globals");
                 obj =  newGameObject.AddComponent<Globals>();
            }

            return obj;
        }
    }

    //proxy method
    public static GameMode gm()
    {
        // Goes through Instance, so it may create a Globals object, and it returns that object's
        // mode rather than a static value.
        return Globals.Instance.GetH2GameMode();
    }

    //proxy method
    public static void setgm(GameMode g)
    {
        Globals.Instance.SetH2GameMode(g, null);
    }

    #endregion

	#endregion

	/// <summary>
	/// Carries the hint count as it stood at the time of the change.
	/// </summary>
	public class HintCountEventArgs : EventArgs
	{
		public int hintCount;
		public HintCountEventArgs(int hc)
		{
			hintCount = hc;
		}
	}
}

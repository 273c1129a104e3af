/*
 * Provides an in-game debug console that the backquote key opens and closes. Update toggles it and
 * submits the typed line on Enter, while OnGUI draws the input field and a scrolling output box on
 * every GUI pass. Submitted text goes to ParseCommand, which dispatches by token count and
 * lower-cased name to the hint-time, level-loading and help handlers. Handlers report back only by
 * writing scrollMessage, which OnGUI displays. While open, the console holds the game in Menu mode
 * and shows the cursor, then restores the saved mode and cursor state on close.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ConsoleWindow : MonoBehaviour {

	public GUIStyle style;
	public GUIStyle textFieldStyle;
	/// <summary>
	/// True while the console is open; OnGUI draws nothing and Update ignores Enter while it is
	/// false.
	/// </summary>
	private bool isConsole = false;
	private Vector2 scrollViewVector = Vector2.zero;
	/// <summary>
	/// Text shown in the output box; Help appends to it, while the other handlers overwrite it.
	/// </summary>
	public string scrollMessage = string.Empty;

	private string consoleCommand = string.Empty;
	/// <summary>
	/// Game mode that was active when the console opened, restored on close; it stays NotSet only
	/// until the first open.
	/// </summary>
	private SearchHelper.SearchMode oldMode = SearchHelper.SearchMode.NotSet;
	/// <summary>
	/// Cursor visibility saved on open, so closing restores the earlier state instead of leaving
	/// the cursor shown.
	/// </summary>
	private bool showCursor = false;

    
    void OnGUI()
    {
        if (isConsole)
        {
            GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
            // Naming the field lets FocusControl below target it, so typed keys reach the console.
            GUI.SetNextControlName("TF");
            consoleCommand = GUI.TextField(new Rect(0, 0, Screen.width, 40), consoleCommand,textFieldStyle);
            // The scroll content is 100 screens tall minus 25, matching the box drawn inside it,
            // so the output area has room to scroll below the 45-pixel input strip.
            scrollViewVector = GUI.BeginScrollView(new Rect(0, 45, Screen.width, Screen.height - 45), scrollViewVector, new Rect(0, 0, Screen.width, Screen.height*100-25));
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height * 100 - 25), scrollMessage,style);
            GUI.EndScrollView();
            GUI.EndGroup();
            // Refocusing on every pass keeps keyboard input in the field, even after clicks in the
            // scroll area.
            GUI.FocusControl("TF");
        }
    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.BackQuote))
		{
			isConsole = !isConsole;
			if(isConsole)
			{
				// Save the current mode and cursor state before overriding them, so the close
				// branch can restore exactly these values.
				oldMode = Globals.GetGameMode();
				showCursor = Screen.showCursor;
				Screen.showCursor = true;
				Globals.SetGameMode(SearchHelper.SearchMode.Menu);
				// Each console session starts with an empty input line.
				consoleCommand = string.Empty;
			}
			else
			{
				Screen.showCursor = showCursor;
				Globals.SetGameMode(oldMode);
			}
		}
		if(isConsole)
		{
			// Either Enter key submits, and the field is cleared afterwards whether or not the
			// command was recognized.
			if(Input.GetKeyUp(KeyCode.Return)|| Input.GetKeyUp(KeyCode.KeypadEnter))
			{
				ParseCommand(consoleCommand);
				consoleCommand = string.Empty;
			}
		}
	}

	private void ParseCommand(string command)
	{
		// Splitting on spaces and tabs with empty entries removed tolerates extra whitespace: '
		// LL   Scene10 ' gives ['LL','Scene10'], and 'll' then selects LoadLevel. Empty input, or
		// three or more tokens, matches neither branch and is ignored.
		var cmdArgs = command.Split(new char[]{' ','\t'},System.StringSplitOptions.RemoveEmptyEntries);
		if(cmdArgs.Length == 2)
		{
			// Command names match case-insensitively; unknown names do nothing and leave the
			// output unchanged.
			switch(cmdArgs[0].Trim().ToLower()) 
			{
				case "sethinttime":
					SetHintTime(cmdArgs[1]);
					break;
				case "sht":
					SetHintTime(cmdArgs[1]);
					break;
				case "loadlevel":
					LoadLevel(cmdArgs[1]);
					break;
				case "ll":
					LoadLevel(cmdArgs[1]);
					break;
				default:
					break;
			}
		}
		else if(cmdArgs.Length == 1)
		{
			switch(cmdArgs[0].Trim().ToLower())
			{
				case "help":
					Help();
					break;
				case "loadnext":
					LoadNext();
					break;
				case "ln":
					LoadNext();
					break;
				default:
					break;
			}
		}				
	}

	/// <summary>
	/// Builds usage text for every command and appends it, so repeated help requests stack up in
	/// the output box.
	/// </summary>
	private void Help()
	{
		var sb = new StringBuilder();
		sb.AppendLine("Console commands:");
		sb.AppendLine("SetHintTime(sht)");
		sb.AppendLine("-->usage: SetHintTime 50   /*sht 50*/");
		sb.AppendLine("=======================================");
		sb.AppendLine("LoadLevel(ll) - load any level");
		sb.AppendLine("-->usage: LoadLevel Scene10  /*ll scene10*/");
		sb.AppendLine("=======================================");
		sb.AppendLine("LoadNext(ln) - load next level");
		sb.AppendLine("-->usage: LoadNext  /*ln*/");
		sb.AppendLine("=======================================");
		sb.AppendLine("***************************************");
        scrollMessage+= sb.ToString();
	}

	private void SetHintTime(string timeString)
	{
		float time = 0;
		// A non-numeric argument prints the help text instead; parsing uses the current culture's
		// number format.
		if(!float.TryParse(timeString,out time))
		{
			Help();
			return;
		}
		// Looks up an active HintBar in the loaded scenes; if there is none, the console reports
		// that and changes nothing.
		HintBar hb = FindObjectOfType(typeof(HintBar)) as HintBar;
		if(hb == null)
		{
			scrollMessage = "Hint bar does not exists." + System.Environment.NewLine;
			return;
		}
		hb.timeToFill = time;
		scrollMessage = "Hint time is: " + time + " seconds." + System.Environment.NewLine;
	}

	private void LoadLevel(string levelName)
	{
		// Only these lower-case names are accepted, and the list is rebuilt on every call.
		List<string> levelNames = new List<string>
		{
			"scene1","scene2","scene3","scene4","scene5","scene6","scene7","scene8","scene8a",
			"scene8b","scene9","scene9a","scene10","scene11","scene12","scene14","scene15","scene16",
			"scene17","scene18","scene18a","scene18b","scene19","scene20","scene21","scene22",
			"scene23","scene24","scene25","scene26","scene27","scene27a","scene27b","scene27c",
			"scene28","scene29","scene30","scene31","scene32","scene32a","scene32b","scene32c",
			"scene33","scene33a","scene34","scene35","scene36","scene37","scene38","scene39",
			"scene40","scene41","scene41a","scene42","scene42a","scene43","scene44","scene45",
			"scene46","scene47","scene48","scene49","scene50","scene51","scene52","scene53",
			"scene54","scene55","scene56","scene56a","scene57","scene58","scene58a","scene59",
			"scene60","scene61","scene62","mainmenu"
		};

		// The argument is trimmed and lower-cased before the check, so 'Scene10' and ' SCENE10'
		// both pass.
		if(!levelNames.Contains(levelName.Trim().ToLower()))
		{
            scrollMessage = "Invalid level name. " + System.Environment.NewLine + "Try again.";
			return;
		}
		levelName = levelName.Trim().ToLower();
		if(levelName == "mainmenu")
		{
			// The menu scene is loaded by its exact-case name instead of going through the prefix
			// rewrite below.
			Application.LoadLevel("MainMenu");
			return;
		}
		// Rebuilds the scene name by capitalising the leading letter, so 'scene8a' becomes
		// 'Scene8a'.
		levelName = "S" + levelName.Substring(1);
		Application.LoadLevel(levelName);
	}

	private void LoadNext()
	{
			// Maps the current scene, matched case-insensitively, to the one that follows it.
			// Lettered branch scenes rejoin the main run: 'scene8a' goes to Scene10, 'scene45'
			// goes to Scene42a and then Scene46, and 'scene62' returns to MainMenu. A scene not
			// listed loads nothing.
			switch(Application.loadedLevelName.Trim().ToLower())
			{
				case "mainmenu":
					Application.LoadLevel("Scene1");
					break;
				case "scene1":
					Application.LoadLevel("Scene2");
					break;
				case "scene2":
					Application.LoadLevel("Scene3");
					break;
				case "scene3":
					Application.LoadLevel("Scene4");
					break;
				case "scene4":
					Application.LoadLevel("Scene5");
					break;
				case "scene5":
					Application.LoadLevel("Scene6");
					break;
				case "scene6":
					Application.LoadLevel("Scene7");
					break;
				case "scene7":
					Application.LoadLevel("Scene8");
					break;
				case "scene8":
					Application.LoadLevel("Scene9");
					break;
				case "scene8a":
					Application.LoadLevel("Scene10");
					break;
				case "scene9a":
					Application.LoadLevel("Scene10");
					break;
				case "scene9":
					Application.LoadLevel("Scene10");
					break;
				case "scene10":
					Application.LoadLevel("Scene11");
					break;
				case "scene11":
					Application.LoadLevel("Scene12");
					break;
				case "scene12":
					Application.LoadLevel("Scene14");
					break;
				case "scene8b":
					Application.LoadLevel("Scene14");
					break;
				case "scene14":
					Application.LoadLevel("Scene15");
					break;
				case "scene15":
					Application.LoadLevel("Scene16");
					break;
				case "scene16":
					Application.LoadLevel("Scene17");
					break;
				case "scene17":
					Application.LoadLevel("Scene18");
					break;
				case "scene18":
					Application.LoadLevel("Scene19");
					break;
				case "scene19":
					Application.LoadLevel("Scene20");
					break;
				case "scene20":
					Application.LoadLevel("Scene21");
					break;
				case "scene21":
					Application.LoadLevel("Scene22");
					break;
				case "scene18a":
					Application.LoadLevel("Scene21");
					break;
				case "scene18b":
					Application.LoadLevel("Scene23");
					break;
				case "scene22":
					Application.LoadLevel("Scene23");
					break;
				case "scene23":
					Application.LoadLevel("Scene24");
					break;
				case "scene24":
					Application.LoadLevel("Scene25");
					break;
				case "scene25":
					Application.LoadLevel("Scene26");
					break;
				case "scene26":
					Application.LoadLevel("Scene27");
					break;
				case "scene27":
					Application.LoadLevel("Scene28");
					break;
				case "scene28":
					Application.LoadLevel("Scene29");
					break;
				case "scene29":
					Application.LoadLevel("Scene30");
					break;
				case "scene30":
					Application.LoadLevel("Scene31");
					break;
				case "scene31":
					Application.LoadLevel("Scene32");
					break;
				case "scene32":
					Application.LoadLevel("Scene33");
					break;
				case "scene33":
					Application.LoadLevel("Scene34");
					break;
				case "scene34":
					Application.LoadLevel("Scene35");
					break;
				case "scene35":
					Application.LoadLevel("Scene36");
					break;
				case "scene36":
					Application.LoadLevel("Scene37");
					break;
				case "scene37":
					Application.LoadLevel("Scene38");
					break;
				case "scene38":
						Application.LoadLevel("Scene39");
					break;
				case "scene39":
						Application.LoadLevel("Scene40");
					break;
				case "scene40":
						Application.LoadLevel("Scene41");
					break;
				case "scene41":
						Application.LoadLevel("Scene42");
					break;
				case "scene42":
						Application.LoadLevel("Scene43");
					break;
				case "scene43":
						Application.LoadLevel("Scene44");
					break;
				case "scene44":
						Application.LoadLevel("Scene45");
					break;
				case "scene45":
						Application.LoadLevel("Scene42a");
					break;
				case "scene42a":
						Application.LoadLevel("Scene46");
					break;
				case "scene46":
					Application.LoadLevel("Scene47");
					break;
				case "scene47":
						Application.LoadLevel("Scene48");
					break;
				case "scene48":
						Application.LoadLevel("Scene49");
					break;
				case "scene49":
						Application.LoadLevel("Scene50");
					break;
				case "scene50":
						Application.LoadLevel("Scene51");
					break;
				case "scene51":
						Application.LoadLevel("Scene52");
					break;
				case "scene52":
						Application.LoadLevel("Scene53");
					break;
				case "scene53":
						Application.LoadLevel("Scene54");
					break;
				case "scene54":
						Application.LoadLevel("Scene55");
					break;
				case "scene55":
						Application.LoadLevel("Scene56");
					break;
				case "scene56":
						Application.LoadLevel("Scene57");
					break;
				case "scene57":
						Application.LoadLevel("Scene58");
					break;
				case "scene58":
						Application.LoadLevel("Scene59");
					break;
				case "scene59":
						Application.LoadLevel("Scene60");
					break;
				case "scene60":
						Application.LoadLevel("Scene61");
					break;
				case "scene61":
						Application.LoadLevel("Scene62");
					break;
				case "scene62":
						Application.LoadLevel("MainMenu");
					break;
				case "scene33a":
					Application.LoadLevel("Scene37");
					break;
				case "scene32a":
					Application.LoadLevel("Scene37");
					break;
				case "scene27a":
					Application.LoadLevel("Scene37");
					break;
				case "scene33b":
					Application.LoadLevel("Scene43");
					break;
				case "scene32b":
					Application.LoadLevel("Scene43");
					break;
				case "scene27b":
					Application.LoadLevel("Scene43");
					break;
				case "scene41a":
					Application.LoadLevel("Scene46");
					break;
				case "scene32c":
					Application.LoadLevel("Scene47");
					break;
				case "scene27c":
					Application.LoadLevel("Scene47");
					break;
				case "scene56a":
					Application.LoadLevel("Scene62");
					break;
				case "scene58a":
					Application.LoadLevel("Scene62");
					break;
				default:
					break;
			}
	}
}

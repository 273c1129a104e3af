// The host's part of the game's start: builds the main-menu scene (what the scene file would hold, with
// the fields its inspector sets) on the engine stand-in, then plays it as a player would. All the
// behaviour comes from the game's scripts (MainMenuSystem) and the EZ GUI / EZ Game Saver replacements.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the main-menu scene on fixed coordinates, then drives it with clicks, typing and keys,
/// printing the profile and volume state after each step.
/// </summary>
static class Program
{
	/// <summary>
	/// Shared by Main, Print and BuildMainMenu; Print still checks it for null and then shows
	/// "(menu left)" for the label.
	/// </summary>
	static MainMenuSystem menu;
	/// <summary>
	/// The AudioSources tagged soundsSource and musicSource; Print reports their volumes, so the
	/// slider clicks show up in the log.
	/// </summary>
	static AudioSource sound, music;

	/// <summary>
	/// The order matters: StandIn.Reset comes before the scene is built, and two frames pass before
	/// the first print and click.
	/// </summary>
	static void Main()
	{
		StandIn.Reset();
		BuildMainMenu();
		StandIn.Frames(2);
		Print("menu open");

		Click(menu.englishElements[2]);                   // Change name
		Click(menu.profileTexts[1]);                      // the second slot
		Print("slot 2 selected");
		Click(menu.englishElements[10]);                  // New
		// The five backspaces erase up to five characters already in the field before the new name
		// is typed.
		StandIn.Type(new string('\b', 5) + "Alice");
		StandIn.Frame();
		StandIn.PressKey(KeyCode.Return);
		Print("name typed, Enter");
		Click(menu.englishElements[12]);                  // Back
		Print("back");

		Click(menu.englishElements[0]);                   // Options
		// The sliders are 200 units wide and centred at x 0, so a click 50 to the left lands at x
		// -50, a quarter of the width left of centre. The music click lands at x 50, so the two
		// volumes should end up different.
		StandIn.Click(StandIn.ScreenPointOf(menu.soundSlider.gameObject) + new Vector2(-50, 0));
		StandIn.Click(StandIn.ScreenPointOf(menu.musicSlider.gameObject) + new Vector2(50, 0));
		Click(menu.englishElements[9]);                   // OK
		Print("volumes set");

		Click(menu.englishElements[1]);                   // Start Game
		Print("Start Game");
		// Writes the first exception collected during the run and exits with code 1; otherwise
		// Main returns normally.
		if (StandIn.Exceptions.Count > 0) { Console.WriteLine(StandIn.Exceptions[0]); Environment.Exit(1); }
	}

	static void Print(string step)
	{
		// The step label is padded to 18 characters, left-aligned, and both volumes show two
		// decimals, for example 0.50.
		Console.WriteLine("{0,-18} profile {1} \"{2}\", label \"{3}\", level \"{4}\", sound {5:0.00}, music {6:0.00}",
			step + ":", SaveGameMaster.GetActiveProfile(), Globals.currentUserName, menu == null ? "(menu left)" : menu.profileText.Text,
			Application.loadedLevelName, sound.volume, music.volume);
	}

	/// <summary>
	/// Clicks at the screen point of the object's position, which is the centre of the collider Box
	/// gave it.
	/// </summary>
	static void Click(GameObject go) { StandIn.Click(StandIn.ScreenPointOf(go)); }

	/// <summary>
	/// Places a named object at (x, y, 0) under parent, with a box collider 40 high, 1 deep and
	/// width wide, so a click near that point hits it.
	/// </summary>
	static GameObject Box(string name, float x, float y, Transform parent, float width = 40)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(width, 40, 1);
		return go;
	}

	/// <summary>
	/// Sets the inspector-style fields MainMenuSystem reads, putting every clickable object on the
	/// z = 0 plane that the camera at z -10 looks at.
	/// </summary>
	static void BuildMainMenu()
	{
		var camera = new GameObject("Main Camera").AddComponent<Camera>();    // 1 unit = 1 pixel
		camera.gameObject.tag = "MainCamera";
		camera.orthographicSize = Screen.height / 2f;
		camera.transform.position = new Vector3(0, 0, -10);
		new GameObject("Globals").AddComponent<Globals>();
		// The Globals fields kept by the save manager, as "Class.field" names.
		new GameObject("SaveGameManager").AddComponent<SaveGameManager>().savedFields = new[] {
			"Globals.currentUserName", "Globals.savedLevelName", "Globals.HintCount",
			"Globals.nSoundVolume", "Globals.nMusicVolume", "Globals.uLangStr" };
		sound = new GameObject("Sounds") { tag = "soundsSource" }.AddComponent<AudioSource>();
		music = new GameObject("Music") { tag = "musicSource" }.AddComponent<AudioSource>();

		menu = new GameObject("MainMenu").AddComponent<MainMenuSystem>();
		menu.optionsPanel = new GameObject("OptionsPanel").AddComponent<UIPanel>();
		menu.namePanel = new GameObject("NamePanel").AddComponent<UIPanel>();
		Transform options = menu.optionsPanel.transform, names = menu.namePanel.transform;
		menu.optionsBackground = Box("OptionsBackground", 0, 600, options).AddComponent<SpriteBase>();
		menu.namePanelBackground = Box("NameBackground", 100, 600, names).AddComponent<SpriteBase>();
		// the English menu elements, in MainMenuSystem.LocalizableMenuElement order
		int[] buttons = { 0, 1, 2, 7, 8, 9, 10, 11, 12, 14 }, inOptions = { 4, 5, 6, 7, 8, 9, 13 }, inNames = { 10, 11, 12 };
		menu.englishElements = new GameObject[16];
		// Element i sits at x = -480 + 60i on y 330: element 0 at -480 and element 15 at 420. At
		// 40 wide they leave 20-unit gaps, so each click hits one element. Options and name
		// elements become children of their panels; the rest stay at the root.
		for (int i = 0; i < 16; i++)
		{
			var go = menu.englishElements[i] = Box("en" + i, -480 + 60 * i, 330,
				inOptions.Contains(i) ? options : inNames.Contains(i) ? names : null);
			// Only the indices in buttons get a UIButton; the others are plain sprites.
			if (buttons.Contains(i)) go.AddComponent<UIButton>(); else go.AddComponent<SpriteBase>();
		}
		menu.profileText = new GameObject("ProfileLabel").AddComponent<SpriteText>();
		menu.profileTexts = new GameObject[3];
		menu.pointersPosition = new Vector3[3];
		// The three slots sit at y 100, 40 and -20. Their pointer positions use the same heights,
		// 60 units to the left at x -260.
		for (int i = 0; i < 3; i++)
		{
			menu.profileTexts[i] = Box("Profile" + i, -200, 100 - 60 * i, names);
			menu.profileTexts[i].AddComponent<SpriteText>();
			menu.pointersPosition[i] = new Vector3(-260, 100 - 60 * i, 0);
		}
		menu.pointer = new GameObject("Pointer");
		menu.pointer.transform.parent = names;
		menu.inputProfile = Box("InputProfile", 0, 0, names).AddComponent<UITextField>();
		// Reuses the box's own collider, so the activator is a clickable area beside the input
		// field.
		menu.keyboardActivator = Box("KeyboardActivator", 100, 0, names).GetComponent<Collider>();
		menu.soundSlider = Box("SoundSlider", 0, -150, options, 200).AddComponent<UISlider>();
		menu.musicSlider = Box("MusicSlider", 0, -200, options, 200).AddComponent<UISlider>();
		// Six language flags at x -150, -90, …, 150 on y -250, all inside the options panel.
		menu.flags = Enumerable.Range(0, 6).Select(i => Box("Flag" + i, -150 + 60 * i, -250, options).AddComponent<UIRadioBtn>()).ToArray();
		menu.fullScreenCheckBox = Box("FullScreen", 300, -250, options).AddComponent<UIStateToggleBtn>();
	}
}

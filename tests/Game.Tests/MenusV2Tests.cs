/*
 * Builds the Hildegard main menu, the desktop and mobile in-game menus and a console level in
 * code, registers them with StandIn as levels or prefabs, then drives clicks, key presses, typing
 * and frames against them and checks the statics in Globals and HGSaver. Every test calls Reset
 * first, which clears StandIn, restarts the statics and registers BuildMainMenu as the "MainMenu"
 * level. LoadMainMenu loads that level, runs two frames and rebuilds a MainMenu view through
 * FindMainMenu, so a test reads the live component's fields. NewRun stands for a restart: statics
 * go back to their start values and HGSaver's object is destroyed, so later checks see only what
 * saved state brings back.
 */
using UnityEngine;
using Xunit;

// Issue 4: HGSaver, the Hildegard main menu (v2), its profiles and options, the two in-game menus and the
// console's save/load. Each test builds the scene's objects in code and plays it through StandIn.
public class MenusV2Tests
{
	// ---- scenes ----

	// What the Hildegard main menu scene holds. Element indices as HildegardGameMenu reads them:
	// 0 Options, 1 Start, 2 ChangeName, 3 GameName, 4 Sound, 5 Music, 6 Language, 7 Credits, 8 Help, 9 Ok,
	// 10 New, 11 Delete, 12 Back, 13 Fullscreen, 14 Quit, 15 HardwareMouse.
	class MainMenu
	{
		/// <summary>
		/// Filled either by BuildMainMenu from the objects it creates or by FindMainMenu from the
		/// component's own fields; both paths set the same members.
		/// </summary>
		public HildegardGameMenu menu;
		public GameObject[] en, ru;
		public SpriteText currentUserName, badNameText;
		/// <summary>
		/// The three arrays start at length 3 because both builders fill slotTexts by index 0 to 2;
		/// FindMainMenu replaces slots and flags with the component's own arrays.
		/// </summary>
		public Collider[] slots = new Collider[3];
		public SpriteText[] slotTexts = new SpriteText[3];
		public GameObject selector;
		public UITextField nameBox;
		public UISlider sound, music;
		public UIRadioBtn[] flags = new UIRadioBtn[6];
		public UIStateToggleBtn fullScreen, hardwareMouse;
	}

	/// <summary>
	/// Builds the scene and wires HildegardGameMenu's fields to it; Reset registers it for
	/// "MainMenu", so it runs again on each load of that name and every load gets fresh objects.
	/// </summary>
	static MainMenu BuildMainMenu()
	{
		TestScene.NewCamera("Main Camera", "MainCamera");
		// The profile test's slot clicks go through this controller, so the scene needs one.
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		var s = new MainMenu();
		var optionsPanel = new GameObject("Options Panel").AddComponent<UIPanel>();
		var namePanel = new GameObject("Name Panel").AddComponent<UIPanel>();
		Transform op = optionsPanel.transform, np = namePanel.transform;
		// Both language sets are built at the same coordinates under the same panels, so only
		// which set the menu shows tells them apart.
		s.en = Elements("en", op, np);
		s.ru = Elements("ru", op, np);
		s.currentUserName = new GameObject("Current User").AddComponent<SpriteText>();

		var selectorPositions = new Vector3[3];
		for (int i = 0; i < 3; i++)
		{
			// Slots stack down from y 150 in steps of 60: slot 0 at 150, slot 1 at 90, slot 2 at
			// 30; the selector positions use the same y at x -60, so the selector lines up with
			// each slot.
			s.slots[i] = TestScene.Box("Slot " + i, 0, 150 - 60 * i, 40, np).GetComponent<Collider>();
			var label = new GameObject("Name " + i);
			label.transform.parent = np;
			s.slotTexts[i] = label.AddComponent<SpriteText>();
			selectorPositions[i] = new Vector3(-60, 150 - 60 * i, 0);
		}
		s.selector = new GameObject("Selector");
		s.selector.transform.parent = np;
		// The name box sits at y -60, below the lowest slot at 30.
		s.nameBox = TestScene.Box<UITextField>("Name Box", 0, -60, 40, np);
		var badName = new GameObject("Bad Name");
		badName.transform.parent = np;
		s.badNameText = badName.AddComponent<SpriteText>();

		s.sound = TestScene.Box<UISlider>("Sound Slider", 0, 150, 20, op);
		// Widened to 200 so a click off the centre lands inside the slider; the options test
		// clicks 60 right of centre, which is 160 of 200, the 0.8 it expects.
		s.sound.GetComponent<BoxCollider>().size = new Vector3(200, 20, 1);
		s.music = TestScene.Box<UISlider>("Music Slider", 0, 100, 20, op);
		s.music.GetComponent<BoxCollider>().size = new Vector3(200, 20, 1);
		// Flags run from x -250 to 250 in steps of 100; flag 5, the rightmost, is the one the
		// options test clicks for Russian.
		for (int i = 0; i < 6; i++)
			s.flags[i] = TestScene.Box<UIRadioBtn>("Flag " + i, -250 + 100 * i, 40, 40, op);
		s.fullScreen = TestScene.Box<UIStateToggleBtn>("Full Screen", -100, -20, 40, op);
		s.hardwareMouse = TestScene.Box<UIStateToggleBtn>("Hardware Mouse", 100, -20, 40, op);

		s.menu = new GameObject("Hildegard Game Menu").AddComponent<HildegardGameMenu>();
		HildegardGameMenu m = s.menu;
		m.landscapeObjects = new GameObject[0];
		// The four unused languages share one empty array.
		m.hermanElements = m.espanianElements = m.frenchElements = m.italianElements = new GameObject[0];
		m.englishElements = s.en;
		m.russianElements = s.ru;
		m.currentUserName = s.currentUserName;
		m.badNameText = s.badNameText;
		m.soundSlider = s.sound;
		m.musicSlider = s.music;
		m.userNameSelector = s.selector;
		m.userNameSelectorPositions = selectorPositions;
		// userNames holds the label objects, not their SpriteText components, so FindMainMenu goes
		// back through GetComponent to read the names.
		m.userNames = new GameObject[] { s.slotTexts[0].gameObject, s.slotTexts[1].gameObject, s.slotTexts[2].gameObject };
		m.userNameTextBox = s.nameBox;
		m.flags = s.flags;
		m.optionsPanel = optionsPanel;
		m.namePanel = namePanel;
		m.optionsPanelBackground = Sprite("Options Background", op);
		m.namePanelBackground = Sprite("Name Background", np);
		// The slot colliders double as the menu's textBoxColliders, which the profile test clicks
		// to pick a profile.
		m.textBoxColliders = s.slots;
		m.fullScreenCheckBox = s.fullScreen;
		m.hardwareMouseEnabledCheckBox = s.hardwareMouse;
		return s;
	}

	// One language's buttons and sprites: the main page's at the left, the options' and profiles' in their panels.
	static GameObject[] Elements(string lang, Transform options, Transform names)
	{
		// Sixteen entries, one per index listed above MainMenu; a null parent puts Options, Start,
		// Change Name, Quit and the Game Name sprite at the scene root, outside both panels.
		var e = new GameObject[16];
		e[0] = Button(lang + " Options", -400, 200, null);
		e[1] = Button(lang + " Start", -400, 150, null);
		e[2] = Button(lang + " Change Name", -400, 100, null);
		e[3] = Sprite(lang + " Game Name", null).gameObject;
		e[4] = Sprite(lang + " Sound", options).gameObject;
		e[5] = Sprite(lang + " Music", options).gameObject;
		e[6] = Sprite(lang + " Language", options).gameObject;
		e[7] = Button(lang + " Credits", 100, -200, options);
		e[8] = Button(lang + " Help", 200, -200, options);
		e[9] = Button(lang + " Ok", 300, -200, options);
		e[10] = Button(lang + " New", 100, -250, names);
		e[11] = Button(lang + " Delete", 200, -250, names);
		e[12] = Button(lang + " Back", 300, -250, names);
		e[13] = Sprite(lang + " Fullscreen", options).gameObject;
		e[14] = Button(lang + " Quit", -400, 50, null);
		e[15] = Sprite(lang + " Hardware Mouse", options).gameObject;
		return e;
	}

	/// <summary>
	/// A TestScene box carrying a UIButton, returned as its GameObject so it can go straight into
	/// the element arrays.
	/// </summary>
	static GameObject Button(string name, float x, float y, Transform parent)
	{
		return TestScene.Box<UIButton>(name, x, y, 40, parent).gameObject;
	}

	/// <summary>
	/// Returned as SpriteBase so the same helper fills element arrays and the panel backgrounds.
	/// </summary>
	static SpriteBase Sprite(string name, Transform parent)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		return go.AddComponent<PackedSprite>();
	}

	/// <summary>
	/// The English button at an element index; Reset sets English, and the options test switches to
	/// s.ru after choosing Russian.
	/// </summary>
	static UIButton En(MainMenu s, int index)
	{
		return s.en[index].GetComponent<UIButton>();
	}

	// A fresh engine and the game's statics as a new run starts them.
	static void Reset()
	{
		StandIn.Reset();
		Quest.Destroy();
		NewRunStatics();
		// The 0.5 volumes are what the options test expects the sound slider to show before it is
		// moved.
		Globals.SetSound(0.5f);
		Globals.SetMusic(0.5f);
		Globals.UserLanguage = LocalizarionLanguage.English;
		Globals.useNativeCursor = false;
		// Registered on every Reset, so each test starts with the level builder in place.
		StandIn.RegisterLevel("MainMenu", () => BuildMainMenu());
	}

	// A new run of the game: the statics start again, only PlayerPrefs are kept.
	static void NewRunStatics()
	{
		Globals.SearchMode = SearchHelper.SearchMode.None;
		// Profile 0 and a null name, so any profile or name seen after a load has to come from
		// saved data.
		HGSaver.currentProfileNumber = 0;
		Globals.currentUserName = null;
		Globals.savedLevelName = "Scene1";
		Globals.HintCount = 0;
		// The mobile activator's visibility flag is static, so it would carry over from one test
		// to the next without this.
		GameMenuActivator.MenuIsVisible = false;
	}

	static MainMenu LoadMainMenu()
	{
		Application.LoadLevel("MainMenu");
		// Two frames run after the load before the scene is read; the tests expect the header name
		// and the shown language to be in place by then.
		StandIn.Frames(2);
		return FindMainMenu();
	}

	// The main menu scene just built by the level builder, found back through its component.
	static MainMenu FindMainMenu()
	{
		var s = new MainMenu();
		// Each load builds exactly one HildegardGameMenu, so FindObjectOfType has only one to
		// return.
		s.menu = (HildegardGameMenu)Object.FindObjectOfType(typeof(HildegardGameMenu));
		s.en = s.menu.englishElements;
		s.ru = s.menu.russianElements;
		s.currentUserName = s.menu.currentUserName;
		s.badNameText = s.menu.badNameText;
		s.slots = s.menu.textBoxColliders;
		for (int i = 0; i < 3; i++)
			s.slotTexts[i] = s.menu.userNames[i].GetComponent<SpriteText>();
		s.selector = s.menu.userNameSelector;
		s.nameBox = s.menu.userNameTextBox;
		s.sound = s.menu.soundSlider;
		s.music = s.menu.musicSlider;
		s.flags = s.menu.flags;
		s.fullScreen = s.menu.fullScreenCheckBox;
		s.hardwareMouse = s.menu.hardwareMouseEnabledCheckBox;
		return s;
	}

	/// <summary>
	/// DestroyImmediate rather than Destroy, because the lines after NewRun run in the same frame
	/// and must not find the old HGSaver object.
	/// </summary>
	static void NewRun()
	{
		NewRunStatics();
		Object.DestroyImmediate(HGSaver.Instance.gameObject);
	}

	/// <summary>
	/// Typed text is checked only after one frame has run, so each typing step is paired with a
	/// frame.
	/// </summary>
	static void TypeAndFrame(string text)
	{
		StandIn.Type(text);
		StandIn.Frame();
	}

	// A game level with the desktop in-game menu: the activator icon top right, the menu from Resources "GameMenu".
	static GameMenuActivatorNew BuildDesktopLevel()
	{
		TestScene.NewCamera("Main Camera", "MainCamera");
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		new GameObject("Scene Controller").AddComponent<scn_controller>();
		// Only the activator is returned; the desktop tests register the "GameMenu" prefab first,
		// and the activator's gameMenu is expected to come from it.
		return TestScene.Box<GameMenuActivatorNew>("Game Menu Activator New", 450, 330, 40);
	}

	// The in-game menu (GameMenuNew or GameMenu) under root. English objects: 0 Menu, 1 Options, 2 Resume, 3 Ok,
	// 4 Cancel, 5 Yes, 6 No, 7 MusicLabel, 8 SoundLabel, 9 QuitWarningText.
	static GameObject[] InGameMenuObjects(GameObject root, out GameObject background, out UISlider sound, out UISlider music)
	{
		// Shared by both in-game menus, so the desktop and mobile tests click the same layout; the
		// sliders are widened to 200 like the main menu's.
		Transform t = root.transform;
		background = new GameObject("Background");
		background.transform.parent = t;
		sound = TestScene.Box<UISlider>("Sound Volume", 0, 100, 20, t);
		sound.GetComponent<BoxCollider>().size = new Vector3(200, 20, 1);
		music = TestScene.Box<UISlider>("Music Volume", 0, 50, 20, t);
		music.GetComponent<BoxCollider>().size = new Vector3(200, 20, 1);
		var e = new GameObject[10];
		e[0] = Button("Menu", 0, 0, t);
		e[1] = Button("Options", 0, -50, t);
		e[2] = Button("Resume", 0, -100, t);
		e[3] = Button("Ok", 0, -150, t);
		e[4] = Button("Cancel", 100, -150, t);
		e[5] = Button("Yes", -100, -200, t);
		e[6] = Button("No", 100, -200, t);
		e[7] = Sprite("Music Label", t).gameObject;
		e[8] = Sprite("Sound Label", t).gameObject;
		// The quit warning is a SpriteText object, not a PackedSprite, so it is built by hand
		// instead of through Sprite.
		var warning = new GameObject("Quit Warning");
		warning.transform.parent = t;
		warning.AddComponent<SpriteText>();
		e[9] = warning;
		return e;
	}

	/// <summary>
	/// Makes the prefab registered as "GameMenu"; only the English objects are filled, which
	/// matches the English that Reset sets.
	/// </summary>
	static GameMenuNew MakeGameMenuPrefab()
	{
		GameObject root = StandIn.NewPrefab("GameMenu");
		GameObject background;
		UISlider sound, music;
		GameObject[] e = InGameMenuObjects(root, out background, out sound, out music);
		var menu = root.AddComponent<GameMenuNew>();
		menu.background = background;
		menu.soundVolumeSlider = sound;
		menu.musicVolumeSlider = music;
		menu.englishObjects = e;
		menu.russianObjects = menu.espanianObjects = menu.italianObjects = menu.frenchObjects = menu.germanObjects = new GameObject[0];
		return menu;
	}

	static bool Shown(GameObject go)
	{
		// activeInHierarchy counts an object as hidden when any parent is inactive, and null
		// counts as hidden too.
		return go != null && go.activeInHierarchy;
	}

	// ---- job 1: main menu v2 ----

	[Fact]
	public void MainMenuV2StartLoadsTheProfilesSavedLevelCreditsAndQuitSaves()
	{
		Reset();
		// a previous run played profile 1 ("Anna") up to Scene12
		HGSaver.currentProfileNumber = 1;
		Globals.currentUserName = "Anna";
		Globals.savedLevelName = "Scene12";
		// Saved under profile 1, so after NewRun the menu has to find profile 1 and Anna from
		// saved data alone.
		HGSaver.Instance.Save();
		NewRun();

		MainMenu s = LoadMainMenu();
		Assert.Equal(1, HGSaver.currentProfileNumber);
		Assert.Equal("Anna", s.currentUserName.Text);
		// Only slot 1 was named; the other two show the default name Player.
		Assert.Equal(new[] { "Player", "Anna", "Player" }, HGSaver.Instance.GetUserNames());
		// No full-screen choice was saved, so this checks that the default is on.
		Assert.True(Screen.fullScreen);

		// Element 1 is Start; it loads the profile's saved level.
		TestScene.ClickOn(En(s, 1));
		Assert.Equal("Scene12", Application.loadedLevelName);

		s = LoadMainMenu();
		// Options comes first because Credits, element 7, sits in the options panel.
		TestScene.ClickOn(En(s, 0));
		TestScene.ClickOn(En(s, 7));
		Assert.Equal("Credits", Application.loadedLevelName);

		s = LoadMainMenu();
		TestScene.ClickOn(En(s, 14));
		Assert.True(StandIn.QuitCalled);
		// Quit saved in the menu: the profile still continues at Scene12, never at "MainMenu"
		NewRun();
		// The profile number is read before Load, since NewRun put it back to 0.
		HGSaver.Instance.ReadCurrentProfileNumber();
		HGSaver.Instance.Load();
		Assert.Equal(1, HGSaver.currentProfileNumber);
		Assert.Equal("Anna", Globals.currentUserName);
		Assert.Equal("Scene12", Globals.savedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 2: profiles v2 ----

	[Fact]
	public void ProfilesV2SelectNewRefusedNameDeleteAndBack()
	{
		Reset();
		MainMenu s = LoadMainMenu();
		// With no saves, the header shows the default name.
		Assert.Equal("Player", s.currentUserName.Text);

		// Change Name, element 2, opens the name panel with its three slots.
		TestScene.ClickOn(En(s, 2));
		Assert.True(Shown(s.slots[2].gameObject));
		Assert.Equal("Player", s.slotTexts[2].Text);

		// select: a click on slot 2 reaches the menu through MouseInputController and H2MouseReceiver
		TestScene.ClickOn(s.slots[2]);
		Assert.Equal(2, HGSaver.currentProfileNumber);
		Assert.Equal(s.menu.userNameSelectorPositions[2], s.selector.transform.localPosition);
		// Arrow keys move the selection by one slot: from 2 up to 1, then down to 2 again.
		StandIn.PressKey(KeyCode.UpArrow);
		Assert.Equal(1, HGSaver.currentProfileNumber);
		StandIn.PressKey(KeyCode.DownArrow);
		Assert.Equal(2, HGSaver.currentProfileNumber);

		// new: the box comes prefilled; erase it, type a name, Enter
		TestScene.ClickOn(En(s, 10));
		Assert.True(Shown(s.nameBox.gameObject));
		Assert.Equal("Player", s.nameBox.Text);
		// Six backspaces erase the six letters of Player, and the trailing newline acts as Enter.
		TypeAndFrame("\b\b\b\b\b\bAnna\n");
		Assert.Equal("Anna", s.slotTexts[2].Text);
		Assert.Equal("Anna", Globals.currentUserName);
		Assert.False(Shown(s.nameBox.gameObject));

		// a name already shown is refused
		StandIn.PressKey(KeyCode.UpArrow);
		// Two Ups from slot 2 reach slot 0, still named Player.
		StandIn.PressKey(KeyCode.UpArrow);
		Assert.Equal(0, HGSaver.currentProfileNumber);
		TestScene.ClickOn(En(s, 10));
		// Anna is already in slot 2, so slot 0 keeps Player and the bad-name text shows.
		TypeAndFrame("\b\b\b\b\b\bAnna\n");
		Assert.True(Shown(s.badNameText.gameObject));
		Assert.Equal("Player", s.slotTexts[0].Text);
		// After the refusal the box still holds Anna, so four backspaces clear it before Bob is
		// typed.
		TypeAndFrame("\b\b\b\bBob\n");
		Assert.Equal("Bob", s.slotTexts[0].Text);
		Assert.False(Shown(s.badNameText.gameObject));

		// delete puts the slot back to its default name
		TestScene.ClickOn(En(s, 11));
		Assert.Equal("Player", s.slotTexts[0].Text);
		Assert.Equal("Player", HGSaver.Instance.GetUserNames()[0]);

		// back to slot 2, Back saves
		TestScene.ClickOn(s.slots[2]);
		Assert.Equal("Anna", Globals.currentUserName);
		// Back, element 12, closes the panel, and the header then shows the selected profile's
		// name.
		TestScene.ClickOn(En(s, 12));
		Assert.False(Shown(s.slots[0].gameObject));
		Assert.Equal("Anna", s.currentUserName.Text);

		// the name typed in slot 2 survives a new run's Load and a profile switch
		NewRun();
		s = LoadMainMenu();
		// After a restart the menu reopens on profile 2 with Anna, so both the selection and the
		// name were saved.
		Assert.Equal(2, HGSaver.currentProfileNumber);
		Assert.Equal("Anna", s.currentUserName.Text);
		TestScene.ClickOn(En(s, 2));
		Assert.Equal(new[] { "Player", "Player", "Anna" }, new[] { s.slotTexts[0].Text, s.slotTexts[1].Text, s.slotTexts[2].Text });
		// Each slot click sets Globals.currentUserName from that slot's stored name.
		TestScene.ClickOn(s.slots[1]);
		Assert.Equal("Player", Globals.currentUserName);
		TestScene.ClickOn(s.slots[2]);
		Assert.Equal("Anna", Globals.currentUserName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 3: options v2 ----

	[Fact]
	public void OptionsV2VolumesLanguageFullScreenAndHardwareMouse()
	{
		Reset();
		var soundSource = new GameObject("Sounds");
		// The tag and DontDestroyOnLoad keep this source through the MainMenu load; its volume is
		// read to see the slider's value applied.
		soundSource.tag = "soundsSource";
		AudioSource sounds = soundSource.AddComponent<AudioSource>();
		Object.DontDestroyOnLoad(soundSource);
		// The cursor's sprites are plain objects, so the test can check that the normal sprite is
		// hidden once the native cursor is on.
		var cursor = new GameObject("Mouse Cursor").AddComponent<MouseCursor>();
		cursor.zoomSprite = new GameObject("Zoom");
		cursor.gearSprite = new GameObject("Gear");
		cursor.normalSprite = new GameObject("Normal");
		Object.DontDestroyOnLoad(cursor.gameObject);
		MainMenu s = LoadMainMenu();

		TestScene.ClickOn(En(s, 0));
		Assert.True(Shown(s.sound.gameObject));
		Assert.Equal(0.5f, s.sound.Value);
		// Pressed matches full screen being on by default.
		Assert.Equal("Pressed", s.fullScreen.StateName);

		// sound slider at 80% of its width
		Vector2 at = StandIn.ScreenPointOf(s.sound.gameObject) + new Vector2(60, 0);
		// Centre plus 60 on a 200-wide slider is 160 of 200, that is 0.8.
		StandIn.Click(at);
		// Compared to two decimal places, since the value comes from a click position.
		Assert.Equal(0.8f, Globals.GetSound(), 2);
		Assert.Equal(0.8f, sounds.volume, 2);

		// hardware mouse on: saved at once, the cursor turns native
		TestScene.ClickOn(s.hardwareMouse);
		Assert.True(Globals.useNativeCursor);
		Assert.True(Screen.showCursor);
		Assert.False(Shown(cursor.normalSprite));

		// language: the Russian flag; the page is now shown in Russian
		TestScene.ClickOn(s.flags[5]);
		Assert.Equal(LocalizarionLanguage.Russian, Globals.UserLanguage);
		// OK is element 9; after the switch only the Russian one is visible.
		Assert.True(Shown(s.ru[9]));
		Assert.False(Shown(s.en[9]));

		// full screen off, then OK (in Russian now)
		TestScene.ClickOn(s.fullScreen);
		// s.ru[9] rather than En(s, 9), because the English OK is hidden now.
		TestScene.ClickOn(s.ru[9]);
		Assert.False(Screen.fullScreen);
		// The default 1 would come back if nothing had been written, so 0 shows that OK stored
		// full screen off.
		Assert.Equal(0, PlayerPrefs.GetInt("IsFullScreen", 1));
		Assert.False(Shown(s.sound.gameObject));

		// a new run gets the profile's options back
		NewRun();
		// The in-memory options go back to the Reset values, so the checks below can pass only
		// through what the profile saved.
		Globals.SetSound(0.5f);
		Globals.UserLanguage = LocalizarionLanguage.English;
		Globals.useNativeCursor = false;
		s = LoadMainMenu();
		Assert.Equal(0.8f, Globals.GetSound(), 2);
		Assert.Equal(LocalizarionLanguage.Russian, Globals.UserLanguage);
		Assert.True(Globals.useNativeCursor);
		Assert.False(Screen.fullScreen);
		// Element 1 in Russian is shown, so the saved language is applied to the page.
		Assert.True(Shown(s.ru[1]));
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 4: in-game menu, desktop ----

	[Fact]
	public void InGameMenuDesktopOpensSetsMenuModeResumesAndQuitsToMainMenu()
	{
		Reset();
		// Registered before the level loads, so the activator's menu can come from this prefab.
		StandIn.RegisterPrefab("GameMenu", MakeGameMenuPrefab());
		StandIn.RegisterLevel("Scene5", () => BuildDesktopLevel());
		// Profile 1 with Anna is saved, so the main menu reached at the end shows her name.
		HGSaver.currentProfileNumber = 1;
		Globals.currentUserName = "Anna";
		HGSaver.Instance.Save();
		Application.LoadLevel("Scene5");
		StandIn.Frames(2);
		// Search is set after the load; opening the menu must switch to Menu and resuming must
		// bring Search back.
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		GameMenuActivatorNew activator = (GameMenuActivatorNew)Object.FindObjectOfType(typeof(GameMenuActivatorNew));
		GameMenuNew menu = activator.gameMenu;
		Assert.NotNull(menu);
		Assert.False(Shown(menu.gameObject));

		// open by a click on the icon
		TestScene.ClickOn(activator);
		Assert.True(activator.menuIsVisible);
		Assert.Equal(SearchHelper.SearchMode.Menu, Globals.GetGameMode());
		Assert.Equal(GameMode.Menu, Globals.gm());
		Assert.True(Shown(menu.ResumeButton.gameObject));

		// resume: the mode comes back (after half a second)
		TestScene.ClickOn(menu.ResumeButton);
		Assert.False(activator.menuIsVisible);
		Assert.False(Shown(menu.gameObject));
		// 0.6 seconds runs past the half-second wait.
		StandIn.RunFor(0.6f);
		Assert.Equal(SearchHelper.SearchMode.Search, Globals.GetGameMode());
		Assert.Equal(GameMode.Common, Globals.gm());

		// open by Escape; options, OK; menu, Yes quits to the main menu after saving
		StandIn.PressKey(KeyCode.Escape);
		Assert.True(activator.menuIsVisible);
		Assert.Equal(SearchHelper.SearchMode.Menu, Globals.GetGameMode());
		Assert.Equal(GameMode.Menu, Globals.gm());
		// Options shows the volume sliders, and OK returns to the page with the Menu button.
		TestScene.ClickOn(menu.OptionsButton);
		Assert.True(Shown(menu.soundVolumeSlider.gameObject));
		TestScene.ClickOn(menu.OkButton);
		Assert.True(Shown(menu.MenuButton.gameObject));
		// Menu asks for confirmation with the quit warning before Yes loads MainMenu.
		TestScene.ClickOn(menu.MenuButton);
		Assert.True(Shown(menu.QuitWarningText.gameObject));
		TestScene.ClickOn(menu.YesButton);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// the saved level is the one left: Start Game continues there
		MainMenu s = FindMainMenu();
		StandIn.Frames(2);
		Assert.Equal("Anna", s.currentUserName.Text);
		// Start goes to Scene5, so leaving by Yes saved the level being played.
		TestScene.ClickOn(En(s, 1));
		Assert.Equal("Scene5", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	/// <summary>
	/// The main camera is moved 2000 units along x, away from the icon, and the click point is
	/// computed through guiCamera, so the click reaches the activator only by picking through its
	/// GUI camera.
	/// </summary>
	[Fact]
	public void InGameMenuDesktopOpensByAClickThroughItsGuiCamera()
	{
		Reset();
		StandIn.RegisterPrefab("GameMenu", MakeGameMenuPrefab());
		GameMenuActivatorNew activator = BuildDesktopLevel();
		activator.guiCamera = TestScene.NewCamera("GUI Camera", "Untagged");
		Camera.main.transform.position = new Vector3(2000, 0, -10);
		StandIn.Frames(2);

		StandIn.Click(StandIn.ScreenPointOf(activator.gameObject, activator.guiCamera));
		Assert.True(activator.menuIsVisible);
	}

	// ---- job 5: in-game menu, mobile ----

	[Fact]
	public void InGameMenuMobileOpensOnTouchOrEscapeAndYesGoesToMainMenu()
	{
		Reset();
		TestScene.NewCamera("Main Camera", "MainCamera");
		var controller = new GameObject("Scene Controller").AddComponent<scn_controller>();
		// TouchController rather than MouseInputController, because the mobile activator is opened
		// by a tap.
		new GameObject("Tap Controller").AddComponent<TouchController>();
		GameMenuActivator activator = TestScene.Box<GameMenuActivator>("Game Menu Activator", 450, 330, 40);
		var root = new GameObject("Game Menu");
		GameObject background;
		UISlider sound, music;
		GameObject[] e = InGameMenuObjects(root, out background, out sound, out music);
		GameMenu menu = root.AddComponent<GameMenu>();
		menu.background = background;
		menu.soundVolumeSlider = sound;
		menu.musicVolumeSlider = music;
		menu.englishObjects = e;
		menu.russianObjects = menu.espanianObjects = menu.italianObjects = menu.frenchObjects = menu.germanObjects = new GameObject[0];
		// The menu root starts inactive, and the activator is given the menu directly instead of
		// through a prefab.
		root.SetActiveRecursively(false);
		activator.gameMenu = menu;
		StandIn.Frames(2);
		// The mode is set on the scene controller's SearchHelper, which the mobile menu changes
		// and restores, unlike the desktop test's Globals.SetGameMode.
		controller.SearchHelper.Mode = SearchHelper.SearchMode.Search;

		// a tap on the icon opens it
		StandIn.Tap(StandIn.ScreenPointOf(activator.gameObject));
		// The tap takes effect only after a frame has run.
		StandIn.Frame();
		Assert.True(GameMenuActivator.MenuIsVisible);
		Assert.Equal(SearchHelper.SearchMode.Menu, controller.SearchHelper.Mode);
		Assert.True(Shown(menu.ResumeButton.gameObject));

		TestScene.ClickOn(menu.ResumeButton);
		Assert.False(GameMenuActivator.MenuIsVisible);
		// Unlike the desktop menu, resuming brings Search back at once, with no wait.
		Assert.Equal(SearchHelper.SearchMode.Search, controller.SearchHelper.Mode);
		Assert.False(Shown(root));

		// Escape opens it; Menu, Yes goes to the main menu
		StandIn.PressKey(KeyCode.Escape);
		Assert.True(GameMenuActivator.MenuIsVisible);
		TestScene.ClickOn(menu.MenuButton);
		TestScene.ClickOn(menu.YesButton);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Leaving for the main menu clears the static flag as well.
		Assert.False(GameMenuActivator.MenuIsVisible);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 6: the console's save and load ----

	[Fact]
	public void H2ConsoleSaveAndLoadGoThroughHGSaver()
	{
		Reset();
		GameObject element = StandIn.NewPrefab("Key");
		// A Key prefab with a 50-wide sprite and an inventory element, so AddToInventory("Key")
		// has something to build.
		element.AddComponent<PackedSprite>().width = 50;
		element.AddComponent<H2InventoryElement>();
		StandIn.RegisterPrefab("Key", element);
		StandIn.RegisterLevel("Scene9", () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			new GameObject("Console").AddComponent<H2Console>();
		});
		// The inventory is instantiated outside any level and reached again through its static
		// Instance.
		GameObject inventory = StandIn.NewPrefab("Inventory");
		inventory.AddComponent<H2Inventory>().viewObjects = new GameObject[0];
		Object.Instantiate(inventory);
		H2Inventory inv = H2Inventory.Instance;
		HGSaver.currentProfileNumber = 1;
		Globals.currentUserName = "Anna";
		// Profile 1 and Anna are set in memory only, without Save, so the console's save has to
		// write them.
		Application.LoadLevel("Scene9");
		StandIn.Frames(2);
		inv.AddToInventory("Key");
		Globals.HintCount = 3;

		// save
		StandIn.PressKey(KeyCode.BackQuote);
		TypeAndFrame("save");
		// The command is typed, a frame runs, then Return runs it.
		StandIn.PressKey(KeyCode.Return);

		// the game goes on, then load brings the saved state back and the saved level
		inv.ClearInventory();
		Globals.HintCount = 0;
		Globals.currentUserName = "Other";
		Globals.savedLevelName = "Scene1";
		// Four backspaces remove "save" before "load" is typed.
		TypeAndFrame("\b\b\b\bload");
		StandIn.PressKey(KeyCode.Return);

		Assert.Equal("Scene9", Application.loadedLevelName);
		// Two loads in all: the test's own load of Scene9, then the one the console's load makes.
		Assert.Equal(2, StandIn.LoadedLevels.Count);
		Assert.Equal("Anna", Globals.currentUserName);
		Assert.Equal(3, Globals.HintCount);
		Assert.Equal("Key;", inv.GetResourceString());
		// Exactly one element, so the load does not duplicate the key.
		Assert.Single(inv.GetComponentsInChildren<H2InventoryElement>());
		Assert.Empty(StandIn.Exceptions);
	}
}

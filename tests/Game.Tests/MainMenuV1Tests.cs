/*
 * Builds the main menu in code with the fields its inspector sets, then drives it with clicks,
 * taps and typing to check profiles, options, language and level loads. BuildMenu gives
 * MainMenuSystem sixteen elements per language in a row, with the options and name elements
 * parented to their panels. It adds sliders, flags, profile slots and the saver's field list.
 * Click finds an English element by its LocalizableMenuElement value. Profiles persist through
 * SaveGameManager.savedFields and the "HGLastProfile" PlayerPrefs key. Later tests build the older
 * NamePanel, the language panels, SelectUserSprite, the sound scripts and MouseCursor on their
 * own.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Main menu v1 (MainMenuSystem, issue 3) and the older menu panels, sound and cursor scripts.
public class MainMenuV1Tests
{
	/// <summary>
	/// Indices of elements that get a UIButton; every other index gets a plain SpriteBase, e.g. 15.
	/// </summary>
	static readonly int[] ButtonIndices = { 0, 1, 2, 7, 8, 9, 10, 11, 12, 14 };
	/// <summary>
	/// Indices parented to the options panel, so they show and hide with it; 7 to 9 are also
	/// buttons.
	/// </summary>
	static readonly int[] OptionsIndices = { 4, 5, 6, 7, 8, 9, 13 };
	/// <summary>
	/// Indices parented to the name panel; an index in neither array stays at the scene root.
	/// </summary>
	static readonly int[] NameIndices = { 10, 11, 12 };

	class Menu
	{
		public MainMenuSystem system;
		public GameObject[] english, russian;
		public AudioSource sound, music;
		/// <summary>
		/// Uses the enum's int value as the index, so the enum order must match the sixteen-element
		/// layout that Elements builds.
		/// </summary>
		public GameObject Button(MainMenuSystem.LocalizableMenuElement e) { return english[(int)e]; }
	}

	/// <summary>
	/// Restores the static Globals fields the menu reads, so one test's profile, language or
	/// volumes do not carry into the next; "Scene1" is where a new profile starts.
	/// </summary>
	static void ResetGlobals()
	{
		Globals.currentUserName = null;
		Globals.savedLevelName = "Scene1";
		Globals.HintCount = 0;
		Globals.uLangStr = "English";
		Globals.useNativeCursor = false;
		Globals.SetSound(0.5f);
		Globals.SetMusic(0.5f);
	}

	// EZ Game Saver's manager as the scenes set it up: the Globals fields kept per profile.
	static void Saver()
	{
		// savedFields names the Globals values to store per profile by "Class.field"; the SaveOp
		// test depends on savedLevelName being among them.
		new GameObject("SaveGameManager").AddComponent<SaveGameManager>().savedFields = new[] {
			"Globals.currentUserName", "Globals.savedLevelName", "Globals.HintCount",
			"Globals.nSoundVolume", "Globals.nMusicVolume", "Globals.uLangStr" };
	}

	static AudioSource Source(string tag)
	{
		var go = new GameObject(tag);
		go.tag = tag;
		var source = go.AddComponent<AudioSource>();
		// The clip is named after the tag, so StandIn.PlayedSounds can tell sources apart, e.g.
		// "musicSourceClip".
		source.clip = new AudioClip { name = tag + "Clip", length = 2 };
		return source;
	}

	// What the main-menu scene holds, with the fields its inspector sets (element i of a language at x = -480 + 60 i).
	static Menu BuildMenu(bool reset = true)
	{
		// With reset false, scene state, globals and saved profiles are kept and only a camera is
		// added, so a menu can be rebuilt after another level ran.
		if (reset)
		{
			TestScene.Reset();
			ResetGlobals();
		}
		else
			TestScene.NewCamera("Main Camera", "MainCamera");
		var m = new Menu();
		new GameObject("Globals").AddComponent<Globals>();
		Saver();
		m.sound = Source("soundsSource");
		m.music = Source("musicSource");
		var mm = m.system = new GameObject("MainMenu").AddComponent<MainMenuSystem>();
		mm.optionsPanel = new GameObject("OptionsPanel").AddComponent<UIPanel>();
		mm.namePanel = new GameObject("NamePanel").AddComponent<UIPanel>();
		Transform options = mm.optionsPanel.transform, names = mm.namePanel.transform;
		mm.optionsBackground = new GameObject("OptionsBackground").AddComponent<SpriteBase>();
		mm.optionsBackground.transform.parent = options;
		mm.namePanelBackground = new GameObject("NameBackground").AddComponent<SpriteBase>();
		mm.namePanelBackground.transform.parent = names;
		m.english = mm.englishElements = Elements("en", options, names);
		m.russian = mm.russianElements = Elements("ru", options, names);
		// The Russian elements start inactive, so English is the shown language until a flag is
		// picked.
		foreach (var go in m.russian)
			go.SetActiveRecursively(false);
		// Element 14 of each language calls OnExitButton by name through the UIButton's method
		// hook.
		foreach (var exit in new[] { m.english[14], m.russian[14] })
		{
			exit.GetComponent<UIButton>().scriptWithMethodToInvoke = mm;
			exit.GetComponent<UIButton>().methodToInvoke = "OnExitButton";
		}
		mm.profileText = new GameObject("ProfileLabel").AddComponent<SpriteText>();
		mm.profileTexts = new GameObject[3];
		mm.pointersPosition = new Vector3[3];
		// Slot i sits at y = 100 - 60 i, e.g. slot 2 at y -20, and its pointer position sits 60 to
		// its left at x -260.
		for (int i = 0; i < 3; i++)
		{
			mm.profileTexts[i] = TestScene.Box<SpriteText>("Profile" + i, -200, 100 - 60 * i, 40, names).gameObject;
			mm.pointersPosition[i] = new Vector3(-260, 100 - 60 * i, 0);
		}
		mm.pointer = new GameObject("Pointer");
		mm.pointer.transform.parent = names;
		mm.inputProfile = TestScene.Box<UITextField>("InputProfile", 0, 0, 40, names);
		mm.keyboardActivator = TestScene.Box("KeyboardActivator", 100, 0, 40, names).GetComponent<Collider>();
		mm.soundSlider = Slider("SoundSlider", -150, options);
		mm.musicSlider = Slider("MusicSlider", -200, options);
		mm.flags = new UIRadioBtn[6];
		for (int i = 0; i < 6; i++)
			mm.flags[i] = TestScene.Box<UIRadioBtn>("Flag" + i, -150 + 60 * i, -250, 40, options);
		mm.fullScreenCheckBox = TestScene.Box<UIStateToggleBtn>("FullScreen", 300, -250, 40, options);
		// Two frames let the menu's Awake and Start run before the first click.
		StandIn.Frames(2);
		return m;
	}

	static GameObject[] Elements(string lang, Transform options, Transform names)
	{
		var elements = new GameObject[16];
		for (int i = 0; i < 16; i++)
		{
			Transform parent = OptionsIndices.Contains(i) ? options : NameIndices.Contains(i) ? names : null;
			// Element i sits at x = -480 + 60 i, y 330, e.g. element 14 at x 360; both languages
			// share positions.
			var go = elements[i] = TestScene.Box(lang + i, -480 + 60 * i, 330, 40, parent);
			if (ButtonIndices.Contains(i)) go.AddComponent<UIButton>(); else go.AddComponent<SpriteBase>();
		}
		return elements;
	}

	static UISlider Slider(string name, float y, Transform parent)
	{
		var slider = TestScene.Box<UISlider>(name, 0, y, 40, parent);
		// The collider is widened to 200 so clicks 50 to either side of the centre still hit the
		// slider.
		slider.GetComponent<BoxCollider>().size = new Vector3(200, 40, 1);
		return slider;
	}

	static void Click(Menu m, MainMenuSystem.LocalizableMenuElement e)
	{
		TestScene.ClickOn(m.Button(e));
	}

	// Select a slot by its name, New, type a name, Enter, Back to the main layer.
	static void CreateProfile(Menu m, int slot, string typed)
	{
		Click(m, MainMenuSystem.LocalizableMenuElement.ChangeNameButton);
		TestScene.ClickOn(m.system.profileTexts[slot]);
		Click(m, MainMenuSystem.LocalizableMenuElement.NewButton);
		// The backspaces clear the field's starting text before the name is typed.
		StandIn.Type(new string('\b', 5) + typed);
		StandIn.Frame();
		// One frame lets the field take the typed text before Return commits it.
		StandIn.PressKey(KeyCode.Return);
		Click(m, MainMenuSystem.LocalizableMenuElement.BackButton);
	}

	[Fact]
	public void StartGameLoadsSceneOneForANewProfile()
	{
		var m = BuildMenu();

		Click(m, MainMenuSystem.LocalizableMenuElement.StartGameButton);

		// With no profile chosen, slot P0 is used and reads "None1"; Start loads savedLevelName,
		// which ResetGlobals set to "Scene1".
		Assert.Equal("None1", m.system.profileText.Text);
		Assert.Equal("Scene1", Application.loadedLevelName);
		Assert.Equal("P0", PlayerPrefs.GetString("HGLastProfile"));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void CreditsLoadsCreditsAndExitQuits()
	{
		var m = BuildMenu();
		Click(m, MainMenuSystem.LocalizableMenuElement.ExitButton);
		// Exit does not take the menu away, so the same menu then goes on to Options and Credits.
		Assert.True(StandIn.QuitCalled);

		Click(m, MainMenuSystem.LocalizableMenuElement.OptionsButton);
		Click(m, MainMenuSystem.LocalizableMenuElement.CreditsButton);

		Assert.Equal("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void ProfileSelectedByClickAndNamedWithEnterShowsOnTheLabel()
	{
		var m = BuildMenu();

		CreateProfile(m, 1, "Alexander");

		Assert.Equal("P1", SaveGameMaster.GetActiveProfile());
		// The stored name keeps only its first five letters: "Alexander" becomes "Alexa".
		Assert.Equal("Alexa", m.system.profileText.Text);
		Assert.Equal(new[] { "None1", "Alexa", "None3" }, m.system.profileTexts.Select(t => t.GetComponent<SpriteText>().Text));
		Assert.Equal(m.system.pointersPosition[1], m.system.pointer.transform.localPosition);
		Assert.Equal("P1", PlayerPrefs.GetString("HGLastProfile"));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void DeleteProfileFreesTheSlotAndNewIsAllowedOnlyOnAFreeSlot()
	{
		var m = BuildMenu();
		CreateProfile(m, 0, "Ann");
		Click(m, MainMenuSystem.LocalizableMenuElement.ChangeNameButton);
		Click(m, MainMenuSystem.LocalizableMenuElement.NewButton);
		// New on the occupied slot 0 leaves the mode at SelectProfile and does not open input.
		Assert.Equal(MainMenuSystem.MainMenuuMode.SelectProfile, m.system.mainMenuMode);

		Click(m, MainMenuSystem.LocalizableMenuElement.DeleteButton);
		Click(m, MainMenuSystem.LocalizableMenuElement.BackButton);

		// After Delete, slot 0 and the label go back to "None1", and New on the freed slot
		// switches to InputProfile.
		Assert.Equal("None1", m.system.profileTexts[0].GetComponent<SpriteText>().Text);
		Assert.Equal("None1", m.system.profileText.Text);
		Click(m, MainMenuSystem.LocalizableMenuElement.ChangeNameButton);
		Click(m, MainMenuSystem.LocalizableMenuElement.NewButton);
		Assert.Equal(MainMenuSystem.MainMenuuMode.InputProfile, m.system.mainMenuMode);
	}

	[Fact]
	public void OptionsSlidersSetTheVolumesOfTheTaggedSources()
	{
		var m = BuildMenu();
		Click(m, MainMenuSystem.LocalizableMenuElement.OptionsButton);

		// On the 200-wide collider, 50 left of centre gives 0.5 - 50/200 = 0.25 for sound, and 50
		// right gives 0.75 for music.
		StandIn.Click(StandIn.ScreenPointOf(m.system.soundSlider.gameObject) + new Vector2(-50, 0));
		StandIn.Click(StandIn.ScreenPointOf(m.system.musicSlider.gameObject) + new Vector2(50, 0));

		Assert.Equal(0.25f, m.sound.volume, 3);
		Assert.Equal(0.75f, m.music.volume, 3);
		Assert.Equal(0.25f, Globals.GetSound(), 3);
		Assert.Equal(0.75f, Globals.GetMusic(), 3);
	}

	[Fact]
	public void LanguageFlagShowsThatLanguagesMenuElements()
	{
		var m = BuildMenu();
		Click(m, MainMenuSystem.LocalizableMenuElement.OptionsButton);

		TestScene.ClickOn(m.system.flags[5]);

		// Flag 5 sets Russian, and the Russian OK button replaces the English one while the
		// options are still open.
		Assert.Equal(LocalizarionLanguage.Russian, Globals.UserLanguage);
		Assert.True(m.russian[(int)MainMenuSystem.LocalizableMenuElement.OkButton].activeInHierarchy);
		Assert.False(m.english[(int)MainMenuSystem.LocalizableMenuElement.OkButton].activeInHierarchy);
		TestScene.ClickOn(m.russian[(int)MainMenuSystem.LocalizableMenuElement.OkButton]);
		// OK returns to Common mode, and the main layer now also shows its Russian elements.
		Assert.Equal(MainMenuSystem.MainMenuuMode.Common, m.system.mainMenuMode);
		Assert.True(m.russian[(int)MainMenuSystem.LocalizableMenuElement.StartGameButton].activeInHierarchy);
		Assert.False(m.english[(int)MainMenuSystem.LocalizableMenuElement.StartGameButton].activeInHierarchy);
	}

	[Fact]
	public void OptionsOkLeavesAWindowedGameWindowedWhenTheBoxIsUntouched()
	{
		var m = BuildMenu();
		// The window starts windowed and the box is never touched, so OK must not switch to full
		// screen.
		Screen.fullScreen = false;

		Click(m, MainMenuSystem.LocalizableMenuElement.OptionsButton);
		Click(m, MainMenuSystem.LocalizableMenuElement.OkButton);

		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void FullScreenCheckBoxIsAppliedOnOk()
	{
		var m = BuildMenu();
		Screen.fullScreen = true;
		// The box starts Pressed while full screen is on. The click flips the box without changing
		// the screen, and only OK applies it and turns full screen off.
		m.system.fullScreenCheckBox.SetToggleState("Pressed");
		Click(m, MainMenuSystem.LocalizableMenuElement.OptionsButton);

		TestScene.ClickOn(m.system.fullScreenCheckBox);
		Assert.True(Screen.fullScreen);
		Click(m, MainMenuSystem.LocalizableMenuElement.OkButton);

		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void SaveOpKeepsTheEnteredSceneForContinue()
	{
		var m = BuildMenu();
		CreateProfile(m, 2, "Bob");
		// SaveOp in Scene7 stores the entered level for the active profile. The globals are then
		// cleared, so Continue must read "Bob" and Scene7 back from the save.
		StandIn.RegisterLevel("Scene7", () => { Saver(); new GameObject("SaveOp").AddComponent<SaveOp>(); });
		Application.LoadLevel("Scene7");
		StandIn.Frames(2);
		Globals.savedLevelName = "Scene1";
		Globals.currentUserName = null;

		m = BuildMenu(reset: false);
		Click(m, MainMenuSystem.LocalizableMenuElement.StartGameButton);

		Assert.Equal("Bob", m.system.profileText.Text);
		Assert.Equal("Scene7", Application.loadedLevelName);
	}

	[Fact]
	public void ProfileSlotSelectedByATapOnATouchScreen()
	{
		var m = BuildMenu();
		// With a TouchController present, a tap instead of a click selects the slot.
		new GameObject("TouchController").AddComponent<TouchController>();
		Click(m, MainMenuSystem.LocalizableMenuElement.ChangeNameButton);

		StandIn.Tap(StandIn.ScreenPointOf(m.system.profileTexts[2]));
		StandIn.Frame();

		Assert.Equal("P2", SaveGameMaster.GetActiveProfile());
		Assert.Equal("None3", m.system.profileText.Text);
	}

	// The older name panel: GS profiles named after the users, the slots' texts, an arrow, listeners of the current user.
	static NamePanel BuildNamePanel(out SpriteText listener)
	{
		TestScene.Reset();
		ResetGlobals();
		// There are three user slots but profiles only for Ann and Bob, so slot 2 is free for New;
		// Ann starts active.
		Globals.allUsers = new User[3];
		SaveGameMaster.CreateProfile("Ann");
		SaveGameMaster.CreateProfile("Bob");
		SaveGameMaster.SetActiveProfile("Ann");
		var go = new GameObject("NamePanel");
		// The panel is built inactive and switched on at the end, so its scripts wake with every
		// field already set.
		go.active = false;
		go.AddComponent<UIPanel>();
		var panel = go.AddComponent<NamePanel>();
		panel.arrow = new GameObject("Arrow");
		panel.arrow.transform.parent = go.transform;
		panel.inputField = TestScene.Box<UITextField>("NameInput", 0, -200, 40, go.transform);
		panel.textColliderPositions = new TextColliderPosition[3];
		for (int i = 0; i < 3; i++)
		{
			var text = TestScene.Box<SpriteText>("User" + i, 0, 100 - 60 * i, 40, go.transform);
			panel.textColliderPositions[i] = new TextColliderPosition { Text = text, Collider = text.GetComponent<Collider>(), Position = new Vector3(-60, 100 - 60 * i, 0) };
		}
		var newButton = TestScene.Box<UIActionBtn>("New", 200, -300, 40, go.transform);
		newButton.gameObject.AddComponent<LanguageSpecificElement>().Language = LocalizarionLanguage.English;
		newButton.scriptWithMethodToInvoke = panel;
		newButton.methodToInvoke = "SetEditMode";
		panel.newButtons = new[] { newButton };
		// One shared empty array leaves the panel no delete, back or OK buttons to manage.
		panel.deleteButtons = panel.backButtons = panel.okButtons = new UIActionBtn[0];
		listener = new GameObject("CurrentUser").AddComponent<SpriteText>();
		listener.gameObject.AddComponent<CurrentUserChangedListener>();
		go.SetActiveRecursively(true);
		StandIn.Frames(2);
		return panel;
	}

	[Fact]
	public void NamePanelClickMakesThatUserCurrentAndActive()
	{
		SpriteText listener;
		var panel = BuildNamePanel(out listener);

		TestScene.ClickOn(panel.textColliderPositions[1].Collider);

		Assert.Equal(1, panel.ArrowPosition);
		Assert.Equal(panel.textColliderPositions[1].Position, panel.arrow.transform.localPosition);
		Assert.Equal("Bob", listener.Text);
		Assert.Equal("Bob", SaveGameMaster.GetActiveProfile());
		// Selecting a user changes the active profile without adding or removing any.
		Assert.Equal(new[] { "Ann", "Bob" }, SaveGameMaster.GetProfiles());
	}

	[Fact]
	public void NamePanelNewCommitsATypedNameAsAProfile()
	{
		SpriteText listener;
		var panel = BuildNamePanel(out listener);
		panel.ArrowPosition = 2;

		TestScene.ClickOn(panel.newButtons[0]);
		StandIn.Type("Carla1");
		StandIn.Frame();
		StandIn.PressKey(KeyCode.Return);

		// Return leaves edit mode, hides the input and saves "Carla1" as the profile "Carla", cut
		// to five letters.
		Assert.Equal(NamePanel.Mode.View, panel.GetCurrentMode());
		Assert.Equal("Carla", panel.textColliderPositions[2].Text.Text);
		Assert.Equal("Carla", listener.Text);
		Assert.Equal("Carla", SaveGameMaster.GetActiveProfile());
		Assert.False(panel.inputField.gameObject.active);
	}

	[Fact]
	public void NamePanelSelectingAUserWithNoProfileKeepsTheOtherProfiles()
	{
		SpriteText listener;
		var panel = BuildNamePanel(out listener);
		panel.ArrowPosition = 2;
		TestScene.ClickOn(panel.newButtons[0]);
		StandIn.Type("Carla");
		StandIn.Frame();
		panel.SetViewMode(); // the OK button: the name is shown, no profile made yet

		// Going to slot 0 and back to slot 2 makes the still unsaved "Carla" the active profile,
		// and Ann and Bob keep theirs.
		TestScene.ClickOn(panel.textColliderPositions[0].Collider);
		TestScene.ClickOn(panel.textColliderPositions[2].Collider);

		Assert.Equal("Carla", SaveGameMaster.GetActiveProfile());
		Assert.Equal(new[] { "Ann", "Bob", "Carla" }, SaveGameMaster.GetProfiles());
	}

	[Theory]
	[InlineData(typeof(LanguageSpecificPanel))]
	[InlineData(typeof(OptionsPanel))]
	public void LanguagePanelShowsOnlyTheChosenLanguagesElements(System.Type panelType)
	{
		TestScene.Reset();
		var go = new GameObject("Panel");
		go.AddComponent<UIPanel>();
		// OptionsPanel is used through the LanguageSpecificPanel cast, so both types go through
		// the same method.
		var panel = (LanguageSpecificPanel)go.AddComponent(panelType);
		GameObject Child(string name, LocalizarionLanguage? lang)
		{
			var c = new GameObject(name);
			c.transform.parent = go.transform;
			c.active = false;
			if (lang != null) c.AddComponent<LanguageSpecificElement>().Language = lang.Value;
			return c;
		}
		// There is one child per language and a slider with no LanguageSpecificElement.
		GameObject en = Child("BackEn", LocalizarionLanguage.English), ru = Child("BackRu", LocalizarionLanguage.Russian), slider = Child("Slider", null);
		go.active = false;

		panel.ActivateObjectWithLanguageRecursively(true, go, LocalizarionLanguage.Russian);

		// Showing for Russian turns on the panel, the Russian child and the untagged slider and
		// leaves English off; hiding turns the panel and the Russian child off.
		Assert.True(go.active && ru.active && slider.active);
		Assert.False(en.active);
		panel.ActivateObjectWithLanguageRecursively(false, go, LocalizarionLanguage.Russian);
		Assert.False(go.active || ru.active);
	}

	[Fact]
	public void SelectUserSpriteMovesToTheTouchedUserAndTellsTheChange()
	{
		TestScene.Reset();
		var sprite = new GameObject("Selector").AddComponent<SelectUserSprite>();
		sprite.colliders = new Collider[3];
		sprite.positions = new Vector3[3];
		for (int i = 0; i < 3; i++)
		{
			sprite.colliders[i] = TestScene.Box("Slot" + i, 0, 100 - 60 * i, 40).GetComponent<Collider>();
			sprite.positions[i] = new Vector3(-60, 100 - 60 * i, 0);
		}
		PositionChangedEventArgs change = null;
		sprite.PositionChanged += (sender, e) => change = e;
		StandIn.Frame();

		// Tapping from the start position to slot 2 should report old 0 and new 2, and move the
		// sprite to positions[2].
		StandIn.Tap(StandIn.ScreenPointOf(sprite.colliders[2].gameObject));

		Assert.Equal(sprite.positions[2], sprite.transform.localPosition);
		Assert.Equal(2, change.newPosition);
		Assert.Equal(0, change.oldPosition);
	}

	[Fact]
	public void SoundControllerPlaysItsClipsOnTheSoundsSource()
	{
		TestScene.Reset();
		// The tagged source is made before the controller, so it already exists when the
		// controller is added.
		Source("soundsSource");
		var controller = new GameObject("Sounds").AddComponent<SoundController>();
		controller.locked = new AudioClip { name = "locked" };

		SoundController.Instance.PlaySound(controller.locked);

		Assert.Equal(new[] { "locked" }, StandIn.PlayedSounds);
	}

	[Fact]
	public void NewSceneGetsTheVolumesAndMusicComesBackAfterItStops()
	{
		TestScene.Reset();
		Globals.SetSound(0.3f);
		Globals.SetMusic(0.6f);
		var sound = Source("soundsSource");
		var music = Source("musicSource");
		new GameObject("Volumes").AddComponent<MusicVolumeUpdater>();
		new GameObject("Restore").AddComponent<RestoreSounds>();

		StandIn.Frame();
		Assert.Equal(0.3f, sound.volume);
		Assert.Equal(0.6f, music.volume);
		// Muting the music and running past three seconds checks that RestoreSounds restarts it at
		// the stored 0.6, and that only the music clip was played.
		music.volume = 0;
		StandIn.RunFor(3.1f);

		Assert.True(music.isPlaying);
		Assert.Equal(0.6f, music.volume);
		Assert.Equal(new[] { "musicSourceClip" }, StandIn.PlayedSounds);
	}

	[Fact]
	public void MouseCursorShowsZoomOverZoomCollidersAndFollowsTheMouse()
	{
		TestScene.Reset();
		ResetGlobals();
		new GameObject("Globals").AddComponent<Globals>();
		var cursor = new GameObject("Cursor").AddComponent<MouseCursor>();
		cursor.zoomSprite = new GameObject("Zoom");
		cursor.gearSprite = new GameObject("Gear");
		cursor.normalSprite = new GameObject("Normal");
		cursor.zoomColliders = new[] { TestScene.Box("Picture", 100, 100, 40).GetComponent<Collider>() };
		cursor.gearColliders = new[] { TestScene.Box("Lever", -100, -100, 40).GetComponent<Collider>() };

		// Point (612, 484) is 100 right and 100 up from the centre (512, 384), which lands on the
		// Picture at world (100, 100); the cursor follows it there at z -70.
		StandIn.MouseMove(new Vector2(512 + 100, 384 + 100));
		StandIn.Frames(2);
		Assert.True(cursor.zoomSprite.active);
		Assert.False(cursor.normalSprite.active || cursor.gearSprite.active);
		Assert.True(Vector3.Distance(new Vector3(100, 100, -70), cursor.transform.position) < 0.01f);
		Assert.False(Screen.showCursor);

		// (412, 284) lands on the Lever at (-100, -100); (0, 0) is over neither collider, so the
		// normal sprite comes back.
		StandIn.MouseMove(new Vector2(512 - 100, 384 - 100));
		StandIn.Frame();
		Assert.True(cursor.gearSprite.active);
		StandIn.MouseMove(new Vector2(0, 0));
		StandIn.Frame();
		Assert.True(cursor.normalSprite.active);
		Assert.False(cursor.gearSprite.active || cursor.zoomSprite.active);
	}

	[Fact]
	public void NativeCursorHidesTheSpritesAndShowsTheSystemCursor()
	{
		TestScene.Reset();
		ResetGlobals();
		Globals.useNativeCursor = true;
		Screen.showCursor = false;
		var cursor = new GameObject("Cursor").AddComponent<MouseCursor>();
		cursor.zoomSprite = new GameObject("Zoom");
		cursor.gearSprite = new GameObject("Gear");
		cursor.normalSprite = new GameObject("Normal");

		StandIn.Frames(2);
		// The flag is cleared only after the frames, so the checks below see what the frames left
		// while it was set.
		Globals.useNativeCursor = false;

		Assert.True(Screen.showCursor);
		Assert.False(cursor.zoomSprite.active || cursor.gearSprite.active || cursor.normalSprite.active);
	}
}

/*
 * Drives the game's consoles, splash screens, scroll lists, movers and debug helpers through the
 * StandIn host the way a player would, and checks scene state, console text, loaded levels and
 * script exceptions. Each test starts from TestScene.Reset, builds objects or registers level
 * builders, then moves time only through StandIn frames, so every wait is a count of 1/30 s
 * frames. The console tests share three helpers: OpenConsole presses backquote, Enter hands a
 * command to the next OnGUI text field and then presses Return, and StartIn loads a level and
 * opens its console. Most tests end by asserting StandIn.Exceptions is empty, because exceptions
 * thrown by scripts are collected in that list.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Issue 12: the H2 console and the older consoles, typed as the player types them; camera fit, scene-name
// overlay and door bolts; the splash screens; scroll lists, menu decoration, tap counter, timer loader and the
// small movers; the debug helpers run once.
public class ConsoleAndUtilityTests
{
	// ---- the player's side of a console: ` opens it, the text goes into its text field, Enter runs it ----

	static void OpenConsole()
	{
		// Two frames: backquote is reported down in the first and up in the second, since StandIn
		// clears keysDown and keysUp at the end of each frame.
		StandIn.PressKey(KeyCode.BackQuote);
	}

	/// <summary>
	/// Three frames in all: in the first, OnGUI's text field returns the command (StandIn clears
	/// TypedGUIText after that GUI pass); then Return goes down and up over two more.
	/// </summary>
	static void Enter(string command)
	{
		StandIn.TypedGUIText = command;
		StandIn.Frame();
		StandIn.PressKey(KeyCode.Return);
	}

	static string ConsoleText { get { return H2Console.Instance.strConsoleText; } }

	// Loads an H2 level (outside a frame, as the first scene is) and opens its console.
	static void StartIn(string level, Action build = null)
	{
		TestScene.Reset();
		H2SceneBuilder.Level(level, build);
		// LoadLevel is called between frames; the Frame that follows lets the new scene's
		// behaviours run Start before the console is opened.
		Application.LoadLevel(level);
		StandIn.Frame();
		OpenConsole();
	}

	// ---- job 1: the H2 console ----

	[Fact]
	public void H2ConsoleCreatorGivesEachLevelAConsoleThatTakesTypedCommands()
	{
		TestScene.Reset();
		StandIn.RegisterLevel("Scene4", () => H2Quest.Create("Quest1"));
		StandIn.RegisterLevel("Scene5", () =>
		{
			H2Quest.Create("Quest1");
			new GameObject("Old Console").AddComponent<ConsoleWindow>();
		});
		// The creator is built in the starting scene, before Scene4 is loaded, and the assertions
		// below expect exactly one console once Scene5 is reached.
		new GameObject("Console Creator").AddComponent<H2ConsoleCreator>();
		StandIn.Frame();
		Application.LoadLevel("Scene4");
		StandIn.Frame();

		OpenConsole();
		Enter("go Scene5");
		// The extra frame lets the scene loaded by go run Start before it is inspected.
		StandIn.Frame();

		Assert.Equal("Scene5", Application.loadedLevelName);
		// Scene5's builder adds an old ConsoleWindow; the test expects none to remain, a
		// MouseInputController to appear and exactly one H2Console.
		Assert.Null(Object.FindObjectOfType(typeof(ConsoleWindow)));
		Assert.NotNull(Object.FindObjectOfType(typeof(MouseInputController)));
		Assert.Single(Object.FindObjectsOfType(typeof(H2Console)));

		OpenConsole();
		// Typed through Input.inputString instead of the text field; it lasts one frame, since
		// StandIn empties it at each frame's end.
		StandIn.Type("setq Quest1 20");
		StandIn.Frame();
		StandIn.PressKey(KeyCode.Return);

		Assert.Equal(20, H2Quest.Get("Quest1"));
		Enter("getq Quest1");
		// The expected text holds the getq answer twice, each line ending in \r\n.
		Assert.Equal("Quest: Quest1  Stage: 20\r\nQuest: Quest1  Stage: 20\r\n", ConsoleText);
		// GUILabels holds the GUI.Box texts of the last OnGUI pass, so this checks the console
		// text was drawn, not only stored.
		Assert.Contains(ConsoleText, StandIn.GUILabels);
		Enter("level");
		Assert.EndsWith("\nScene5", ConsoleText);
		Enter("clear");
		Assert.Equal("", ConsoleText);
		Assert.Empty(StandIn.Exceptions);
	}

	/// <summary>
	/// Each row gives a command with the wrong number of arguments and the exact console text
	/// expected; only the one-argument setq row expects an error line.
	/// </summary>
	[Theory]
	[InlineData("setq Quest1", "Command error\n")]
	[InlineData("getq", "")]
	[InlineData("go Scene6 now", "")]
	[InlineData("setuser", "")]
	public void H2ConsoleCommandWithWrongArgumentCountAnswersAsItsCodeDoes(string command, string answer)
	{
		StartIn("Scene5");
		// Set after the level loads so the last assertion can show that setuser without a name
		// leaves it unchanged.
		Globals.currentUserName = "Anna";

		Enter(command);

		Assert.Equal(answer, ConsoleText);
		// Nothing the commands could change has moved: quest stage, level and user name keep their
		// starting values.
		Assert.Equal(0, H2Quest.Get("Quest1"));
		Assert.Equal("Scene5", Application.loadedLevelName);
		Assert.Equal("Anna", Globals.currentUserName);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void H2ConsoleSetsAndShowsTheGameMode()
	{
		StartIn("Scene5");

		Enter("setgm MiniGame");
		Enter("getgm");

		Assert.Equal(GameMode.MiniGame, Globals.gm());
		// The expected start keeps the console's own wording, including Old Game ModeL; what
		// follows it is not checked.
		Assert.StartsWith("Game Mode: MiniGame\nGame Mode: MiniGame\nOld Game ModeL ", ConsoleText);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void H2ConsoleShowsHidesAndFillsTheInventory()
	{
		H2Inventory inventory = null;
		// The lambda fills inventory while the level is built, so the variable is set only after
		// StartIn.
		StartIn("Scene5", () => inventory = H2SceneBuilder.InventoryBar("Key", "Ring"));

		Enter("si");
		StandIn.Frames(3);
		Assert.True(inventory.inventoryVisible);

		Enter("adi Key Ring");
		Enter("ri Key");
		Enter("icount");
		// adi took two items and ri removed one, leaving Ring; icount's answer is the whole text
		// until geti adds a blank line and the resource string.
		Assert.Equal("Ring;", inventory.GetResourceString());
		Assert.Equal("Inventories count: 1\n", ConsoleText);
		Enter("geti");
		Assert.Equal("Inventories count: 1\n\nRing;", ConsoleText);

		Enter("settag 3");
		Enter("gettag");
		Enter("setll Scene4");
		Enter("gui");
		Assert.Equal(3, inventory.tag);
		Assert.EndsWith("\nInventory tag: 3", ConsoleText);
		Assert.Equal("Scene4", inventory.lastLevel);
		Assert.Equal(8, inventory.GetElement("Ring").gameObject.layer);

		Enter("hi");
		StandIn.Frames(3);
		Assert.False(inventory.inventoryVisible);
		Assert.Empty(StandIn.Exceptions);
	}

	// "mg" wins the mini-game of the level it names; "smg" ends the level's word search.
	[Theory]
	[InlineData("mg", "Scene7_Garden", typeof(PictureMiniGameManager), "actionWhenWin")]
	[InlineData("mg", "Scene7_Garage", typeof(MagicSquareManager), "actionWhenWhinOccured")]
	[InlineData("mg", "Scene7_Fountain", typeof(GearGameManager), "actionWhenWin")]
	[InlineData("mg", "Scene7_Fence", typeof(BallMiniGameManager), "actionWhenWin")]
	[InlineData("mg", "Scene7_Benches", typeof(FiguresMiniGameManager), "actionWhenWin")]
	[InlineData("mg", "Scene7_Arbor", typeof(FlipMiniGameManager), "actionWhenWin")]
	[InlineData("mg", "Scene8_Kitchen_Sideboard", typeof(CircleManagerNew), "actionWhenWin")]
	[InlineData("mg", "Scene61_Crypt_Fence_Zoom1", typeof(S61MGManager), "actionWhenWin")]
	[InlineData("mg", "Scene17_Table", typeof(HanoiGameManager), "actionWhenWin")]
	[InlineData("mg", "Scene28_Closet", typeof(Scene28_Closet_Manager), "actionWhenWin")]
	[InlineData("mg", "Scene61_Park_InHut", typeof(PictureMiniGameManager), "actionWhenWin")]
	[InlineData("smg", "Scene9", typeof(H2CommonTextSearchManager), "actionWhenItemsCollected")]
	public void H2ConsoleWinsTheLevelsMiniGame(string command, string level, Type manager, string action)
	{
		bool won = false;
		StartIn(level, () =>
		{
			// The manager is added to an inactive object so its fields can be filled before it is
			// awakened; activating it last lets it start with them in place.
			var go = new GameObject(manager.Name);
			go.SetActive(false);
			Component mg = go.AddComponent(manager);
			foreach (var field in manager.GetFields())   // the inspector's arrays are empty, not null
				if (field.FieldType.IsSZArray && field.GetValue(mg) == null)
					field.SetValue(mg, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			// Each manager keeps its win callback in a differently named field, given per row, and
			// the console command is expected to invoke it.
			H2Action win = () => won = true;
			manager.GetField(action).SetValue(mg, win);
			go.SetActive(true);
		});
		StandIn.Frame();

		Enter(command);

		Assert.True(won);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void H2ConsoleSmgStartsTheCryptSlideGame()
	{
		SlideSignManager slide = null;
		StartIn("Scene61_Crypt", () =>
		{
			H2SceneBuilder.InventoryBar();
			var crypt = new GameObject("Scene61_Crypt").AddComponent<Scene61_Crypt_Universal>();
			// Three box colliders side by side at x -200, 0 and 200 fill the crypt's collider
			// fields.
			crypt.fence_c = TestScene.Box("fence", -200, 0).GetComponent<Collider>();
			crypt.graves_c = TestScene.Box("graves", 0, 0).GetComponent<Collider>();
			crypt.crypt_lock = TestScene.Box("lock", 200, 0).GetComponent<Collider>();
			slide = new GameObject("Slide Game").AddComponent<SlideSignManager>();
			// The slide game starts inactive; the test expects smg to activate it, set its win
			// callback and switch the game mode to MiniGame.
			slide.gameObject.SetActive(false);
			crypt.mg_manager = slide;
		});
		StandIn.Frame();

		Enter("smg");

		Assert.True(slide.gameObject.activeSelf);
		Assert.NotNull(slide.actionWhenWin);
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void H2ConsoleSavesAndLoadsEachProfilesUserAndLevel()
	{
		TestScene.Reset();
		H2SceneBuilder.Level("Scene5");
		H2SceneBuilder.Level("Scene7");
		// Starts on profile 0; profile 2 is later saved with Anna in Scene5 and profile 0 with Bob
		// in Scene7.
		HGSaver.currentProfileNumber = 0;
		Application.LoadLevel("Scene5");
		StandIn.Frame();
		OpenConsole();

		Enter("setcurrentprofile 2");
		Enter("setuser Anna");
		Enter("getcurrentprofile");
		Enter("getuser");
		Assert.Equal("Current profile number: 2\nCurrent User Name: Anna\n", ConsoleText);
		Enter("save");
		Enter("go Scene7");
		OpenConsole();
		Enter("setcurrentprofile 0");
		Enter("setuser Bob");
		Enter("save");

		Enter("setcurrentprofile 2");
		// Loading profile 2 must bring back both its level and its user, though profile 0 was
		// saved last.
		Enter("load");

		Assert.Equal("Scene5", Application.loadedLevelName);
		Assert.Equal("Anna", Globals.currentUserName);
		// Three loads: the first scene, go Scene7, and the profile load back to Scene5.
		Assert.Equal(new[] { "Scene5", "Scene7", "Scene5" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void H2ConsoleSetsHintTimeAndVolumes()
	{
		H2HintBar h2Bar = null;
		HintBar bar = null;
		AudioSource sounds = null, music = null;
		StartIn("Scene5", () =>
		{
			new GameObject("hintbar_h").AddComponent<SpriteBase>();
			h2Bar = new GameObject("hintbar").AddComponent<SpriteBase>().gameObject.AddComponent<H2HintBar>();
			bar = new GameObject("old hintbar").AddComponent<SpriteBase>().gameObject.AddComponent<HintBar>();
			sounds = new GameObject("Sounds").AddComponent<AudioSource>();
			sounds.gameObject.tag = Globals.soundSourceTag;
			music = new GameObject("Music").AddComponent<AudioSource>();
			music.gameObject.tag = Globals.musicSourceTag;
		});

		Enter("sethint 30");
		Enter("setsound 0.25");
		Enter("setmusic 0.75");
		Enter("getsound");
		Enter("getmusic");

		Assert.Equal(30f, h2Bar.timeToFill);
		Assert.Equal(30f, bar.timeToFill);
		Assert.Equal(0.25f, sounds.volume);
		Assert.Equal(0.75f, music.volume);
		Assert.Equal("Sound volume: 0.25\nMusic volume: 0.75\n", ConsoleText);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 2: the older consoles ----

	[Theory]
	[InlineData(typeof(ConsoleWindow))]
	[InlineData(typeof(ConsoleWindow2))]
	public void OldConsoleTakesHelpHintTimeAndLevelCommands(Type console)
	{
		TestScene.Reset();
		HintBar bar = null;
		// The same builder serves Scene9 and Scene10, so after ln loads Scene10 there is again a
		// console and a hint bar.
		Action build = () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			new GameObject("Console").AddComponent(console);
			new GameObject("hintbar_h").AddComponent<SpriteBase>();
			bar = new GameObject("hintbar").AddComponent<SpriteBase>().gameObject.AddComponent<HintBar>();
		};
		StandIn.RegisterLevel("Scene9", build);
		StandIn.RegisterLevel("Scene10", build);
		Application.LoadLevel("Scene9");
		// The mode is Search before the console first opens; opening is expected to switch it to
		// Menu and closing to restore Search.
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		StandIn.Frame();
		// Looked up anew at each call, because ln and ll replace the console with the loaded
		// level's own; scrollMessage is read by reflection so one test serves both console types.
		Func<string> shown = () => (string)console.GetField("scrollMessage").GetValue(Object.FindObjectOfType(console));

		OpenConsole();
		Assert.Equal(SearchHelper.SearchMode.Menu, Globals.GetGameMode());
		Enter("help");
		Assert.StartsWith("Console commands:", shown());
		Enter("sht 50");
		Assert.Equal(50f, bar.timeToFill);
		// This console ends its answer with Environment.NewLine, where the H2 console's expected
		// answers use \n.
		Assert.Equal("Hint time is: 50 seconds." + Environment.NewLine, shown());
		OpenConsole();
		Assert.Equal(SearchHelper.SearchMode.Search, Globals.GetGameMode());

		OpenConsole();
		Enter("ln");
		Assert.Equal("Scene10", Application.loadedLevelName);
		OpenConsole();
		// scene13 is refused, while the lower-case scene8a loads as Scene8a.
		Enter("ll scene13");
		Assert.StartsWith("Invalid level name.", shown());
		Enter("ll scene8a");
		Assert.Equal("Scene8a", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 3: camera fit, scene name, door bolts ----

	[Theory]
	[InlineData(1024, 768, 0f)]
	[InlineData(480, 320, 62.5f)]
	[InlineData(1280, 720, 30f)]
	public void CameraPositionerFitsTheCameraToTheScreen(int width, int height, float x)
	{
		// TestScene.Reset returns the scene's camera, moved here to x 30 so each row shows what
		// CameraPositioner writes; the 1280x720 row expects x left at 30.
		Camera camera = TestScene.Reset();
		Screen.SetResolution(width, height, false);
		camera.transform.position = new Vector3(30, 0, -10);

		camera.gameObject.AddComponent<CameraPositioner>();
		StandIn.Frame();

		// Assert.Equal on Vector3 goes through IEquatable, comparing components exactly rather
		// than with the tolerant ==.
		Assert.Equal(new Vector3(x, 0, -10), camera.transform.position);
		Assert.Equal(383f, camera.orthographicSize);
	}

	[Fact]
	public void H2SceneNameShowsEachLevelsName()
	{
		TestScene.Reset();
		Action build = () =>
		{
			var go = new GameObject("Scene Name");
			go.AddComponent<GUIText>();
			go.AddComponent<H2SceneName>();
		};
		StandIn.RegisterLevel("Scene5", build);
		StandIn.RegisterLevel("Scene6", build);
		Application.LoadLevel("Scene5");
		StandIn.Frame();
		// Kept across the next load: the test expects this same text to show Scene6 and only one
		// H2SceneName to exist.
		var text = ((H2SceneName)Object.FindObjectOfType(typeof(H2SceneName))).GetComponent<GUIText>();
		Assert.Equal("Scene5", text.text);

		Application.LoadLevel("Scene6");
		StandIn.Frame();

		Assert.Equal("Scene6", text.text);
		Assert.Single(Object.FindObjectsOfType(typeof(H2SceneName)));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void S8RDOpensEachDoorBoltWithItsKeyThenLeavesForScene18()
	{
		TestScene.Reset();
		// Registered so Resources.Load for endscene yields this UIPanel, whose object is a prefab
		// asset outside the scene.
		StandIn.RegisterPrefab("endscene", StandIn.NewPrefab("endscene").AddComponent<UIPanel>());
		string[] keys = { "skey1", "skey2", "skey3", "skey4" };
		var inventory = H2SceneBuilder.InventoryBar(keys);
		foreach (string key in keys)
			inventory.AddToInventory(key);
		H2Quest.Create("Quest1");
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		var controller = new GameObject("S8RD");
		// Wired while inactive so S8RD starts with backPointer, door and bolts already in place.
		controller.SetActive(false);
		var s8rd = controller.AddComponent<S8RD>();
		s8rd.backPointer = new GameObject("back");
		s8rd.door_collider = TestScene.Box("door", 0, 200, 100).GetComponent<Collider>();
		s8rd.bolts = new H2DraggableActionReceiver[4];
		var opened = new Texture2D();
		for (int i = 0; i < 4; i++)
		{
			// Bolts in a row at x -300, -100, 100 and 300, each keyed to one inventory item.
			s8rd.bolts[i] = TestScene.Box<H2DraggableActionReceiver>("bolt" + i, -300 + 200 * i, 100, 60);
			s8rd.bolts[i].inventoryResourceId = keys[i];
			s8rd.bolts[i].gameObject.AddComponent<MeshRenderer>();
			s8rd.bolts[i].gameObject.AddComponent<H2DoorBolt>().openTexture = opened;
		}
		controller.SetActive(true);
		// 15 frames (0.5 s at 1/30 s) before the first key is used.
		StandIn.RunFor(0.5f);

		for (int i = 0; i < 4; i++)
		{
			H2SceneBuilder.Use(inventory, keys[i], "bolt" + i);
			// Checked by reference: the open texture object itself must be on the bolt's material.
			Assert.Same(opened, s8rd.bolts[i].GetComponent<Renderer>().material.GetTexture("_MainTex"));
		}
		// 60 more frames; by then all four keys are expected used up and Scene18 loaded.
		StandIn.RunFor(2);

		Assert.Equal("", inventory.GetResourceString());
		Assert.Equal("Scene18", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 4: splash and logo screens ----

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PublisherIconShowsTheLogoForTwoSecondsThenLoadsTheNextLevel(bool logoFile)
	{
		TestScene.Reset();
		StandIn.RegisterPrefab("endscene", StandIn.NewPrefab("endscene").AddComponent<UIPanel>());
		string textures = Application.dataPath + "/Textures", logoPath = textures + "/Publisher/logo.jpg";
		if (logoFile)   // the logo file next to the game's data, as the publisher build ships it
		{
			Directory.CreateDirectory(Path.GetDirectoryName(logoPath));
			// Two bytes written under dataPath; the rows differ only in whether this file exists,
			// and the logo is expected active only when it does.
			File.WriteAllBytes(logoPath, new byte[] { 0xFF, 0xD8 });
		}
		try
		{
			var logo = new GameObject("logo").AddComponent<Sprite>();
			logo.gameObject.AddComponent<MeshRenderer>();
			logo.gameObject.SetActive(false);
			var icon = new GameObject("publisher").AddComponent<LORVOZAIconController>();
			icon.publisherLogo = logo;
			icon.nextLevel = "MainMenu";

			// 45 frames (1.5 s): no level yet and the cursor hidden; 30 more frames reach 2.5 s,
			// past the two-second mark.
			StandIn.RunFor(1.5f);
			Assert.Empty(StandIn.LoadedLevels);
			Assert.False(Screen.showCursor);
			Assert.Equal(logoFile, logo.gameObject.activeSelf);
			StandIn.RunFor(1);

			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Empty(StandIn.Exceptions);
		}
		finally
		{
			// Removes the whole Textures folder even when an assertion above failed, so the next
			// row starts without the file.
			if (logoFile)
				Directory.Delete(textures, true);
		}
	}

	[Fact]
	public void DalsazoIconLoadsTheNextLevelThroughTheEndScenePanelAfterTwoSeconds()
	{
		TestScene.Reset();
		var icon = new GameObject("finish icon").AddComponent<DalsazoIconController>();
		// AsPrefab takes the panel's object out of the scene, leaving it only as a template to
		// instantiate.
		icon.endScenePanelPrefab = StandIn.AsPrefab(new GameObject("endscene").AddComponent<UIPanel>());
		icon.nextLevel = "Scene4";

		// RunFor(1.9f) is 57 frames (ceiling of 57 minus 0.001) and RunFor(0.3f) 9 more, 2.2 s in
		// all, either side of two seconds.
		StandIn.RunFor(1.9f);
		Assert.Empty(StandIn.LoadedLevels);
		StandIn.RunFor(0.3f);

		Assert.Equal("Scene4", Application.loadedLevelName);
		Assert.False(Screen.showCursor);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 5: scroll lists, menu decoration, tap counter, timer loader, movers ----

	[Fact]
	public void ScrollListManagerAddsTheFoundItemAndADragEndDropsTheDraggedSprite()
	{
		TestScene.Reset();
		var list = new GameObject("Scroll List");
		list.transform.position = new Vector3(-400, 200, 0);
		list.AddComponent<UIScrollList>();
		var manager = list.AddComponent<ScrollListManager>();
		var listItem = StandIn.NewPrefab("Key item");
		// The prefab item carries a collider, so its copy in the list can be hit by the pointer's
		// ray during the drag.
		listItem.AddComponent<BoxCollider>().size = new Vector3(80, 40, 1);
		listItem.AddComponent<Item>().itemName = "Key";
		manager.listItems.Add(listItem.AddComponent<UIListItem>());
		var found = TestScene.Box("key", 100, 0).AddComponent<Item>();
		found.itemName = "Key";
		var sceneItem = found.gameObject.AddComponent<InGameItemSprite>();
		StandIn.Frame();

		// Expected to instantiate the prefab under the list with data set to the item's name.
		sceneItem.AddToInventory();
		var added = list.GetComponentInChildren<UIListItem>();
		Assert.Equal("Key", added.data);

		Globals.DraggableSprite = new GameObject("dragged key").AddComponent<PackedSprite>();
		// Starts on the list item's collider centre as a camera sees it; Drag takes seven frames:
		// press, five moves, release.
		StandIn.Drag(StandIn.ScreenPointOf(added.gameObject), new Vector2(600, 300));

		Assert.Null(Globals.DraggableSprite);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ScrollListManagerAddsOneItemForATouchHeldSomeFrames()
	{
		TestScene.Reset();
		var list = new GameObject("Scroll List").AddComponent<UIScrollList>();
		var manager = list.gameObject.AddComponent<ScrollListManager>();
		manager.listItems.Add(StandIn.NewPrefab("item").AddComponent<UIListItem>());
		StandIn.Frame();

		// The touch is never ended: it is Began for one frame, then Stationary, and the list must
		// still gain only one item.
		StandIn.TouchBegan(new Vector2(100, 100));
		StandIn.Frames(4);

		Assert.Single(list.GetComponentsInChildren<UIListItem>());
	}

	[Fact]
	public void ListScrollerObjectScrollsTheListAndWrapsAround()
	{
		TestScene.Reset();
		var list = new GameObject("Credits").AddComponent<UIScrollList>();
		var scroller = list.gameObject.AddComponent<ListScrollerObject>();
		scroller.scrollDelta = 0.25f;
		scroller.deltaTime = 0.1f;

		StandIn.Frames(2);
		Assert.Equal(0.25f, list.ScrollPosition);
		// 12 frames (0.4 s); the position is expected to wrap back to 0.
		StandIn.RunFor(0.4f);
		Assert.Equal(0f, list.ScrollPosition);

		// While paused, 15 frames leave the position at 0.
		scroller.PauseProcess();
		StandIn.RunFor(0.5f);
		Assert.Equal(0f, list.ScrollPosition);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void MovableObjectsDriftWithTheTiltWithinTheirReach()
	{
		TestScene.Reset();
		var near = new GameObject("near").AddComponent<MovableObject>();
		var far = new GameObject("far").AddComponent<MovableObject>();
		far.transform.position = new Vector3(0, 0, 10);
		new GameObject("controller").AddComponent<MovableObjectsController>();
		// Tilt along x only; over 300 frames the near object (z 0) is expected to end at y 30 to
		// 50 and the far one (z 10) at -50 to -30.
		StandIn.SetAcceleration(new Vector3(1, 0, 0));

		StandIn.RunFor(10);

		Assert.InRange(near.transform.position.y, 30, 50);
		Assert.InRange(far.transform.position.y, -50, -30);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void MoveObjectFollowsTheTiltUpToItsDistance()
	{
		TestScene.Reset();
		var cloud = new GameObject("cloud").AddComponent<MoveObject>();
		cloud.transform.position = new Vector3(10, 20, 0);
		StandIn.Frame();
		// Set after the first frame, so that frame saw zero tilt.
		StandIn.SetAcceleration(new Vector3(0, 1, 0));

		// 30 frames move x by about 20 from its start of 10; 300 more leave it exactly 100 from
		// the start, at (110, 20, 0).
		StandIn.RunFor(1);
		Assert.InRange(cloud.transform.position.x, 28, 32);
		StandIn.RunFor(10);

		Assert.Equal(new Vector3(110, 20, 0), cloud.transform.position);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TouchCounterCountsTaps()
	{
		TestScene.Reset();
		new GameObject("touch_input_controller").AddComponent<TouchInputController>();
		var counter = new GameObject("counter").AddComponent<GUIText>();
		counter.gameObject.AddComponent<TouchCounter>();
		StandIn.Frames(2);

		// Both taps use finger 0; the ended touch is dropped at the end of its frame, so the
		// second tap begins a new touch.
		StandIn.Tap(new Vector2(100, 100));
		StandIn.Frame();
		StandIn.Tap(new Vector2(300, 100));
		StandIn.Frame();

		Assert.Equal("Counter: 2", counter.text);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TimerLoaderLoadsTheNextLevelAndKeepsTheMusic()
	{
		TestScene.Reset();
		var music = new GameObject("music");
		music.tag = "musicSource";
		var loader = new GameObject("loader").AddComponent<TimerLoader>();
		loader.timeToLoad = 3;
		loader.nextLevel = "MainMenu";
		loader.endScenePanelPrefab = StandIn.AsPrefab(new GameObject("endscene").AddComponent<UIPanel>());

		// 87 frames (2.9 s), then 9 more (3.2 s), on either side of timeToLoad 3.
		StandIn.RunFor(2.9f);
		Assert.Empty(StandIn.LoadedLevels);
		StandIn.RunFor(0.3f);

		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Uses the engine's != so a destroyed object counts as null; Assert.NotNull would only
		// check the reference.
		Assert.True(music != null);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void PEmitterOrbitsItsParentAndMoveFollowsTheKeys()
	{
		TestScene.Reset();
		var parent = new GameObject("flower");
		parent.transform.position = new Vector3(100, 100, 0);
		var emitter = new GameObject("sparkle").AddComponent<PEmitter>();
		emitter.transform.parent = parent.transform;
		// 60 units right of its parent at (100, 100); a quarter turn anticlockwise puts it near
		// (100, 160), still 60 away.
		emitter.transform.position = new Vector3(160, 100, 0);
		var mover = new GameObject("mover").AddComponent<Move>();

		// Keys stay held until KeyUp, so D and W act on every one of the 18 frames.
		StandIn.KeyDown(KeyCode.D);
		StandIn.KeyDown(KeyCode.W);
		StandIn.Frames(18);   // 0.6 s: a quarter turn

		Assert.InRange(emitter.transform.position.x, 95, 105);
		Assert.InRange(emitter.transform.position.y, 155, 165);
		// Distance compared to two decimal places.
		Assert.Equal(60, Vector3.Distance(emitter.transform.position, parent.transform.position), 2);
		Assert.Equal(new Vector3(180, 180, 0), mover.transform.position);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 6: debug helpers run once by the engine ----

	[Theory]
	[InlineData(typeof(Debug_ShowResolution))]
	[InlineData(typeof(LORVOZATest))]
	[InlineData(typeof(AngleBetweenVectors))]
	[InlineData(typeof(SkewMatrix))]
	public void DebugHelperRunsWithoutError(Type helper)
	{
		TestScene.Reset();
		new GameObject(helper.Name).AddComponent(helper);

		// Two frames to run Start and Update, then Alpha1 pressed and released over two more.
		StandIn.Frames(2);
		StandIn.PressKey(KeyCode.Alpha1);

		Assert.Empty(StandIn.Exceptions);
	}
}

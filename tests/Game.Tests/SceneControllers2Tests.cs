/*
 * Builds scene controllers together with the search parts their levels rely on and plays them
 * through SceneControllersTests: Play and PlayTo take the controller type, the level name, an
 * inspector callback that adds the parts, and a string of click tokens, mostly object names.
 * Helpers build those parts: exit pointers, counters with their items, hidden items with their
 * list, and silhouettes with their scroll list. Other tests drive rollers, the input routers, hint
 * and bloom components and sounds directly with StandIn input. They then check the loaded level,
 * the quest stage, the game mode, the hint count or the recorded sounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Scene controllers whose scene also holds search components (counters, silhouettes, hidden items), the
// pointer or button that carries the exit, or a roller/drag input (issue 10). The scenes are built by
// SceneControllersTests.Play; the parts named here are added as the scene's inspector would.
public class SceneControllers2Tests
{
	/// <summary>
	/// Forwards to SceneControllersTests.Play and returns the controller it built, so a test can
	/// read its fields afterwards.
	/// </summary>
	static scn_controller Play(Type controller, string level, Action<scn_controller> inspector, string clicks)
	{
		return SceneControllersTests.Play(controller, level, inspector, clicks);
	}

	/// <summary>
	/// Forwards to SceneControllersTests.PlayTo; the first argument names the exit the play has to
	/// end on.
	/// </summary>
	static void PlayTo(string exit, Type controller, string level, Action<scn_controller> inspector, string clicks)
	{
		SceneControllersTests.PlayTo(exit, controller, level, inspector, clicks);
	}

	// A pointer that loads `nextLevel` when clicked at `questStage` (GoToNextSceneObject), inactive
	// until the scene shows it when `hidden`.
	static GameObject Pointer(GameObject pointer, int questStage, string nextLevel, bool hidden)
	{
		// A hidden pointer is deactivated with its children, so it can't be clicked until the
		// scene activates it.
		if (hidden)
			pointer.SetActiveRecursively(false);
		// The pointer's end panel comes from SceneControllersTests.Panel, and the same GameObject
		// is returned so the caller can keep using it.
		var go = pointer.AddComponent<GoToNextSceneObject>();
		go.questStage = questStage;
		go.nextLevel = nextLevel;
		go.endScenePanelPrefab = SceneControllersTests.Panel("pointer end panel");
		return pointer;
	}

	// A counter of `n` items of a group ("item1".."itemN" for group "item"): either CounterItems (the
	// controller forwards the taps) or TouchMouseCounterItems taking their own taps at `questStage`.
	static Counter Counter(string group, int n, bool touchMouse = false, int questStage = 10)
	{
		// Items are boxes named group + i, so group "coin" with n 2 gives "coin1" and "coin2" at x
		// = -300 + 80·i (-220 and -140); the counter starts at n, with Type "Counter" and Id "1".
		var counter = new GameObject(group + " counter");
		counter.AddComponent<SpriteText>();
		var c = counter.AddComponent<Counter>();
		c.startNumber = n;
		c.counterGroup = group;
		c.Type = "Counter";
		c.Id = "1";
		for (int i = 1; i <= n; i++)
		{
			GameObject item = TestScene.Box(group + i, -300 + 80 * i, -150);
			item.AddComponent<Animation>().clip = new AnimationClip();
			if (touchMouse)
			{
				var t = item.AddComponent<TouchMouseCounterItem>();
				t.counterGroup = group;
				t.questStage = questStage;
			}
			else
				item.AddComponent<CounterItem>().counterGroup = group;
		}
		return c;
	}

	// Hidden items "item1".."itemN" (InGameItemSprite) and the item list (TextItemContainer) they mark.
	static List<InGameItemSprite> Items(int n)
	{
		// The item list builds its text lines from this prefab, which carries a SpriteText and an
		// Item.
		GameObject textPrefab = StandIn.NewPrefab("item text");
		textPrefab.AddComponent<SpriteText>();
		textPrefab.AddComponent<Item>();
		new GameObject("item list").AddComponent<TextItemContainer>().spriteTextPrefab = textPrefab.GetComponent<SpriteText>();
		var items = new List<InGameItemSprite>();
		for (int i = 1; i <= n; i++)
		{
			var item = TestScene.Box<InGameItemSprite>("item" + i, -300 + 80 * i, -150);
			// The Item name is the same as the object's name, so a click token and the item it
			// finds agree.
			item.GetComponent<Item>().itemName = "item" + i;
			item.gameObject.AddComponent<Animation>().clip = new AnimationClip();
			items.Add(item);
		}
		return items;
	}

	// Silhouette pieces "silhouette1".."silhouetteN", each with its list item in a scroll list.
	static void Silhouettes(int n)
	{
		// All silhouette pieces share one scroll list; each entry is created from the prefab under
		// the piece's name, and the piece keeps that entry's SilhouetteObject.
		var list = new GameObject("silhouette list").AddComponent<UIScrollList>();
		GameObject listItem = StandIn.NewPrefab("silhouette item");
		listItem.AddComponent<UIListItem>();
		listItem.AddComponent<SilhouetteObject>();
		for (int i = 1; i <= n; i++)
		{
			var element = TestScene.Box<ElementForSilhouette>("silhouette" + i, -300 + 80 * i, -150);
			element.silhouetteScrollList = list;
			element.silhouette = ((UIListItem)list.CreateItem(listItem, "silhouette" + i)).GetComponent<SilhouetteObject>();
		}
	}

	// ---- scenes whose exit is another component of the scene ----

	[Fact]
	public void Scene17DialogEndsOnThePointerToTheBedroom()
	{
		// Seven background clicks run through the dialog before the pointer, hidden until the
		// scene shows it, is clicked.
		PlayTo("Scene17_Bedroom", typeof(scn17_controller), "Scene17",
			c => Pointer(((scn17_controller)c).pointerToBedroom, 0, "Scene17_Bedroom", true),
			"background background background background background background background pointerToBedroom");
	}

	[Fact]
	public void Scene22IntroAndDialogEndOnThePointerAtStage40()
	{
		// The pointer answers only at quest stage 40, so the scene has to reach that stage by the
		// end of its intro and dialog.
		PlayTo("Scene23", typeof(scn22_controller), "Scene22",
			c => Pointer(TestScene.Box("pointer", 300, -200), 40, "Scene23", false), "@ @ pointer");
	}

	[Fact]
	public void Scene80BackgroundsCrossFadeThenThePointerAtStage50LeavesIt()
	{
		// Same pattern at stage 50, after the background cross-fade.
		PlayTo("Scene81", typeof(scn80_controller), "Scene80",
			c => Pointer(TestScene.Box("pointer", 300, -200), 50, "Scene81", false), "~ pointer");
	}

	[Fact]
	public void Scene69LetterThenTheTimedButtonLoadsTheNextLevel()
	{
		// The timed button runs for 2 s and loads Scene70; the letter drop comes first.
		PlayTo("Scene70", typeof(scn69_controller), "Scene69", c =>
		{
			GameObject button = TestScene.Box("buttonTimer", 300, -200);
			button.AddComponent<UIButton>();
			var timer = button.AddComponent<ButtonTimer>();
			timer.gameDuration = 2;
			timer.spriteForward = new GameObject("timer bar").AddComponent<PackedSprite>();
			timer.nextLevel = "Scene70";
			timer.endScenePanelPrefab = SceneControllersTests.Panel("timer end panel");
			((scn69_controller)c).buttonTimer = timer;
		}, "letterDropCollider ~ buttonTimer");
	}

	[Fact]
	public void Scene70aShowsItsStartPanelAndHandsOverAtStage10()
	{
		// No inspector and no clicks: starting the scene alone has to reach quest stage 10.
		Play(typeof(scn70a_controller), "Scene70a", null, "");

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(10, Quest.Get());
	}

	[Fact]
	public void NoteActivatorShowsTheNoteAndLoadsTheNextLevel()
	{
		TestScene.Reset();
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		var activator = TestScene.Box<NoteActivator>("envelope", 300, -200);
		activator.note = new GameObject("note");
		activator.note.SetActive(false);
		activator.nextLevel = "Scene2a";
		activator.endScenePanelPrefab = SceneControllersTests.Panel("end panel");
		StandIn.Frame();

		// The note shows on the click itself; the level load follows within a second.
		TestScene.ClickOn(activator);
		Assert.True(activator.note.activeSelf);
		StandIn.RunFor(1);

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal("Scene2a", Application.loadedLevelName);
	}

	// ---- counter searches ----

	[Theory]
	[InlineData(typeof(scn16_controller), "Scene16")]
	[InlineData(typeof(scn70_controller), "Scene70")]
	public void CounterSearchLoadsTheNextLevelWhenEveryCounterIsZero(Type controller, string level)
	{
		// Two counters, coin with 2 items and key with 1, set on the controller's "counters"
		// field; the three clicks bring both to zero.
		PlayTo("nextLevelName", controller, level, c => SceneControllersTests.Set(c, "counters", new[] { Counter("coin", 2), Counter("key", 1) }),
			"coin1 coin2 key1");
	}

	[Fact]
	public void Scene21BookCounterThenDialogEndsOnThePointer()
	{
		PlayTo("Scene22", typeof(scn21_controller), "Scene21", c =>
		{
			// These book items take their own taps at stage 10; the pointer stays hidden until the
			// dialog ends.
			Counter("book", 2, true, 10);
			Pointer(((scn21_controller)c).pointer, 0, "Scene22", true);
		}, "book1 book2 @ pointer");
	}

	[Fact]
	public void Scene23CounterSearchLoadsTheNextLevel()
	{
		// The items here answer their own taps at stage 30.
		PlayTo("nextLevel", typeof(scn23_controller), "Scene23", c => Counter("item", 2, true, 30), "item1 item2");
	}

	[Fact]
	public void Scene53CounterSearchShowsTheBottleThatLeavesTheScene()
	{
		// Here at stage 0; the bottle collider they reveal is the exit.
		PlayTo("nextLevel", typeof(scn53_controller), "Scene53", c => Counter("item", 2, true, 0), "item1 item2 bottleCollider");
	}

	[Fact]
	public void Scene63CounterSearchShowsThePointerThatLeavesTheScene()
	{
		PlayTo("nextLevel", typeof(scn63_controller), "Scene63", c => Counter("item", 2), "item1 item2 pointer");
	}

	// ---- silhouette searches ----

	[Theory]
	[InlineData(typeof(scn38_controller), "Scene38", "silhouette1 silhouette2 silhouette3")]
	[InlineData(typeof(scn58_controller), "Scene58", "silhouette1 silhouette2 silhouette3 shield")]
	[InlineData(typeof(scn64_controller), "Scene64", "silhouette1 silhouette2 silhouette3")]
	[InlineData(typeof(scn19_controller), "Scene19", "@ silhouette1 silhouette2 silhouette3")]
	public void SilhouetteSearchLoadsTheNextLevelWhenEveryPieceIsTaken(Type controller, string level, string clicks)
	{
		PlayTo("nextLevel", controller, level, c =>
		{
			// Three pieces for every scene; Scene19 also needs its expected count set to 3.
			Silhouettes(3);
			if (c is scn19_controller)
				((scn19_controller)c).numberSilhouette = 3;
		}, clicks);

		// After the search TagVariable1 is back at 0.
		Assert.Equal(0, Globals.TagVariable1);
	}

	// ---- hidden-object searches ----

	[Fact]
	public void Scene10HiddenObjectsOpenThePictureToTheNextLevel()
	{
		// The picture's exit collider starts inactive, so it can only be clicked after both items
		// are found.
		PlayTo("nextLevelName", typeof(scn_10_controller), "Scene10", c =>
		{
			Items(2);
			((scn_10_controller)c).nextLevelCollider.gameObject.SetActiveRecursively(false);
		}, "item1 item2 nextLevelCollider");
	}

	[Fact]
	public void Scene37SearchPillowKeysAndBedLoadTheNextLevel()
	{
		PlayTo("nextLevel", typeof(scn37_controller), "Scene37", c => Items(2), "item1 item2 keysInGame bedCollider");

		// Finding the keys puts "nkey1" into the inventory.
		Assert.Contains("nkey1", H2Inventory.Instance.ResourcesIds);
	}

	[Fact]
	public void Scene29SearchDropsTheBearAndTheDollLeavesTheScene()
	{
		PlayTo("nextLevel", typeof(scn29_controller), "Scene29", c =>
		{
			// Two items, and the controller is told it needs two.
			Items(2);
			((scn29_controller)c).needsItems = 2;
		}, "item1 item2 kukla");
	}

	[Theory]
	[InlineData(typeof(scn34_controller), "Scene34", "item1 item2 chestCollider")]
	[InlineData(typeof(scn51_controller), "Scene51", "item1 item2")]
	public void InteractiveItemsSearchLoadsTheNextLevel(Type controller, string level, string clicks)
	{
		// Items(2) goes into the controller's "interactiveItems" field through
		// SceneControllersTests.Set.
		PlayTo("nextLevel", controller, level, c => SceneControllersTests.Set(c, "interactiveItems", Items(2)), clicks);
	}

	[Fact]
	public void Scene30DollHitFiveTimesThenTheLetterLoadsTheNextLevel()
	{
		PlayTo("nextLevel", typeof(scn30_controller), "Scene30", c =>
		{
			// Six doll objects on the controller; five hits on the doll head come before the
			// letter.
			var dolls = new GameObject[6];
			for (int i = 0; i < 6; i++)
				dolls[i] = new GameObject("doll" + i);
			((scn30_controller)c).dolls = dolls;
		}, "dollHeadCollider dollHeadCollider dollHeadCollider dollHeadCollider dollHeadCollider letterCollider");
	}

	[Fact]
	public void Scene2StoryAndThompsonsPagedDialogLoadTheNextLevel()
	{
		PlayTo("nextSceneName", typeof(scn_2_controller), "Scene2", c =>
		{
			// Thompson's text as a child of the controller's dialog: 300 wide, 10-unit characters
			// and at most 3 lines a page, so the text is split into pages.
			var text = new GameObject("thompson text");
			text.transform.parent = ((scn_2_controller)c).thomplsonDialog.transform;
			var label = text.AddComponent<SpriteText>();
			label.maxWidth = 300;
			label.characterSize = 10;
			var dialog = text.AddComponent<LocalizableItem>();
			dialog.Id = "1";
			dialog.maxLinesInPage = 3;
		}, "backgroundSprite backgroundSprite backgroundSprite");
	}

	// ---- rollers, drag and the input routers ----

	// Presses on the roller, turns the pointer 80° counter-clockwise round its centre, releases.
	static void Turn(GameObject roller, bool touch)
	{
		// The pointer moves on a circle of 30 px round the roller's screen point, from 0 to 80
		// degrees in 8-degree steps: 11 positions, the first a press, the rest moves, each with
		// its own frame. The mouse release uses the last mouse position; the touch end is given
		// the 80-degree point again.
		Vector2 centre = StandIn.ScreenPointOf(roller);
		for (int a = 0; a <= 80; a += 8)
		{
			var p = centre + 30 * new Vector2(Mathf.Cos(a * Mathf.Deg2Rad), Mathf.Sin(a * Mathf.Deg2Rad));
			if (touch)
			{
				if (a == 0) StandIn.TouchBegan(p); else StandIn.TouchMoved(p);
			}
			else if (a == 0)
				StandIn.MouseDown(p);
			else
				StandIn.MouseMove(p);
			StandIn.Frame();
		}
		if (touch)
			StandIn.TouchEnded(centre + 30 * new Vector2(Mathf.Cos(80 * Mathf.Deg2Rad), Mathf.Sin(80 * Mathf.Deg2Rad)));
		else
			StandIn.MouseUp(Input.mousePosition);
		StandIn.Frame();
	}

	static GameObject[] Digits(Transform roller)
	{
		var digits = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			digits[i] = new GameObject("digit" + i);
			digits[i].transform.parent = roller;
		}
		return digits;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RollerTurnedByThePointerShowsAndReportsItsDigit(bool touch)
	{
		TestScene.Reset();
		// Roller mode is set before the roller is built.
		Globals.SetGameMode(SearchHelper.SearchMode.Roller);
		GameObject roller = TestScene.Box("roller", 100, 0, 100);
		// Ten digit children; after the turn only digit 1 shows.
		GameObject[] digits = Digits(roller.transform);
		int reported = -1;
		if (touch)
		{
			var r = roller.AddComponent<TouchRoller>();
			r.worldCamera = Camera.main;
			r.numbers = digits;
			// The change event's currentRollNumber is stored; reported stays -1 if it never fires.
			r.RollChnaged += (sender, e) => reported = e.currentRollNumber;
		}
		else
		{
			var r = roller.AddComponent<MouseRoller>();
			r.numbers = digits;
			r.RollChnaged += (sender, e) => reported = e.currentRollNumber;
		}
		StandIn.Frame();

		Turn(roller, touch);

		Assert.Empty(StandIn.Exceptions);
		Assert.True(digits[1].activeSelf);
		Assert.False(digits[0].activeSelf);
		Assert.Equal(1, reported);
	}

	[Fact]
	public void Scene50RollersSetToTheCodeOpenTheLock()
	{
		// Four rollers 150 px apart with the code 1, 0, 0, 0; one Turn of the first roller, which
		// takes a roller from 0 to 1 in the roller test, has to open the lock and load nextLevel.
		MouseRoller[] rollers = new MouseRoller[4];
		Play(typeof(scn50_controller), "Scene50", c =>
		{
			for (int i = 0; i < 4; i++)
			{
				rollers[i] = TestScene.Box<MouseRoller>("roller" + i, -300 + 150 * i, 0, 100);
				rollers[i].numbers = Digits(rollers[i].transform);
			}
			((scn50_controller)c).rollers = rollers;
			((scn50_controller)c).numbers = new[] { 1, 0, 0, 0 };
		}, "");

		Turn(rollers[0].gameObject, false);
		StandIn.RunFor(2);

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal("nextLevel", Application.loadedLevelName);
	}

	[Fact]
	public void Scene43KeyDroppedOnTheDoorLoadsTheNextLevel()
	{
		Play(typeof(scn43_controller), "Scene43", c =>
		{
			// The key prefab "nkey1" is built as an inventory element with a drag cursor and
			// registered under its id; the door receiver accepts only that id.
			GameObject key = StandIn.NewPrefab("nkey1");
			key.AddComponent<PackedSprite>().width = 50;
			key.AddComponent<MeshRenderer>();
			key.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
			key.AddComponent<H2InventoryElement>();
			GameObject cursor = StandIn.NewPrefab("key cursor");
			cursor.AddComponent<MeshRenderer>();
			cursor.AddComponent<PackedSprite>();
			key.AddComponent<H2DraggableActionElement>().mouseSpritePrefab = cursor;
			StandIn.RegisterPrefab("nkey1", key.GetComponent<H2InventoryElement>());
			var door = TestScene.Box<H2DraggableActionReceiver>("door", 200, 100, 100);
			door.inventoryResourceId = "nkey1";
			((scn43_controller)c).dr = door;
		}, "");
		Assert.Contains("nkey1", H2Inventory.Instance.ResourcesIds);

		// Clicking the key element enters InventoryAction mode; the click on the door then uses
		// the key.
		TestScene.ClickOn(UnityEngine.Object.FindObjectOfType(typeof(H2DraggableActionElement)) as Component);
		Assert.Equal(GameMode.InventoryAction, Globals.gm());
		TestScene.ClickOn(GameObject.Find("door"));
		StandIn.RunFor(3);

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal("nextLevel", Application.loadedLevelName);
	}

	[Fact]
	public void ShortClickIsASceneTapButALongPressOrADragIsNot()
	{
		var c = (scn42_controller)Play(typeof(scn42_controller), "Scene42", null, "");
		Vector2 sund = StandIn.ScreenPointOf(c.sundCollider.gameObject);

		// A drag that ends on the sund collider and a one-second press there are neither taken as
		// a tap: the quest stays at 0.
		StandIn.Drag(sund + new Vector2(80, 0), sund);
		StandIn.MouseDown(sund);
		StandIn.RunFor(1);
		StandIn.MouseUp(sund);
		StandIn.RunFor(2);
		Assert.Equal(0, Quest.Get());

		// A plain click is the tap, and it loads nextLevel.
		StandIn.Click(sund);
		StandIn.RunFor(2);
		Assert.Equal("nextLevel", Application.loadedLevelName);
	}

	// A hint on the screen: a tap on it adds a hint and takes it away (Hint.OnTouch).
	static Hint TapTarget()
	{
		TestScene.Reset();
		var hint = TestScene.Box<Hint>("hint", 300, -200);
		hint.gameObject.AddComponent<Animation>().clip = new AnimationClip();
		StandIn.Frame();
		return hint;
	}

	// A tap on the hint through the input router the test set up: no script exception, one hint more.
	static void TapAddsAHint(Hint hint)
	{
		// The count is read before the tap and must be one higher two seconds after it.
		int hints = Globals.GetHintCount();
		StandIn.Frame();
		StandIn.Tap(StandIn.ScreenPointOf(hint.gameObject));
		StandIn.RunFor(2);
		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(hints + 1, Globals.GetHintCount());
	}

	[Fact]
	public void MobileTouchControllerRoutesATapToTheSceneObjects()
	{
		Hint hint = TapTarget();
		// With TouchController routing, the tap also hides the hint.
		new GameObject("tap controller").AddComponent<TouchController>();

		TapAddsAHint(hint);

		Assert.False(hint.gameObject.activeSelf);
	}

	[Fact]
	public void TouchInputControllerHandsTheTapPositionToItsReceivers()
	{
		Hint hint = TapTarget();
		// The hint object is the only receiver of TouchInputController's shared instance.
		TouchInputController.instance.receiverObjects = new[] { hint.gameObject };

		TapAddsAHint(hint);
	}

	[Fact]
	public void SpotLightFollowsThePointerOnlyWhileSearching()
	{
		TestScene.Reset();
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		var light = new GameObject("spot");
		light.transform.position = new Vector3(0, 0, -5);
		light.AddComponent<Light>();
		light.AddComponent<MoveSpotLight>().camera = Camera.main;
		// (812, 584) is 300 px right of and 200 px above (512, 384); after three seconds in Search
		// mode the light stands within 10 units of (300, 200).
		StandIn.MouseMove(new Vector2(812, 584));
		StandIn.RunFor(3);
		Assert.InRange(light.transform.position.x, 290, 310);
		Assert.InRange(light.transform.position.y, 190, 210);

		// Out of Search mode the light stays put, though the pointer moves 600 px left.
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		StandIn.MouseMove(new Vector2(212, 584));
		StandIn.RunFor(3);

		Assert.Empty(StandIn.Exceptions);
		Assert.InRange(light.transform.position.x, 290, 310);
	}

	[Fact]
	public void LockedDoorSoundPlaysOnClickButNotInTheMenu()
	{
		TestScene.Reset();
		// The audio source is tagged "soundsSource", and the locked clip is named "locked" so the
		// played list can be checked.
		new GameObject("sounds").AddComponent<AudioSource>().gameObject.tag = "soundsSource";
		new GameObject("sound controller").AddComponent<SoundController>().locked = new AudioClip { name = "locked" };
		var door = TestScene.Box<scn35_PlaySoundWhenClick>("door", 200, 100);
		StandIn.Frame();

		// In Menu mode the click plays nothing; in None mode it plays the locked clip once.
		Globals.SetGameMode(SearchHelper.SearchMode.Menu);
		TestScene.ClickOn(door);
		Assert.Empty(StandIn.PlayedSounds);
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		TestScene.ClickOn(door);

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(new[] { "locked" }, StandIn.PlayedSounds);
	}

	[Fact]
	public void Scene61ReturnPathSkipsTheDialogToTheLeftArc()
	{
		// Coming from Scene56a, the scene skips its dialog and the left arc leads out.
		Globals.SetLastLevelName("Scene56a");

		PlayTo("leftArcLevel", typeof(scn61_controller), "Scene61", null, "leftArc");
	}

	[Fact]
	public void Scene61ReturnPathWithNoCameraSetUsesTheMainCamera()
	{
		// Coming from Scene58a with the controller's "wc" field cleared, the right arc still leads
		// out.
		Globals.SetLastLevelName("Scene58a");

		PlayTo("rightArcLevel", typeof(scn61_controller), "Scene61", c => SceneControllersTests.Set(c, "wc", null), "rightArc");
	}

	// ---- hint and blum components act in the mode their scenes set ----

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void HintCounterTappedDuringTheSearchTakesAHint(bool newCounter)
	{
		Play(typeof(scn_10_controller), "Scene10", c =>
		{
			Items(1);
			// The counter is either HintCountTextNew with its HintBar child and a "hintbar_h"
			// sprite, or a plain HintCountText.
			GameObject counter = TestScene.Box("hint counter", 300, -250);
			if (newCounter)
			{
				counter.AddComponent<HintCountTextNew>();
				var bar = new GameObject("hint bar");
				bar.transform.parent = counter.transform;
				bar.AddComponent<PackedSprite>();
				bar.AddComponent<HintBar>();
				new GameObject("hintbar_h").AddComponent<PackedSprite>();
			}
			else
				counter.AddComponent<HintCountText>();
		}, "");
		// One hint is added so there is one to take; the tap takes it and the mode stays Search.
		Globals.IncrementHintCount(1);
		int hints = Globals.GetHintCount();

		TestScene.ClickOn(GameObject.Find("hint counter"));

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(SearchHelper.SearchMode.Search, Globals.GetGameMode());
		Assert.Equal(hints - 1, Globals.GetHintCount());
	}

	[Fact]
	public void BlumerBlocksTheSearchAfterFiveRandomClicks()
	{
		PackedSprite bloom = null;
		Play(typeof(scn_10_controller), "Scene10", c =>
		{
			Items(1);
			// A 2000-unit box at z 5, behind the scene, with no hit colliders listed.
			var blumer = TestScene.Box<BlumerHitObject>("blumer", 0, 0, 2000);
			blumer.transform.position = new Vector3(0, 0, 5);
			blumer.worldCamera = Camera.main;
			blumer.hitColliders = new Collider[0];
			bloom = new GameObject("bloom").AddComponent<PackedSprite>();
			bloom.gameObject.SetActive(false);
			blumer.bloomSprite = bloom;
		}, "@ @ @ @");
		// After four clicks the bloom is still off; the fifth turns it on and switches to Blum
		// mode.
		Assert.False(bloom.gameObject.activeSelf);

		StandIn.Click(new Vector2(100, 100));

		Assert.Empty(StandIn.Exceptions);
		Assert.True(bloom.gameObject.activeSelf);
		Assert.Equal(SearchHelper.SearchMode.Blum, Globals.GetGameMode());
	}

	[Fact]
	public void HintPanelOpensOnItsColliderInADialogScene()
	{
		Collider hint = null;
		Play(typeof(scn78_controller), "Scene78", c =>
		{
			// The panel starts its "Bring In Back" transition with its hint page collider
			// disabled; the hint button has to enable it.
			var panel = SceneControllersTests.Panel("hint panel");
			hint = TestScene.Box("hint page", 400, 300, 20, panel.transform).GetComponent<Collider>();
			panel.StartTransition("Bring In Back");
			panel.gameObject.AddComponent<HintPanelNew>().showHideCollider = TestScene.Box("hint button", 400, -300).GetComponent<Collider>();
		}, "");
		Assert.False(hint.enabled);

		TestScene.ClickOn(GameObject.Find("hint button"));

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(SearchHelper.SearchMode.None, Globals.GetGameMode());
		Assert.True(hint.enabled);
		Assert.Equal(10, Quest.Get());
	}

	[Fact]
	public void HintStarterFillsTheBarAndAddsAHintWhenThereIsNone()
	{
		TestScene.Reset();
		SceneControllersTests.ForgetStaticHandlers();
		// No hints, and the bar fills in 2 s, so 2.5 s after StartHintProcess one hint has been
		// added.
		Globals.HintCount = 0;
		var bar = new GameObject("hint bar").AddComponent<HintBar>();
		bar.timeToFill = 2;
		new GameObject("hintbar_h").AddComponent<PackedSprite>();
		StandIn.Frame();

		HintStarter.Instance.StartHintProcess();
		StandIn.RunFor(2.5f);

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(1, Globals.GetHintCount());
	}

	[Fact]
	public void PointerObjectLoadsTheNextLevelWhenItIsClicked()
	{
		TestScene.Reset();
		TestScene.Box("wall", -200, 0);
		var pointer = TestScene.Box<goto_next_scene_object>("pointer", 200, 0);
		pointer.nextLevel = "Scene12";
		pointer.endScenePanelPrefab = SceneControllersTests.Panel("end panel");
		StandIn.Frame();

		// A click on another collider leaves the quest at 0; the pointer click loads Scene12
		// within a second.
		TestScene.ClickOn(GameObject.Find("wall"));
		Assert.Equal(0, Quest.Get());
		TestScene.ClickOn(pointer);
		StandIn.RunFor(1);

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal("Scene12", Application.loadedLevelName);
	}
}

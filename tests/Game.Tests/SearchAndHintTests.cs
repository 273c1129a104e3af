/*
 * Tests the hidden-object, word-list, silhouette and counter searches, the misclick blur and the
 * hint counters, bars and panels. Each test calls Level to start a fresh level, builds the scene's
 * objects by hand, lets StandIn run a few frames so the components set themselves up, then taps
 * with TestScene.ClickOn or StandIn.Click and checks Globals, texts, active flags and the loaded
 * level. Globals' statics (HintCount, TagVariable1, both game modes and the two static events) are
 * shared by all tests, so Level resets the ones the tests read and each test sets its mode itself.
 * Helpers such as Silhouette, H2Object, H2HintCounter and Counter build the parts several tests
 * repeat.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Issue 7: hidden-object, word-list, silhouette and counter searches, the misclick penalty, and hints.
public class SearchAndHintTests
{
	// A fresh engine on the named level: main camera, a sound source, English texts, the given hints,
	// and no handlers left on Globals' static events by earlier scenes.
	static Camera Level(string name, int hints = 0)
	{
		// Reset comes before the event clearing, the settings and the level load, so everything
		// below starts from Reset's state and not from the previous test's objects.
		TestScene.Reset();
		// The events are private static fields of Globals, reached by reflection with NonPublic |
		// Static; if one were renamed, GetField would return null and SetValue would throw before
		// the test starts.
		foreach (string e in new[] { "HintCountChanged", "TagVariableChanged" })
			typeof(Globals).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Globals.UserLanguage = LocalizarionLanguage.English;
		// A known starting count lets the hint tests check exact values, e.g. hints: 2 and one
		// collected Hint gives 3.
		Globals.HintCount = hints;
		Application.LoadLevel(name);
		new GameObject("sounds").AddComponent<AudioSource>().gameObject.tag = "soundsSource";
		// The MainCamera tag is what makes Camera.main return this camera; tests that need it
		// later, such as the misclick test, keep the return value.
		return TestScene.NewCamera("Main Camera", "MainCamera");
	}

	/// <summary>
	/// A UIPanel on a prefab named "endscene"; tests hand it to a controller's end-panel field or
	/// register it under that name.
	/// </summary>
	static UIPanel EndPanel()
	{
		return StandIn.NewPrefab("endscene").AddComponent<UIPanel>();
	}

	/// <summary>
	/// Each call makes a new "sparkles" prefab; the hint code places a clone of it on the item it
	/// points at.
	/// </summary>
	static ParticleEmitter Sparkles()
	{
		return StandIn.NewPrefab("sparkles").AddComponent<ParticleEmitter>();
	}

	// The one hint-particle clone in the scene.
	static Vector3 SparklesAt()
	{
		// Single throws unless exactly one emitter is found, so a test fails both when no hint was
		// shown and when two were.
		return ((ParticleEmitter[])Object.FindObjectsOfType(typeof(ParticleEmitter))).Single().transform.position;
	}

	// The bar's filling part, found by name.
	static void HintBarFill()
	{
		// Only the name "hintbar_h" links this sprite to the bar;
		// HintBarWithNoFillingPartStillFillsAndGivesAHint leaves it out on purpose.
		new GameObject("hintbar_h").AddComponent<SpriteBase>();
	}

	/// <summary>
	/// Builds both halves of a silhouette item: a UIListItem with the SilhouetteObject under the
	/// scroll list, and a clickable ElementForSilhouette box at (x, 0) that points back at it, at
	/// the list and at its own sparkles.
	/// </summary>
	static ElementForSilhouette Silhouette(string name, float x, UIScrollList list)
	{
		var listItem = new GameObject(name + " silhouette");
		listItem.transform.parent = list.transform;
		listItem.AddComponent<UIListItem>();
		var element = TestScene.Box<ElementForSilhouette>(name, x, 0);
		element.silhouette = listItem.AddComponent<SilhouetteObject>();
		element.silhouetteScrollList = list;
		element.hintParticleEmitter = Sparkles();
		return element;
	}

	/// <summary>
	/// The box is named itemName + " object", but the word list is built from itemName, which
	/// appears capitalised in the list ("soap" shows as "Soap").
	/// </summary>
	static H2SearchTextObject H2Object(string itemName, float x)
	{
		var found = TestScene.Box<H2SearchTextObject>(itemName + " object", x, 0);
		found.itemName = itemName;
		return found;
	}

	// The H2 hint button: a counter label with its recharging bar (under a search panel, the panel sets its time).
	static GameObject H2HintCounter(Transform parent, float timeToFill = 10)
	{
		// With a parent (a search panel) the panel's hintTime sets the refill time; with null the
		// bar's own timeToFill is used, 10 s unless given.
		var counter = TestScene.Box("hint counter", 400, 300, parent: parent);
		counter.AddComponent<SpriteText>();
		var hints = counter.AddComponent<H2HintCountText>();
		hints.hintBarEnabled = true;
		hints.hintParticles = Sparkles();
		var bar = new GameObject("hint bar");
		bar.transform.parent = counter.transform;
		bar.AddComponent<SpriteBase>();
		bar.AddComponent<H2HintBar>().timeToFill = timeToFill;
		HintBarFill();
		return counter;
	}

	/// <summary>
	/// startNumber is the count shown as "&lt;Group&gt; x n"; CounterItems count against it only
	/// when their counterGroup equals this group.
	/// </summary>
	static Counter Counter(string group, int start)
	{
		var go = new GameObject(group + " counter");
		go.AddComponent<SpriteText>();
		var counter = go.AddComponent<Counter>();
		counter.counterGroup = group;
		counter.startNumber = start;
		return counter;
	}

	[Fact]
	public void HiddenObjectSearchCountsTappedItemsRemovesThemAndRaisesAllItemsCollected()
	{
		var camera = Level("Scene37");
		H2SceneBuilder.Inventory(0);
		new GameObject("localization").AddComponent<LocalizationManager>();
		var textPrefab = StandIn.NewPrefab("item text");
		textPrefab.AddComponent<SpriteText>();
		textPrefab.AddComponent<Item>();
		textPrefab.AddComponent<InGameItemSpriteText>();
		var list = new GameObject("list").AddComponent<TextItemContainer>();
		list.spriteTextPrefab = textPrefab.GetComponent<SpriteText>();
		var items = new[] { "Rope", "Map" }.Select((n, i) => {
			var go = TestScene.Box(n.ToLower(), -100 + 200 * i, 0);
			go.AddComponent<Item>().itemName = n;
			return go.AddComponent<InGameItemSprite>();
		}).ToArray();
		var controller = new GameObject("scn37").AddComponent<scn37_controller>();
		controller.wc = camera;
		controller.searchPanel = new GameObject("search panel").AddComponent<UIPanel>();
		controller.pillow = new GameObject("pillow");
		controller.pillow.AddComponent<Animation>().clip = new AnimationClip();
		// The frames let the controller set itself up before the test attaches its handlers to
		// controller.searchHelper.
		StandIn.Frames(3);
		var collected = new List<int>();
		int allCollected = 0;
		controller.searchHelper.ItemCollected += (s, e) => collected.Add(e.ItemsCollected);
		controller.searchHelper.AllItemsCollected += (s, e) => allCollected = e.ItemsCollected;

		TestScene.ClickOn(items[0]);
		TestScene.ClickOn(items[1]);

		// Each ItemCollected event carries the running total, so two taps give 1 then 2, and
		// AllItemsCollected fires with 2 once both items are gone.
		Assert.Equal(new[] { 1, 2 }, collected);
		Assert.Equal(2, allCollected);
		Assert.All(items, i => Assert.False(i.gameObject.active));
		var texts = list.GetComponentsInChildren<InGameItemSpriteText>();
		// Five texts are listed in this order although only two items are placed; only the two
		// tapped ones turn gray.
		Assert.Equal(new[] { "Lantern", "Rope", "Compass", "Map", "Bottle" }, texts.Select(t => t.GetText()));
		Assert.Equal(new[] { "Rope", "Map" }, texts.Where(t => t.GetColor() == Color.gray).Select(t => t.GetText()));
		Assert.Equal(30, Quest.Get());
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void H2WordSearchStrikesOffEachFoundWordAndRunsTheActionWhenTheListIsDone()
	{
		Level("Scene8_Leftwing_Bathroom");
		H2SceneBuilder.Inventory(0);
		StandIn.RegisterPrefab("endscene", EndPanel());
		new GameObject("localizator").AddComponent<Localizator>();
		var list = new GameObject("words").AddComponent<H2TextItemContainer>();
		list.foundedTextColor = Color.gray;
		var objects = new[] { "soap", "towel", "brush", "mirror" }.Select((n, i) => H2Object(n, -150 + 100 * i)).ToArray();
		var controller = new GameObject("S8LB");
		// finalItemsCount 4 equals the four objects placed, so the fourth find completes the list
		// and runs S8LB's action.
		controller.AddComponent<H2CommonTextSearchManager>().finalItemsCount = 4;
		controller.AddComponent<S8LB>();
		StandIn.Frames(2);

		foreach (var found in objects)
			TestScene.ClickOn(found);

		var words = list.GetComponentsInChildren<SpriteText>();
		Assert.Equal(new[] { "Soap", "Towel", "Brush", "Mirror" }, words.Select(w => w.Text));
		Assert.All(words, w => Assert.Equal(Color.gray, w.color));
		Assert.All(objects, o => Assert.False(o.gameObject.active));
		Assert.Equal(GameMode.Common, Globals.gm());
		// The mode is already back to Common after the last find; the zoom level loads only after
		// two more seconds.
		StandIn.RunFor(2);
		Assert.Equal("Scene8_Leftwing_Bathroom_Zoom", Application.loadedLevelName);
	}

	[Fact]
	public void H2WordSearchWithCountersCountsEachWordDownAndRunsTheActionAtTheEnd()
	{
		Level("Scene8_Stairs");
		new GameObject("localizator").AddComponent<Localizator>();
		var list = new GameObject("words").AddComponent<H2TextItemContainerWithCounter>();
		list.foundedTextColor = Color.gray;
		// Both boxes share the itemName "books", so they make one line with a count instead of two
		// lines.
		var books = new[] { TestScene.Box<H2SearchTextWithCounterObject>("book 1", -100, 0), TestScene.Box<H2SearchTextWithCounterObject>("book 2", 100, 0) };
		foreach (var b in books) b.itemName = "books";
		var manager = new GameObject("search").AddComponent<H2CommonTextSearchManager>();
		manager.finalItemsCount = 2;
		bool done = false;
		manager.actionWhenItemsCollected = () => done = true;
		Globals.setgm(GameMode.Search);
		StandIn.Frames(2);
		// Index 1 is the books line; index 0 is "Candles x 3", which is listed though no candle is
		// placed.
		var booksText = list.GetComponentsInChildren<SpriteText>()[1];
		Assert.Equal("Books x 2", booksText.Text);

		TestScene.ClickOn(books[0]);
		// At one left the suffix is dropped entirely ("Books", not "Books x 1"); the action waits
		// until the last book.
		Assert.Equal("Books", booksText.Text);
		Assert.False(done);
		TestScene.ClickOn(books[1]);

		Assert.Equal(Color.gray, booksText.color);
		Assert.True(done);
		Assert.Equal("Candles x 3", list.GetComponentsInChildren<SpriteText>()[0].Text);
	}

	[Fact]
	public void SilhouetteSceneCountsDownToZeroAndMovesOn()
	{
		Level("Scene38");
		H2SceneBuilder.Inventory(0);
		var list = new GameObject("silhouettes").AddComponent<UIScrollList>();
		var elements = new[] { Silhouette("vase", -100, list), Silhouette("cup", 100, list) };
		var controller = new GameObject("scn38").AddComponent<scn38_controller>();
		controller.nextLevel = "Scene39";
		controller.endScenePanelPrefab = EndPanel();
		StandIn.Frames(2);
		// After the start frames TagVariable1 holds the number of silhouettes still to find, 2
		// here, and each find lowers it by one.
		Assert.Equal(2, Globals.TagVariable1);

		TestScene.ClickOn(elements[0]);
		Assert.Equal(1, Globals.TagVariable1);
		// The found element has been destroyed; Unity's overloaded == makes a destroyed object
		// compare equal to null.
		Assert.True(elements[0] == null);
		Assert.Single(list.GetComponentsInChildren<SilhouetteObject>());
		TestScene.ClickOn(elements[1]);
		// The frames let the controller see the zero and load its nextLevel, "Scene39".
		StandIn.Frames(2);

		Assert.Equal(0, Globals.TagVariable1);
		Assert.Equal("Scene39", Application.loadedLevelName);
	}

	[Fact]
	public void CounterSearchLowersTheCounterForEachFoundItemAndFiresCounterIsZero()
	{
		var camera = Level("Scene16");
		camera.gameObject.AddComponent<CameraPositioner>();
		H2SceneBuilder.Inventory(0);
		new GameObject("localization").AddComponent<LocalizationManager>();
		var coins = Counter("coins", 2);
		coins.Type = "Counter";
		coins.Id = "1";
		var items = new[] { TestScene.Box<CounterItem>("coin 1", -100, 0), TestScene.Box<CounterItem>("coin 2", 100, 0) };
		foreach (var i in items) i.counterGroup = "coins";
		var controller = new GameObject("scn16").AddComponent<scn16_controller>();
		controller.counters = new[] { coins };
		controller.endSceneAnimationPanel = EndPanel();
		controller.nextLevelName = "Scene17";
		StandIn.Frames(2);
		var text = coins.GetComponent<SpriteText>();
		// Start number 2 shows as "Coins x 2", and each found coin lowers it by one down to "Coins
		// x 0".
		Assert.Equal("Coins x 2", text.Text);

		TestScene.ClickOn(items[0]);
		Assert.Equal("Coins x 1", text.Text);
		TestScene.ClickOn(items[1]);
		Assert.Equal("Coins x 0", text.Text);
		Assert.All(items, i => Assert.False(i.gameObject.active));
		StandIn.Frames(2);

		Assert.Equal("Scene17", Application.loadedLevelName);
	}

	[Fact]
	public void CounterItemTappedAgainDuringItsSoundClinksAndCountsOnce()
	{
		Level("Scene16").gameObject.AddComponent<CameraPositioner>();
		H2SceneBuilder.Inventory(0);
		var coins = Counter("coins", 2);
		var coin = TestScene.Box<CounterItem>("coin", 0, 0);
		coin.counterGroup = "coins";
		coin.sound = new AudioClip { name = "clink" };
		new GameObject("scn16").AddComponent<scn16_controller>().counters = new[] { coins };
		StandIn.Frames(2);

		// The second tap comes while the clink from the first is still playing; only one sound is
		// played and the counter goes from 2 to 1, not to 0.
		TestScene.ClickOn(coin);
		TestScene.ClickOn(coin);
		StandIn.RunFor(1);

		Assert.Equal(new[] { "clink" }, StandIn.PlayedSounds);
		Assert.Equal(1, coins.GetCounter());
	}

	// scn21, scn23 and scn53 set Search for the count and leave the clicks to the self-registering
	// TouchMouseCounterItems (TouchMouseCounterItem.cs:35 mended from None): they count only then, at their stage.
	[Fact]
	public void TouchCounterItemsCountOnlyInTheSearchAtTheirQuestStage()
	{
		Level("Scene21");
		new GameObject("input").AddComponent<MouseInputController>();
		var books = Counter("books", 2);
		bool zero = false;
		books.CounterIsZero += (s, e) => zero = true;
		var items = new[] { TestScene.Box<TouchMouseCounterItem>("book 1", -100, 0), TestScene.Box<TouchMouseCounterItem>("book 2", 100, 0) };
		foreach (var i in items) i.counterGroup = "books";
		// Stage 10 is the stage these items count at; the first tap below comes before any search
		// mode is set and must not count.
		Quest.Set(10);
		StandIn.Frames(2);

		TestScene.ClickOn(items[0]);
		Assert.Equal(2, books.GetCounter());
		// Search mode alone is not enough: at quest stage 20 the tap is still ignored.
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		Quest.Set(20);
		TestScene.ClickOn(items[0]);
		Assert.Equal(2, books.GetCounter());
		// Back at stage 10 in Search both taps count, 2 → 0, CounterIsZero fires and both items
		// are destroyed.
		Quest.Set(10);
		TestScene.ClickOn(items[0]);
		TestScene.ClickOn(items[1]);

		Assert.Equal(0, books.GetCounter());
		Assert.True(zero);
		Assert.True(items[0] == null && items[1] == null);
	}

	[Fact]
	public void MisclickPenaltyBlursTheSearchAfterFiveClicksOffTheItems()
	{
		var camera = Level("Scene10");
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		var item = TestScene.Box("item", 200, 0);
		// The 2000-wide background sits behind the item at z 10, so taps off the item land on it;
		// the item's collider is listed in hitColliders, so tapping it is not a misclick.
		var background = TestScene.Box("background", 0, 0, 2000);
		background.transform.position = new Vector3(0, 0, 10);
		var blumer = background.AddComponent<BlumerHitObject>();
		blumer.worldCamera = camera;
		blumer.hitColliders = new[] { item.GetComponent<Collider>() };
		blumer.bloomSprite = new GameObject("blur").AddComponent<SpriteBase>();
		blumer.bloomSprite.gameObject.SetActive(false);
		StandIn.Frames(2);

		// Four misses, a hit, then four more leave the blur off: the hit starts the run of misses
		// again, so only the fifth miss in a row turns it on.
		for (int i = 0; i < 4; i++) TestScene.ClickOn(background);
		TestScene.ClickOn(item);
		for (int i = 0; i < 4; i++) TestScene.ClickOn(background);
		Assert.False(blumer.bloomSprite.gameObject.active);
		TestScene.ClickOn(background);

		Assert.True(blumer.bloomSprite.gameObject.active);
		Assert.Equal(SearchHelper.SearchMode.Blum, Globals.GetGameMode());
		// After three seconds the blur hides again and the mode returns from Blum to Search.
		StandIn.RunFor(3);
		Assert.False(blumer.bloomSprite.gameObject.active);
		Assert.Equal(SearchHelper.SearchMode.Search, Globals.GetGameMode());
	}

	[Fact]
	public void H2MisclickPenaltyBlursTheWordSearchAfterFiveClicksOffTheListedObjects()
	{
		Level("Scene8_Leftwing_Bathroom");
		new GameObject("input").AddComponent<MouseInputController>();
		var soap = H2Object("soap", 200);
		var blur = new GameObject("blur");
		blur.SetActive(false);
		var blumer = new GameObject("blumer").AddComponent<H2Blumer>();
		blumer.blumerSpriteWithCollider = blur;
		Globals.setgm(GameMode.Search);
		StandIn.Frames(2);
		// (100, 100) on the screen hits no object, so each click there is a miss; the run again
		// restarts on the soap hit and the fifth miss in a row blurs.
		var off = new Vector2(100, 100);

		for (int i = 0; i < 4; i++) StandIn.Click(off);
		TestScene.ClickOn(soap);
		for (int i = 0; i < 4; i++) StandIn.Click(off);
		Assert.False(blur.active);
		StandIn.Click(off);

		Assert.True(blur.active);
		Assert.Equal(GameMode.Blum, Globals.gm());
		// The H2 blur clears after two seconds and the game mode goes back to Search.
		StandIn.RunFor(2);
		Assert.False(blur.active);
		Assert.Equal(GameMode.Search, Globals.gm());
	}

	[Fact]
	public void CollectibleHintAddsAHintAndLeavesTheScene()
	{
		Level("Scene38", hints: 2);
		var hint = TestScene.Box<Hint>("hint", 50, 50);
		StandIn.Frames(1);

		// One tap raises HintCount from 2 to 3 and deactivates the hint object.
		TestScene.ClickOn(hint);

		Assert.Equal(3, Globals.HintCount);
		Assert.False(hint.gameObject.active);
	}

	[Fact]
	public void CollectibleHintTappedAgainDuringItsAnimationChimesOnceAndAddsOneHint()
	{
		Level("Scene38", hints: 2);
		var hint = TestScene.Box<Hint>("hint", 50, 50);
		hint.hintSound = new AudioClip { name = "chime" };
		hint.gameObject.AddComponent<Animation>().clip = new AnimationClip();
		StandIn.Frames(1);

		// The second tap falls inside the hint's animation; one chime plays and only one hint is
		// added, 2 → 3.
		TestScene.ClickOn(hint);
		TestScene.ClickOn(hint);
		StandIn.RunFor(1);

		Assert.Equal(new[] { "chime" }, StandIn.PlayedSounds);
		Assert.Equal(3, Globals.HintCount);
	}

	// Spending a hint lowers the count shown and sparkles the first unfound item; at zero the bar
	// fills over its time and gives a hint back.
	[Theory]
	[InlineData(typeof(HintCountText))]
	[InlineData(typeof(HintCountTextNew))]
	public void HintCounterSpendsAHintOnAnUnfoundItemAndTheBarRechargesIt(System.Type counterType)
	{
		var camera = Level("Scene38", hints: 1);
		camera.gameObject.AddComponent<CameraPositioner>();
		var list = new GameObject("silhouettes").AddComponent<UIScrollList>();
		var elements = new[] { Silhouette("vase", -100, list), Silhouette("cup", 100, list) };
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		var counter = TestScene.Box("hint counter", 400, 300);
		// The counter stays inactive until its text, counter component and bar are all in place,
		// then is switched on once they are.
		counter.SetActive(false);
		counter.AddComponent<SpriteText>();
		if (counterType == typeof(HintCountText))
		{
			var c = counter.AddComponent<HintCountText>();
			c.GameType = HintCountText.SceneGameType.FindItemsBySilhouette;
			c.enableOnStart = true;
		}
		else
		{
			var c = counter.AddComponent<HintCountTextNew>();
			c.gameType = HintCountTextNew.SceneGameType.FindItemsBySilhouette;
			c.hintBarEnabled = true;
			c.hintParticleEmitter = Sparkles();
			// HintCountTextNew shows its own emitter, so the elements' emitters are cleared;
			// otherwise SparklesAt could find more than one clone.
			foreach (var e in elements) e.hintParticleEmitter = null;
		}
		var bar = new GameObject("hint bar");
		bar.transform.parent = counter.transform;
		bar.AddComponent<SpriteBase>();
		bar.AddComponent<HintBar>().timeToFill = 2;
		HintBarFill();
		counter.SetActive(true);
		StandIn.Frames(3);

		// The vase (x -100) is tapped as found first, so the hint must go to the cup at x 100.
		SpendsAHintThenGetsItBack(elements[0], counter);
	}

	[Fact]
	public void HintCounterInASceneWithNoHintBarSpendsAHintOnAnUnfoundItem()
	{
		Level("Scene38", hints: 1).gameObject.AddComponent<CameraPositioner>();
		Silhouette("vase", -100, new GameObject("silhouettes").AddComponent<UIScrollList>());
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		var counter = TestScene.Box("hint counter", 400, 300);
		counter.AddComponent<SpriteText>();
		var c = counter.AddComponent<HintCountText>();
		c.GameType = HintCountText.SceneGameType.FindItemsBySilhouette;
		c.enableOnStart = true;
		StandIn.Frames(2);

		TestScene.ClickOn(counter);

		Assert.Equal(0, Globals.HintCount);
		// With no bar the hint is still spent, 1 → 0, and the sparkles go to the only unfound
		// item, placed at z -30.
		Assert.Equal(new Vector3(-100, 0, -30), SparklesAt());
	}

	[Fact]
	public void HintCounterLeavesTheHintCountEventWhenItsSceneIsUnloaded()
	{
		Level("Scene38");
		var counter = TestScene.Box("hint counter", 400, 300);
		counter.AddComponent<SpriteText>();
		counter.AddComponent<HintCountText>().enableOnStart = true;
		new GameObject("hint bar").AddComponent<SpriteBase>().gameObject.AddComponent<HintBar>();
		HintBarFill();
		StandIn.Frames(2);

		// Loading another level must leave the private HintCountChanged field null, meaning the
		// counter removed its handler when its scene went away.
		Application.LoadLevel("Scene39");
		StandIn.Frames(1);

		Assert.Null(typeof(Globals).GetField("HintCountChanged", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
	}

	[Fact]
	public void HintCounterSeenByItsOwnCameraAnswersATap()
	{
		Level("Scene38", hints: 1).gameObject.AddComponent<CameraPositioner>();
		Silhouette("vase", -100, new GameObject("silhouettes").AddComponent<UIScrollList>());
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		var gui = TestScene.NewCamera("GUI Camera", "Untagged");
		// The GUI camera looks at x 5000, so the counter at x 5400 is seen only through it; c.cam
		// tells the counter which camera to test taps with.
		gui.transform.position = new Vector3(5000, 0, -10);
		var counter = TestScene.Box("hint counter", 5400, 300);
		counter.AddComponent<SpriteText>();
		var c = counter.AddComponent<HintCountText>();
		c.GameType = HintCountText.SceneGameType.FindItemsBySilhouette;
		c.cam = gui;
		StandIn.Frames(2);

		TestScene.ClickOn(counter);

		Assert.Equal(0, Globals.HintCount);
		Assert.Equal(new Vector3(-100, 0, -30), SparklesAt());
	}

	// The counter shows one hint; a click on one unfound item, then on the counter, spends it on the other one
	// (its sparkles at x 100) and the bar gives it back after its 2 s.
	static void SpendsAHintThenGetsItBack(Component unfound, GameObject counter)
	{
		var label = counter.GetComponent<SpriteText>();
		// The label starts at "1" because the caller's Level call gave one hint.
		Assert.Equal("1", label.Text);

		TestScene.ClickOn(unfound);
		TestScene.ClickOn(counter);

		Assert.Equal(0, Globals.HintCount);
		Assert.Equal("0", label.Text);
		Assert.Equal(new Vector3(100, 0, -30), SparklesAt());
		// 2.1 s is just over the 2 s refill time, so exactly one hint comes back: 0 → 1.
		StandIn.RunFor(2.1f);
		Assert.Equal(1, Globals.HintCount);
		Assert.Equal("1", label.Text);
	}

	[Fact]
	public void H2HintCounterSpendsAHintOnAnUnfoundWordAndTheSearchPanelsBarRechargesIt()
	{
		Level("Scene8_Leftwing_Bathroom", hints: 1);
		new GameObject("localizator").AddComponent<Localizator>();
		new GameObject("words").AddComponent<H2TextItemContainer>();
		new GameObject("search").AddComponent<H2CommonTextSearchManager>().finalItemsCount = 2;
		var soap = H2Object("soap", -100);
		H2Object("towel", 100);
		var panel = new GameObject("search panel").AddComponent<H2SearchPanel>();
		// The bar under the panel was made with the default 10 s, yet the shared helper expects a
		// refill after 2.1 s, so the panel's hintTime of 2 is the one used.
		panel.hintTime = 2;
		var counter = H2HintCounter(panel.transform);
		Globals.setgm(GameMode.Search);
		StandIn.Frames(3);

		SpendsAHintThenGetsItBack(soap, counter);
	}

	[Fact]
	public void HintStarterFillsTheBarAndGivesAHintWhenTheSceneStartsIt()
	{
		Level("Scene38");
		var bar = new GameObject("hint bar");
		bar.AddComponent<SpriteBase>();
		bar.AddComponent<HintBar>().timeToFill = 2;
		HintBarFill();
		StandIn.Frames(1);

		// Nothing runs the bar until StartHintProcess is called; after the 2 s fill one hint is
		// given, 0 → 1.
		HintStarter.Instance.StartHintProcess();
		StandIn.RunFor(2.1f);

		Assert.Equal(1, Globals.HintCount);
	}

	[Fact]
	public void HintBarWithNoFillingPartStillFillsAndGivesAHint()
	{
		Level("Scene38");
		// No "hintbar_h" object exists here; the bar must still fill and give its hint.
		new GameObject("hint bar").AddComponent<SpriteBase>().gameObject.AddComponent<HintBar>().timeToFill = 2;
		StandIn.Frames(1);

		HintStarter.Instance.StartHintProcess();
		StandIn.RunFor(2.1f);

		Assert.Equal(1, Globals.HintCount);
	}

	[Fact]
	public void HintStarterInASceneWithNoHintBarLetsACollectedHintCount()
	{
		Level("Scene38");
		var hint = TestScene.Box<Hint>("hint", 50, 50);
		StandIn.Frames(1);
		// With no HintBar in the scene, starting the hint process must not stop a collected Hint
		// from counting, 0 → 1.
		HintStarter.Instance.StartHintProcess();

		TestScene.ClickOn(hint);

		Assert.Equal(1, Globals.HintCount);
		Assert.False(hint.gameObject.active);
	}

	[Fact]
	public void H2HintCounterWithNoHintsSpendsNothingAndItsBarFillsOnlyDuringTheSearch()
	{
		Level("Scene8_Leftwing_Bathroom");
		H2Object("soap", -100);
		var counter = H2HintCounter(null, 2);
		Globals.setgm(GameMode.Search);
		StandIn.Frames(3);

		// With zero hints the tap spends nothing and places no sparkles clone.
		TestScene.ClickOn(counter);
		Assert.Equal(0, Globals.HintCount);
		Assert.Empty(Object.FindObjectsOfType(typeof(ParticleEmitter)));
		// Three seconds in MiniGame add nothing, more than the 2 s fill time; back in Search, 2.1
		// s gives the hint and the label shows "1".
		Globals.setgm(GameMode.MiniGame);
		StandIn.RunFor(3);
		Assert.Equal(0, Globals.HintCount);
		Globals.setgm(GameMode.Search);
		StandIn.RunFor(2.1f);

		Assert.Equal(1, Globals.HintCount);
		Assert.Equal("1", counter.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void H2HintCounterWithNoHintBarSpendsAHintAndThrowsNothing()
	{
		Level("Scene8_Leftwing_Bathroom", hints: 1);
		H2Object("soap", -100);
		var counter = TestScene.Box("hint counter", 400, 300);
		counter.AddComponent<SpriteText>();
		counter.AddComponent<H2HintCountText>().hintParticles = Sparkles();
		Globals.setgm(GameMode.Search);
		StandIn.Frames(3);

		TestScene.ClickOn(counter);

		Assert.Equal(0, Globals.HintCount);
		// Without a bar the hint is still spent on the soap at x -100, and no script exception is
		// recorded.
		Assert.Equal(new Vector3(-100, 0, -30), SparklesAt());
		Assert.Empty(StandIn.Exceptions);
	}

	// Silhouettes and listed words are taken only in their scene's search mode (not while the game
	// menu is open or a mini-game runs), and the SearchHelper-scene hint panel stays shut during a search.
	[Fact]
	public void SearchClicksAreIgnoredOutsideTheSearchAndTheHintPanelDuringIt()
	{
		Level("Scene8_Leftwing_Bathroom");
		new GameObject("localizator").AddComponent<Localizator>();
		var words = new GameObject("words").AddComponent<H2TextItemContainer>();
		words.foundedTextColor = Color.gray;
		new GameObject("search").AddComponent<H2CommonTextSearchManager>();
		var soap = H2Object("soap", -100);
		var list = new GameObject("silhouettes").AddComponent<UIScrollList>();
		var vase = Silhouette("vase", 100, list);
		// TagVariable1 is set to 1 by hand so that a taken silhouette would show as a drop to 0.
		Globals.TagVariable1 = 1;
		var button = TestScene.Box("hint button", 400, -300);
		var panel = new GameObject("hint panel");
		panel.AddComponent<MeshRenderer>();
		// The "Bring In Back" transition starts with the panel hidden; the test checks it stays
		// hidden.
		panel.AddComponent<UIPanel>().StartTransition("Bring In Back");
		panel.AddComponent<HintPanelNew>().showHideCollider = button.GetComponent<Collider>();
		// Both mode systems are set away from search: the SearchHelper mode to Menu and the H2
		// mode to MiniGame.
		Globals.SetGameMode(SearchHelper.SearchMode.Menu);
		Globals.setgm(GameMode.MiniGame);
		StandIn.Frames(2);

		TestScene.ClickOn(vase);
		TestScene.ClickOn(soap);
		// Only the SearchHelper mode turns to Search before the button tap; the panel must still
		// stay shut during the search.
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		TestScene.ClickOn(button);

		Assert.Equal(1, Globals.TagVariable1);
		Assert.True(vase.gameObject.active && soap.gameObject.active);
		// The first word stays in its normal color, so the soap was not counted.
		Assert.NotEqual(Color.gray, words.GetComponentsInChildren<SpriteText>()[0].color);
		Assert.False(panel.GetComponent<MeshRenderer>().enabled);
	}

	[Theory]
	[InlineData(typeof(HintPanel))]
	[InlineData(typeof(HintPanelNew))]
	[InlineData(typeof(H2HintPanel))]
	public void HintPanelOpensOnItsButtonAndClosesOnTheNextClick(System.Type panelType)
	{
		Level("Scene7");
		new GameObject("input").AddComponent<MouseInputController>();
		var button = TestScene.Box("hint button", 400, -300);
		var panel = new GameObject("hint panel");
		panel.AddComponent<MeshRenderer>();
		var text = new GameObject("hint text").AddComponent<SpriteText>();
		text.transform.parent = panel.transform;
		var ui = panel.AddComponent<UIPanel>();
		if (panelType == typeof(HintPanel))
			panel.AddComponent<HintPanel>().showPanelCollider = button.GetComponent<Collider>();
		else if (panelType == typeof(HintPanelNew))
			panel.AddComponent<HintPanelNew>().showHideCollider = button.GetComponent<Collider>();
		else
		{
			// The H2 panel is built differently: it needs the inventory and a Localizator, and it
			// has no collider field, being placed as a child of the button instead.
			H2SceneBuilder.Inventory(0);
			new GameObject("localizator").AddComponent<Localizator>();
			panel.transform.parent = button.transform;
			panel.AddComponent<H2HintPanel>();
		}
		ui.StartTransition("Bring In Back");
		StandIn.Frames(2);
		var view = panel.GetComponent<MeshRenderer>();
		// The panel starts hidden after the transition and the setup frames.
		Assert.False(view.enabled);

		TestScene.ClickOn(button);
		Assert.True(view.enabled);
		// Any later click, here at a spot with no object, closes the panel again.
		StandIn.Click(new Vector2(100, 600));

		Assert.False(view.enabled);
		if (panelType == typeof(H2HintPanel))
			Assert.Equal("Look around. Something here may be useful.", text.Text);
	}
}

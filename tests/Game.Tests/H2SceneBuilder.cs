using System;
using UnityEngine;

// Builds, in code, the parts the H2 scenes share (issue 11) and plays them as the player does: the inventory
// kept from the scenes before, each level's camera, mouse input and "Quest1", the "endscene" panel and item
// prefabs in Resources, the level's word search (its list from loc*.xml), a mini-game panel with its skip
// button, and the item to pick up; the mini-games' host scene, panel and pieces (the mini-game tests share them).
static class H2SceneBuilder
{
	// A fresh engine with English words, the "endscene" panel and the given item prefabs in Resources, and the
	// inventory the earlier scenes left (DontDestroyOnLoad) holding `owned`, with its chapter tag.
	public static H2Inventory Reset(string[] items, string[] owned = null, int tag = 0)
	{
		// Runs first: everything below is built in the fresh engine it leaves.
		TestScene.Reset();
		Globals.UserLanguage = LocalizarionLanguage.English;
		// Registered as a prefab under "endscene" with a UIPanel on it.
		StandIn.RegisterPrefab("endscene", StandIn.NewPrefab("endscene").AddComponent<UIPanel>());
		foreach (string id in items)
			RegisterItem(id);
		// The multi-scene bar sits at y = -330; the one-scene bar in InventoryBar sits at -300.
		var inventory = Inventory(-330);
		inventory.tag = tag;
		// A null `owned` means an empty inventory.
		foreach (string id in owned ?? new string[0])
			inventory.AddToInventory(id);
		return inventory;
	}

	// The H2 inventory bar as the scenes hold it: a UIPanel at height y, showing `viewObjects`.
	public static H2Inventory Inventory(float y, params GameObject[] viewObjects)
	{
		var go = new GameObject("Inventory");
		// Kept inactive while its components are added, so H2Inventory's Awake and OnEnable only
		// run at the SetActive below, after viewObjects is set.
		go.SetActive(false);
		go.transform.position = new Vector3(0, y, 0);
		go.AddComponent<UIPanel>();
		var inventory = go.AddComponent<H2Inventory>();
		inventory.viewObjects = viewObjects;
		go.SetActive(true);
		return inventory;
	}

	// The inventory bar as the one-scene tests hold it (at the bottom, with its back), and the prefabs of `items`.
	public static H2Inventory InventoryBar(params string[] items)
	{
		foreach (string id in items)
			RegisterItem(id);
		return Inventory(-300, new GameObject("inventoryBack"));
	}

	// Resources/<id>: an inventory element (a 50 px sprite that can be used on a receiver).
	public static GameObject RegisterItem(string id)
	{
		var item = StandIn.NewPrefab(id);
		// The 50 x 50 collider matches the 50 px sprite width, so a click on the drawn element
		// hits it.
		item.AddComponent<BoxCollider>().size = new Vector3(50, 50, 1);
		item.AddComponent<MeshRenderer>();
		item.AddComponent<SpriteBase>().width = 50;
		item.AddComponent<H2InventoryElement>();
		// The cursor prefab is only reachable through mouseSpritePrefab; it is never registered
		// under its own name.
		var cursor = StandIn.NewPrefab(id + "Cursor");
		cursor.AddComponent<MeshRenderer>();
		cursor.AddComponent<SpriteBase>();
		item.AddComponent<H2DraggableActionElement>().mouseSpritePrefab = cursor;
		StandIn.RegisterPrefab(id, item);
		return item;
	}

	// Registers the level: its camera, mouse input, debug console, "Quest1" at 0, then what `build` adds.
	public static void Level(string name, Action build = null)
	{
		// Quest1 is created before `build`, so controllers built there see it at 0.
		StandIn.RegisterLevel(name, () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
			new GameObject("Console").AddComponent<H2Console>();
			H2Quest.Create("Quest1");
			if (build != null)
				build();
		});
	}

	// Loads the level as the engine does and lets its Start run.
	public static void Load(string name)
	{
		Application.LoadLevel(name);
		// One second lets the loaded level's Start and its first frames run.
		StandIn.RunFor(1);
	}

	// The scene controller, its inspector fields set while it is inactive; with the level's word search when
	// `search` (the search manager sits on the controller's object, as the controllers read it).
	public static T Controller<T>(Action<T> inspector = null, bool search = false) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		// Inactive while the inspector fields are set, so Awake and OnEnable see them set, as they
		// would in the editor.
		go.SetActive(false);
		T c = go.AddComponent<T>();
		if (inspector != null)
			inspector(c);
		if (search)
			Search(go);
		go.SetActive(true);
		return c;
	}

	// The word search: the Localizator with the level's list, the search panel holding the list, one
	// H2SearchTextObject per word, and the search manager that waits for them all.
	static void Search(GameObject controller)
	{
		new GameObject("Localizator").AddComponent<Localizator>();
		var panel = new GameObject("Search Panel").AddComponent<H2SearchPanel>();
		var list = new GameObject("panel");
		list.transform.parent = panel.transform;
		list.AddComponent<UIPanel>();
		var container = new GameObject("Text items").AddComponent<H2TextItemContainer>();
		container.transform.parent = list.transform;
		// The list of the level being built; an empty list stops the test here, naming the level.
		var words = Localizator.Instance.GetItems();
		Assert(words.Count > 0, "no words for " + Application.loadedLevelName);
		for (int i = 0; i < words.Count; i++)
		{
			// Words sit 70 px apart from x = -420 at y = 250: the third word (i = 2) is at x =
			// -280.
			var word = TestScene.Box<H2SearchTextObject>(words[i].ItemName, -420 + 70 * i, 250, 30);
			word.itemName = words[i].ItemName;
		}
		// Set to the number of words, so the search ends with the last word found.
		controller.AddComponent<H2CommonTextSearchManager>().finalItemsCount = words.Count;
	}

	// Clicks every word still to be found.
	public static void FindAll()
	{
		// The array is taken before any click, so words that leave when clicked do not change it;
		// inactive words are not in it.
		foreach (H2SearchTextObject word in UnityEngine.Object.FindObjectsOfType(typeof(H2SearchTextObject)))
			TestScene.ClickOn(word);
		// Half a second lets what the last word starts run.
		StandIn.RunFor(0.5f);
	}

	// A mini-game panel as the scene holds it: switched off until its host starts the game.
	public static T Panel<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		// Left inactive; only the host's start of the game shows it.
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	// A mini-game piece on the panel: a sprite of the given side with its collider, centred at (x, y).
	public static GameObject Piece(string name, Component panel, float x, float y, float size = 40)
	{
		var go = TestScene.Box(name, x, y, size, panel.transform);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Animation>();
		var sprite = go.AddComponent<SpriteBase>();
		sprite.width = sprite.height = size;
		return go;
	}

	// A piece whose sprite hangs from its top-left corner (its position), as the grid games place them.
	public static GameObject CornerPiece(string name, Component panel, float x, float y, float size)
	{
		var go = Piece(name, panel, x, y, size);
		// The collider's centre moves half a side right and down so it covers a sprite hung from
		// its top-left corner: size 40 gives (20, -20).
		go.GetComponent<BoxCollider>().center = new Vector3(size / 2, -size / 2, 0);
		return go;
	}

	// The inventory bar alone (no panel), as the mini-games' scenes hold it.
	public static H2Inventory BareInventory()
	{
		var go = new GameObject("Inventory");
		go.SetActive(false);
		var inventory = go.AddComponent<H2Inventory>();
		inventory.viewObjects = new GameObject[0];
		go.SetActive(true);
		return inventory;
	}

	// The mini-game's host scene: its controller T on an object with its text search. Its Start wires the search;
	// finding the last item starts the mini-game as in the game.
	public static T Host<T>(Action<T> wire) where T : MonoBehaviour
	{
		// The host's scene needs an inventory, but one with no view objects.
		BareInventory();
		var go = new GameObject("controller");
		var search = go.AddComponent<H2CommonTextSearchManager>();
		// One item to find, so the single IncrementItems below ends the search.
		search.finalItemsCount = 1;
		T host = go.AddComponent<T>();
		wire(host);
		// One frame runs the host's Start, which wires the search; only then is the mode Search.
		StandIn.Frame();
		Assert(Globals.gm() == GameMode.Search, "host not in Search mode but " + Globals.gm());
		search.IncrementItems();
		Assert(Globals.gm() == GameMode.MiniGame, "mini-game not started: " + Globals.gm());
		return host;
	}

	// A mini-game panel (inactive until the scene shows it) with its manager and the skip button
	// (H2ButtonTimer) that the managers arm.
	public static T MiniGame<T>(Action<T> inspector = null) where T : Component
	{
		T mg = Panel<T>(typeof(T).Name);
		if (inspector != null)
			inspector(mg);
		// A child of the panel, so it is shown with it; named "skip" because Skip finds it by that
		// name.
		var skip = TestScene.Box("skip", 400, -220, 40, mg.transform);
		skip.AddComponent<UIButton>();
		var bar = new GameObject("timer bar").AddComponent<SpriteBase>();
		bar.transform.parent = skip.transform;
		skip.AddComponent<H2ButtonTimer>().spriteForward = bar;
		return mg;
	}

	// Waits out the mini-game's 75 s and presses its skip button, as a player who gives up does.
	public static void Skip()
	{
		// 76 s in 0.5 s steps ends a second past the 75 s; GameObject.Find sees only active
		// objects, so the check below fails if the button is hidden.
		StandIn.RunFor(76, 0.5f);
		var skip = GameObject.Find("skip");
		Assert(skip != null, "no skip button shown");
		TestScene.ClickOn(skip);
	}

	// The item the scene gives: an H2InventoryObject with a sprite and an animation (its fly to the bar).
	public static H2InventoryObject Item(string id, float x = 300, float y = -80)
	{
		var item = TestScene.Box<H2InventoryObject>(id + "_object", x, y, 40);
		item.gameObject.AddComponent<MeshRenderer>();
		item.gameObject.AddComponent<SpriteBase>();
		item.gameObject.AddComponent<Animation>();
		item.resourceId = id;
		return item;
	}

	// Finds every word, which starts the scene's mini-game, gives the game up and waits `wait` seconds.
	public static void SearchAndSkip(float wait)
	{
		FindAll();
		Assert(Globals.gm() == GameMode.MiniGame, "no mini-game after the search: " + Globals.gm());
		Skip();
		StandIn.RunFor(wait);
	}

	// Clicks the named scene object and lets what it starts run for half a second (a level it loads comes in).
	public static void Click(string name)
	{
		// GameObject.Find sees only active objects; a hidden target gives null here.
		TestScene.ClickOn(GameObject.Find(name));
		StandIn.RunFor(0.5f);
	}

	// Uses the item on the named scene object: a click on it in the inventory bar, then one on the object.
	public static void Use(H2Inventory inventory, string item, string target)
	{
		// No time passes between the two clicks.
		TestScene.ClickOn(inventory.GetElement(item));
		TestScene.ClickOn(GameObject.Find(target));
	}

	// Scene28 (sc28_c_universal): door 2 takes the key, door 1 beside it, and the lock-pick panel `lockPick` builds.
	public static void Scene28(Func<GameObject> lockPick)
	{
		Controller<sc28_c_universal>(c =>
		{
			c.sc28DoorReceiver = TestScene.Box<H2DraggableActionReceiver>("door2", 0, 250, 60);
			c.sc28DoorReceiver.inventoryResourceId = "key";
			c.door1Collider = TestScene.Box("door1", -250, 250, 60).collider;
			c.sc28LockPickParent = lockPick();
		});
	}

	// Scene28 entered from Scene27 with the key: the key used on door 2 opens the lock-pick game.
	public static H2Inventory Scene28FromScene27(Func<GameObject> lockPick)
	{
		var inventory = Reset(new[] { "key" }, new[] { "key" });
		Level("Scene28", () => Scene28(lockPick));
		// Scene27 is loaded first so that Scene28 is entered from it; the inventory outlives both
		// loads.
		Load("Scene27");
		Load("Scene28");
		Use(inventory, "key", "door2");
		Assert(Globals.gm() == GameMode.MiniGame, "no lock-pick game: " + Globals.gm());
		return inventory;
	}

	// Clicks the scene's item once it is offered and lets it fly into the bar.
	public static void Pick()
	{
		var item = UnityEngine.Object.FindObjectOfType(typeof(H2InventoryObject)) as H2InventoryObject;
		Assert(item != null && item.objectActive, "no item offered");
		TestScene.ClickOn(item);
		// 2.5 s covers the item's fly into the bar and what the scene does after it.
		StandIn.RunFor(2.5f);
	}

	static void Assert(bool ok, string what)
	{
		if (!ok)
			throw new InvalidOperationException(what);
	}
}

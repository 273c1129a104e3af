/*
 * These xUnit tests build small Unity scenes in code and drive them through frames, clicks and
 * simulated time, then check the inventory and the scene. A typical flow picks an item up into the
 * H2 bar, carries the bar across a level load, and then uses or drops the item. Other tests cover
 * the older grid inventory and the hint fly-in. Each test begins with TestScene.Reset so no object
 * or game mode leaks from one test into the next, and most end by checking that no frame logged an
 * exception.
 */
using UnityEngine;
using Xunit;

// The inventories (issue 6): the H2 inventory bar and its items, picking up, using an item on a scene
// object, the journal, the older grid inventory and the hint fly-in.
public class InventoryTests
{
	/// <summary>
	/// Looks up the bar element for an id through the singleton and returns its GameObject.
	/// GetElement can return null, as the removal test shows, so call this only for ids the bar
	/// currently holds.
	/// </summary>
	static GameObject Element(string id)
	{
		return H2Inventory.Instance.GetElement(id).gameObject;
	}

	// Scene27: an H2 scene whose controller activates the key and, once it is in the inventory, leaves for Scene28.
	static void BuildScene27()
	{
		TestScene.NewCamera("Main Camera", "MainCamera");
		H2SceneBuilder.InventoryBar();
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		var key = H2SceneBuilder.Item("key", 100, 100);
		// Runs once the key has flown into the bar, so Scene28 only loads after the pickup has
		// finished.
		key.actionWhenAdded = () => scn_controller.GoToLvl("Scene28");
		// Clicks on the key are ignored until it is activated, as the pickup test checks.
		key.Activate();
	}

	// Scene28 (sc28_c_universal): the door takes the key; it has its own copy of the inventory.
	static void BuildScene28()
	{
		TestScene.NewCamera("Main Camera", "MainCamera");
		H2SceneBuilder.InventoryBar();
		H2Quest.Create("Quest1");
		var controller = new GameObject("Scene Controller");
		// The controller starts inactive so that all of sc28's fields are set before its Awake and
		// OnEnable run; activating it afterwards makes those callbacks see a fully wired door and
		// lock pick.
		controller.SetActive(false);
		var sc28 = controller.AddComponent<sc28_c_universal>();
		sc28.sc28DoorReceiver = TestScene.Box<H2DraggableActionReceiver>("door", 200, 100, 60);
		sc28.sc28DoorReceiver.inventoryResourceId = "key";
		sc28.door1Collider = sc28.sc28DoorReceiver.GetComponent<Collider>();
		sc28.sc28LockPickParent = new GameObject("lockPick");
		new GameObject("lockPicker").AddComponent<LockPicker>().transform.parent = sc28.sc28LockPickParent.transform;
		// The lock pick stays hidden until the door takes the key. GameObject.Find only returns
		// active objects, so the use test finding "lockPicker" shows that the door action turned
		// it on.
		sc28.sc28LockPickParent.SetActiveRecursively(false);
		controller.SetActive(true);
	}

	[Fact]
	public void InventoryPanelAddsRemovesShowsAndHidesItems()
	{
		TestScene.Reset();
		var inventory = H2SceneBuilder.InventoryBar("key", "lamp");

		inventory.AddToInventory("key");
		inventory.AddToInventory("lamp");
		Assert.True(inventory.ContainsId("key") && inventory.ContainsId("lamp"));
		// The resource string lists each held id followed by ';', in the order the ids were added.
		Assert.Equal("key;lamp;", inventory.GetResourceString());
		Assert.Same(inventory.Mover.transform, Element("lamp").transform.parent);
		// The asserted positions fit a 60-unit slot: lamp sits in the second slot at x=120, then
		// moves to the first slot at x=60 once key is removed.
		Assert.Equal(new Vector3(120, 0, -2), Element("lamp").transform.localPosition);

		inventory.RemoveInventoryElement("key");
		// Removal is animated, so the string and the positions are only checked after the wait.
		StandIn.RunFor(0.3f);
		Assert.Equal("lamp;", inventory.GetResourceString());
		Assert.Null(inventory.GetElement("key"));
		Assert.Equal(new Vector3(60, 0, -2), Element("lamp").transform.localPosition);

		bool shown = false, hidden = false;
		H2Inventory.Show(0.01f, () => shown = true);
		StandIn.RunFor(0.2f);
		Assert.True(inventory.inventoryVisible && shown);
		inventory.Hide(() => hidden = true);
		StandIn.RunFor(0.2f);
		Assert.True(hidden);
		Assert.False(inventory.inventoryVisible);
		// Hiding the bar also disables element colliders, so hidden items cannot be clicked.
		Assert.False(Element("lamp").GetComponent<Collider>().enabled);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ShowInventIfNotAndHideInventIfGoThroughThePanelOnlyWhenNeeded()
	{
		TestScene.Reset();
		var inventory = H2SceneBuilder.InventoryBar();
		int shown = 0;

		inventory.HideInventIf();
		// The false argument turns hints off. A second call while the bar is already shown neither
		// calls back nor changes hintsAllowed, so the count stays at 1.
		inventory.ShowInventIfNot(0.01f, () => shown++, false);
		StandIn.RunFor(0.2f);
		inventory.ShowInventIfNot(0.01f, () => shown++);
		StandIn.RunFor(0.2f);
		Assert.Equal(1, shown);
		Assert.False(inventory.hintsAllowed);

		inventory.HideInventIf();
		StandIn.RunFor(0.2f);
		Assert.False(inventory.inventoryVisible);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void PickUpASceneObjectKeepsItInTheOneInventoryAfterLoadLevel()
	{
		TestScene.Reset();
		H2SceneBuilder.RegisterItem("key");
		StandIn.RegisterPrefab("endscene", StandIn.NewPrefab("endscene").AddComponent<UIPanel>());
		StandIn.RegisterLevel("Scene27", BuildScene27);
		StandIn.RegisterLevel("Scene28", BuildScene28);
		Application.LoadLevel("Scene27");
		// Two frames let the loaded scene's components run their start-up code before the key is
		// found.
		StandIn.Frames(2);
		var inventory = H2Inventory.Instance;
		var key = Object.FindObjectOfType(typeof(H2InventoryObject)) as H2InventoryObject;
		float alphaWhenAdded = 1;
		H2Action goToScene28 = key.actionWhenAdded;
		// Wraps the scene's callback to record the key's alpha at the moment it joins the bar,
		// then still loads Scene28.
		key.actionWhenAdded = () => { alphaWhenAdded = key.renderer.material.color.a; goToScene28(); };

		TestScene.ClickOn(key);
		StandIn.RunFor(1f);
		// One second in, the key has not yet arrived; the further 1.2 s lets it finish flying and
		// trigger the level load.
		Assert.False(inventory.ContainsId("key"));      // still flying to the bar
		StandIn.RunFor(1.2f);

		Assert.True(alphaWhenAdded < 0.05f);
		Assert.Equal("Scene28", Application.loadedLevelName);
		// Scene28 builds its own bar, yet only the original instance survives, and it still holds
		// the key from Scene27 and remembers that level as lastLevel.
		Assert.Same(inventory, H2Inventory.Instance);
		Assert.Single(Object.FindObjectsOfType(typeof(H2Inventory)));
		Assert.Equal("key;", inventory.GetResourceString());
		Assert.Same(inventory.Mover.transform, Element("key").transform.parent);
		Assert.Equal("Scene27", inventory.lastLevel);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void PickUpIgnoresClicksBeforeActivateAndOutsideCommonMode()
	{
		TestScene.Reset();
		var inventory = H2SceneBuilder.InventoryBar("key");
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		var key = TestScene.Box<H2InventoryObject>("key_on_table", 100, 100, 40);
		key.resourceId = "key";
		StandIn.Frame();

		TestScene.ClickOn(key);
		// The first click came before Activate and the second happens in Search mode, so neither
		// adds the key.
		key.Activate();
		Globals.setgm(GameMode.Search);
		TestScene.ClickOn(key);
		StandIn.RunFor(0.5f);
		Assert.False(inventory.ContainsId("key"));

		Globals.setgm(GameMode.Common);
		TestScene.ClickOn(key);
		// Clicking twice in Common mode still adds the key only once.
		TestScene.ClickOn(key);
		Assert.Equal("key;", inventory.GetResourceString());
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void UseAnItemOnASceneObjectRunsTheScenesActionAndRemovesIt()
	{
		TestScene.Reset();
		H2SceneBuilder.RegisterItem("key");
		// The key is put straight into Scene27's bar, and the bar carries it into Scene28.
		StandIn.RegisterLevel("Scene27", () => { TestScene.NewCamera("Main Camera", "MainCamera"); H2SceneBuilder.InventoryBar().AddToInventory("key"); });
		StandIn.RegisterLevel("Scene28", BuildScene28);
		Application.LoadLevel("Scene27");
		Application.LoadLevel("Scene28");
		StandIn.RunFor(0.5f);
		var door = GameObject.Find("door");
		var element = Element("key").GetComponent<H2DraggableActionElement>();

		TestScene.ClickOn(element);
		// Clicking a bar element picks it up and switches the game to InventoryAction mode.
		Assert.Equal(GameMode.InventoryAction, Globals.gm());
		StandIn.MouseMove(StandIn.ScreenPointOf(door));
		StandIn.Frame();
		// The cursor sprite follows the mouse, so after one frame it lines up with the door on x.
		Assert.Equal(door.transform.position.x, element.mouseSprite.transform.position.x);
		TestScene.ClickOn(door);

		// The door's receiver ran sc28's action: Quest1 is set to 10, the key is used up, and the
		// lock pick mini-game starts.
		Assert.Equal(10, H2Quest.Get("Quest1"));
		Assert.False(H2Inventory.Instance.ContainsId("key"));
		Assert.Null(H2Inventory.Instance.GetElement("key"));
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		Assert.True(GameObject.Find("lockPicker") != null);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void AnItemDroppedElsewhereStaysAndClickingItAgainPutsItBack()
	{
		TestScene.Reset();
		var inventory = H2SceneBuilder.InventoryBar("key");
		inventory.AddToInventory("key");
		var wrong = TestScene.Box<H2DraggableActionReceiver>("chest", 200, 100, 60);
		wrong.inventoryResourceId = "lamp";
		bool ran = false;
		// This receiver wants "lamp", so dropping the key on it must not run its action.
		wrong.paramAction2 = (r, e) => ran = true;
		var element = Element("key").GetComponent<H2DraggableActionElement>();

		TestScene.ClickOn(element);
		var cursor = element.mouseSprite;
		TestScene.ClickOn(wrong);
		// Clicking empty screen space does not cancel the selection either.
		StandIn.Click(new Vector2(900, 700));
		Assert.False(ran);
		Assert.Same(element, inventory.SelectedElement);
		Assert.Equal(GameMode.InventoryAction, Globals.gm());

		// Clicking the held element again returns it: after the wait the mode is back to Common,
		// the selection is cleared, the cursor sprite is destroyed (a Unity null), and the key is
		// still held.
		TestScene.ClickOn(element);
		StandIn.RunFor(1.1f);
		Assert.Equal(GameMode.Common, Globals.gm());
		Assert.Null(inventory.SelectedElement);
		Assert.True(cursor == null);
		Assert.True(inventory.ContainsId("key"));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ReceiverOnMouseDownGivesItselfAndTheElementToItsActions()
	{
		TestScene.Reset();
		var inventory = H2SceneBuilder.InventoryBar("key");
		inventory.AddToInventory("key");
		var bolt = TestScene.Box<H2DraggableActionReceiver>("bolt", 200, 100, 60);
		bolt.inventoryResourceId = "key";
		// With on_up false, a mouse press followed by one frame is enough to fire both receiver
		// actions.
		bolt.on_up = false;
		H2DraggableActionReceiver got = null;
		H2DraggableActionElement gotElement = null;
		bolt.paramAction = r => got = r;
		bolt.paramAction2 = (r, e) => gotElement = e;
		var element = Element("key").GetComponent<H2DraggableActionElement>();

		TestScene.ClickOn(bolt);
		// With no element held, clicking the receiver passes nothing to its actions.
		Assert.Null(got);                                    // nothing picked up yet
		TestScene.ClickOn(element);
		StandIn.MouseDown(StandIn.ScreenPointOf(bolt.gameObject));
		StandIn.Frame();

		Assert.Same(bolt, got);
		Assert.Same(element, gotElement);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ShowInvAtStartAndAddToInventoryAtStart()
	{
		TestScene.Reset();
		var inventory = H2SceneBuilder.InventoryBar("key");
		new GameObject("start").AddComponent<H2ShowInvAtStart>().hintsAllowed = false;
		new GameObject("add").AddComponent<H2AddToInventoryAtStart>().resourceId = "key";
		// Two start-up adders for the same id still leave a single key entry.
		new GameObject("addAgain").AddComponent<H2AddToInventoryAtStart>().resourceId = "key";

		StandIn.RunFor(0.2f);

		Assert.True(inventory.inventoryVisible);
		Assert.False(inventory.hintsAllowed);
		Assert.Equal("key;", inventory.GetResourceString());
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void JournalElementOpensTheZoomViewAndAClickClosesIt()
	{
		TestScene.Reset();
		var zoom = StandIn.NewPrefab("journalPage1");
		zoom.AddComponent<MeshRenderer>();
		zoom.AddComponent<H2JournalEntryZoomView>();
		StandIn.RegisterPrefab("journalPage1", zoom);
		H2SceneBuilder.RegisterItem("journal").AddComponent<H2JournalInventoryElement>().zoomViewResourceId = "journalPage1";
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		var inventory = H2SceneBuilder.InventoryBar();
		inventory.AddToInventory("journal");

		TestScene.ClickOn(Element("journal"));
		// The zoom view opens at local (0,0,-50). The mode stays Common, so opening it does not
		// pick the journal up for use.
		StandIn.RunFor(0.6f);
		var view = Object.FindObjectOfType(typeof(H2JournalEntryZoomView)) as H2JournalEntryZoomView;
		Assert.NotNull(view);
		Assert.Equal(new Vector3(0, 0, -50), view.transform.localPosition);
		Assert.Equal(GameMode.Common, Globals.gm());       // a journal item is not picked up for use

		StandIn.Click(new Vector2(900, 700));
		StandIn.RunFor(0.6f);
		// Any click closes the view, and after 0.6 s it has been destroyed.
		Assert.True(view == null);
		Assert.Empty(StandIn.Exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GridInventoryTakesATappedObjectAndATouchDragOntoTheDoorLeaves(bool sounds)
	{
		TestScene.Reset();
		var inventory = new GameObject("Inventory").AddComponent<Inventory>();
		inventory.transform.position = new Vector3(-300, -300, 0);
		var item = new GameObject("bottle").AddComponent<InventoryItem>();
		item.GameView = TestScene.Box("bottle_game", 100, 100, 40, item.transform);
		item.GameView.AddComponent<Animation>().clip = new AnimationClip();
		var tap = item.GameView.AddComponent<InGameInventoryObject>();
		tap.inventory = inventory;
		tap.inventoryItem = item;
		tap.actionOnTap = InGameInventoryObject.ActionOnTap.FadeAndAddToInventory2;
		item.InventoryView = TestScene.Box("bottle_inv", 0, 0, 40, item.transform);
		item.InventoryView.SetActive(false);
		// The inventory view starts 100 wide; after the tap the test expects width 64.
		item.InventoryView.AddComponent<SpriteBase>().SetSize(100, 50);
		var drag = item.InventoryView.AddComponent<InInventoryInventoryObject>();
		drag.inventory = inventory;
		drag.inventoryItem = item;
		drag.dragEnabled = true;
		drag.doorObject = TestScene.Box("door", 300, 200, 80);
		if (sounds)
		{
			drag.takeSound = drag.gameObject.AddComponent<AudioSource>();
			drag.dropDoorSound = drag.gameObject.AddComponent<AudioSource>();
		}
		drag.endSceneAnimationPanel = StandIn.AsPrefab(StandIn.NewPrefab("endscene").AddComponent<UIPanel>());
		drag.nextLevelName = "Scene13";
		StandIn.Frame();

		TestScene.ClickOn(item.GameView);
		StandIn.RunFor(1.1f);
		Assert.False(item.GameView.activeSelf);
		// The tapped bottle fills grid cell [0,0], and its inventory view is placed at the
		// inventory's position with z=-0.1.
		Assert.Same(item, inventory.gridItems[0, 0]);
		Assert.Equal(InventoryItem.ViewMode.Inventory, item.currentViewMode);
		Assert.Equal(new Vector3(-300, -300, -0.1f), item.InventoryView.transform.position);
		Assert.Equal(64, item.InventoryView.GetComponent<SpriteBase>().width);

		// Dragging the inventory view onto the door ends the scene; after 1.2 s Scene13 is the
		// loaded level.
		StandIn.TouchDrag(StandIn.ScreenPointOf(item.InventoryView), StandIn.ScreenPointOf(drag.doorObject));
		StandIn.RunFor(1.2f);
		Assert.Equal("Scene13", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void MoveInHintsShrinksAndFadesTheObjectIntoTheHintButtonThenCallsBack()
	{
		TestScene.Reset();
		var inventory = H2SceneBuilder.InventoryBar();
		var hintButton = TestScene.Box("hintButton", 400, -300, 40, inventory.transform);
		new GameObject("hintPanel").AddComponent<H2HintPanel>().transform.parent = hintButton.transform;
		var deskHint = TestScene.Box("desk_hint", 100, 100, 40);
		deskHint.AddComponent<MeshRenderer>();
		bool moved = false;

		// Halfway through, at 0.5 s, the callback has not fired; by 1.1 s the object has shrunk
		// below half scale, faded to alpha under 0.05, been deactivated, and the callback has run.
		inventory.MoveInHitns(deskHint, () => moved = true);
		StandIn.RunFor(0.5f);
		Assert.False(moved);
		StandIn.RunFor(0.6f);

		Assert.True(moved);
		Assert.False(deskHint.activeSelf);
		Assert.True(deskHint.transform.localScale.x < 0.55f);
		Assert.True(deskHint.renderer.material.color.a < 0.05f);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void MoveInHintsFliesAnObjectInAMovedParentOntoTheHintButton()
	{
		TestScene.Reset();
		var inventory = H2SceneBuilder.InventoryBar();
		var hintButton = TestScene.Box("hintButton", 400, -300, 40, inventory.transform);
		new GameObject("hintPanel").AddComponent<H2HintPanel>().transform.parent = hintButton.transform;
		var room = new GameObject("room");
		room.transform.position = new Vector3(-50, 20, 0);
		var deskHint = TestScene.Box("desk_hint", 100, 100, 40, room.transform);
		deskHint.AddComponent<MeshRenderer>();

		// The desk hint's parent is offset to (-50,20), yet it still ends within 20 units of the
		// hint button in world space, so the flight target does not inherit the parent's offset.
		inventory.MoveInHitns(deskHint, null);
		StandIn.RunFor(1.1f);

		Assert.True(Vector3.Distance(hintButton.transform.position, deskHint.transform.position) < 20);   // within a frame's step
	}
}

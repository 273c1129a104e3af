using System;
using UnityEngine;
using Xunit;

// The H2 scene controllers of issue 11 (share B): each level loaded, played through its clicks, word search,
// mini-game and item, to the level it loads.
public class H2ScenesBTests
{
	// H2SceneBuilder.Controller<T> for a controller named by a [Theory] row; the test sets its inspector fields
	// before its Start (the next frame).
	static Component Controller(Type type, bool search)
	{
		// GetMethod by name alone needs H2SceneBuilder to have one method called Controller; a
		// second overload makes it throw AmbiguousMatchException. Null goes in for the setup
		// action, which leaves the inspector fields to the caller.
		return (Component)typeof(H2SceneBuilder).GetMethod("Controller").MakeGenericMethod(type).Invoke(null, new object[] { null, search });
	}

	// ---- search scenes: S8LB, S8LS, S8LLAB, S69S, Scene15_Table (its default branch) ----

	[Theory]
	[InlineData(typeof(S8LB), "Scene8_Leftwing_Bathroom", "Scene8_Leftwing_Bathroom_Zoom")]
	[InlineData(typeof(S8LS), "Scene8_Lefwing_Stairs", "Scene8_Leftwing_Lab")]
	[InlineData(typeof(S8LLAB), "Scene8_Leftwing_Lab", "Scene8_Leftwing_Lab_Zoom")]
	[InlineData(typeof(S69S), "Scene69", "Scene70")]
	[InlineData(typeof(Scene15_Table_Controller), "Scene10", "Credits")]
	public void SearchSceneLeadsToItsNextLevel(Type controller, string level, string next)
	{
		var inventory = H2SceneBuilder.Reset(new[] { "n4" }, new[] { "n4" });
		inventory.ShowInv();
		StandIn.RunFor(0.5f);
		H2SceneBuilder.Level(level, () => Controller(controller, true));
		H2SceneBuilder.Load(level);
		Assert.Equal(GameMode.Search, Globals.gm());
		Assert.Equal(controller == typeof(Scene15_Table_Controller), inventory.inventoryVisible);
		var list = H2TextItemContainer.Instance;   // the word list (H2/Assets Childrensday)
		list.foundedTextColor = Color.gray;
		var labels = list.GetComponentsInChildren<SpriteText>();
		// Each word of the level's list in Localizator gets one label.
		Assert.Equal(Localizator.Instance.GetItems().Count, labels.Length);

		H2SceneBuilder.FindAll();
		Assert.All(labels, l => Assert.Equal(Color.gray, l.color));
		// The wait covers the delay between the last word and the level change.
		StandIn.RunFor(2.5f);

		Assert.Equal(next, Application.loadedLevelName);
		Assert.Equal(level != "Scene69", inventory.ContainsId("n4"));
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- search, mini-game (skipped) and item scenes ----

	[Theory]
	[InlineData(typeof(S8LBZ), "Scene8_Leftwing_Bathroom_Zoom", "skey1", "Scene8_Lefwing")]
	[InlineData(typeof(S8LLR), "Scene8_Leftwing_Living_room", "skey2", "Scene8_Lefwing")]
	[InlineData(typeof(S8LLIB), "Scene8_Leftwing_Library", "skey3", "Scene8_Lefwing")]
	[InlineData(typeof(S8LLABZ), "Scene8_Leftwing_Lab_Zoom", "skey4", "Scene8_Lefwing")]
	[InlineData(typeof(Scene61_Park_InHut_Cabinet_Controller), "Scene61_Park_InHut_Cabinet", "s42", "Scene61_Park")]
	[InlineData(typeof(Scene61_Crypt_Fence_Zoom1_Controller), "Scene61_Crypt_Fence_Zoom1", "s31", "Scene61_Crypt")]
	public void SearchMiniGameAndItemSceneLeadsToItsNextLevel(Type controller, string level, string item, string next)
	{
		var inventory = H2SceneBuilder.Reset(new[] { item });
		H2SceneBuilder.Level(level, () =>
		{
			H2SceneBuilder.Item(item);
			var c = Controller(controller, true);
			// The controllers share only the field name mg_manager, so it is set by reflection. A
			// row whose controller has no public mg_manager field gets null from GetField, and
			// SetValue then throws.
			c.GetType().GetField("mg_manager").SetValue(c, MiniGameFor(controller));
		});
		H2SceneBuilder.Load(level);

		H2SceneBuilder.SearchAndSkip(3);
		if (controller != typeof(S8LLR))   // S8LLR adds its item by itself
			H2SceneBuilder.Pick();
		StandIn.RunFor(3);

		Assert.Equal(next, Application.loadedLevelName);
		Assert.True(inventory.ContainsId(item));
		Assert.Empty(StandIn.Exceptions);
	}

	// The mini-game panel each controller holds, with the least its Init needs.
	static Component MiniGameFor(Type controller)
	{
		if (controller == typeof(S8LBZ))
			return H2SceneBuilder.MiniGame<PipeManager>(m =>
			{
				m.pipes = new PipeObject[0];
				m.kranA = new GameObject("kranA");
				m.kranB = new GameObject("kranB");
				m.kranAParticles = new GameObject("kranAParticles").AddComponent<ParticleEmitter>();
			});
		if (controller == typeof(S8LLR))
			return H2SceneBuilder.MiniGame<BlockMiniGameManager_new>();
		if (controller == typeof(S8LLIB))
			return H2SceneBuilder.MiniGame<TranslateMiniGameManager>(m =>
			{
				m.translateObjects = new TranslateObject[0];
				m.translatePositions = new TranslatePosition[0];
				new GameObject("reset").AddComponent<UIButton>().transform.parent = m.transform;
			});
		if (controller == typeof(S8LLABZ))
			return H2SceneBuilder.MiniGame<AlchemyManager>(m =>
			{
				m.alchemyElementPrefabs = new AlchemyElement[0];
				m.slots = new AlchemySlot[0];
			});
		if (controller == typeof(Scene61_Park_InHut_Cabinet_Controller))
			return H2SceneBuilder.MiniGame<FiguresMiniGameManager>();
		return H2SceneBuilder.MiniGame<S61MGManager>(m =>
		{
			m.objects = new S61MGObject[10];
			for (int i = 0; i < 10; i++)
			{
				// Ten lids in two rows of five, 100 apart: i % 5 picks the column, i / 5 the row.
				// For example, i = 7 gives x = -250 + 200 = -50 and y = 100 - 100 = 0.
				var lid = TestScene.Box("lid" + i, -250 + 100 * (i % 5), 100 - 100 * (i / 5), 60, m.transform);
				lid.AddComponent<MeshRenderer>();
				m.objects[i] = lid.AddComponent<S61MGObject>();
				m.objects[i].index = i;
			}
		});
	}

	// ---- click hubs: S8L, Scene61_Park_Universal, Scene61_Crypt_Universal ----

	// Scene8_Lefwing: a room whose key is owned is closed; a click on another room opens it.
	[Fact]
	public void Scene8LeftWingHidesDoneRoomsAndOpensTheClickedOne()
	{
		H2SceneBuilder.Reset(new[] { "skey1" }, new[] { "skey1" });
		H2SceneBuilder.Level("Scene8_Lefwing", () => H2SceneBuilder.Controller<S8L>(c =>
		{
			c.bathroom_c = TestScene.Box("bathroom", -300, 0, 60).collider;
			c.living_room_c = TestScene.Box("living_room", -100, 0, 60).collider;
			c.lib_c = TestScene.Box("library", 100, 0, 60).collider;
			c.lab_c = TestScene.Box("lab", 300, 0, 60).collider;
		}));
		H2SceneBuilder.Load("Scene8_Lefwing");
		// The bathroom's key, skey1, is owned, so its room is closed on load.
		Assert.Null(GameObject.Find("bathroom"));

		H2SceneBuilder.Click("lab");

		Assert.Equal("Scene8_Lefwing_Stairs", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene61_Park: before the panel is mended the hut and the panel lead on; after it (tag 100) only the
	// cemetery, and the four parts are used up.
	[Theory]
	[InlineData(0, "hut", "Scene61_Park_Hut")]
	[InlineData(0, "electrical", "Scene61_ElectricalPanel")]
	[InlineData(100, "cemetery", "Scene61_Cemetery")]
	public void Scene61ParkOpensTheClickedPlace(int tag, string place, string next)
	{
		var parts = new[] { "s40", "s41", "s42", "s43" };
		var inventory = H2SceneBuilder.Reset(parts, tag == 100 ? parts : null, tag);
		H2SceneBuilder.Level("Scene61_Park", () => H2SceneBuilder.Controller<Scene61_Park_Universal_Controller>(c =>
		{
			c.back_off = new GameObject("back_off");
			c.back_on = new GameObject("back_on");
			c.park_hut_collider = TestScene.Box("hut", -200, 0, 60).collider;
			c.electrical_collider = TestScene.Box("electrical", 0, 0, 60).collider;
			c.cemetery_c = TestScene.Box("cemetery", 200, 0, 60).collider;
			// The cemetery starts hidden; the tag 100 row can only click it if the controller
			// shows it.
			c.cemetery_c.gameObject.SetActive(false);
		}));
		H2SceneBuilder.Load("Scene61_Park");
		Assert.Equal(tag == 100, GameObject.Find("back_on") != null);
		// At tag 100 the hut is gone, and only the cemetery leads on.
		Assert.Equal(tag == 100, GameObject.Find("hut") == null);

		H2SceneBuilder.Click(place);

		Assert.Equal(next, Application.loadedLevelName);
		Assert.Empty(inventory.ResourcesIds);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene61_Crypt: with the four stones the fence and graves are done and the lock shows; the lock takes the
	// stones, its sign game (skipped) leads to Scene62.
	[Fact]
	public void Scene61CryptLockTakesTheFourStonesAndTheSignGameLeadsToScene62()
	{
		var stones = new[] { "s30", "s31", "s32", "s33" };
		var inventory = H2SceneBuilder.Reset(stones, stones);
		H2SceneBuilder.Level("Scene61_Crypt", () => H2SceneBuilder.Controller<Scene61_Crypt_Universal>(c =>
		{
			c.fence_c = TestScene.Box("fence", -200, 0, 60).collider;
			c.graves_c = TestScene.Box("graves", 200, 0, 60).collider;
			c.crypt_lock = TestScene.Box("lock", 0, 0, 60).collider;
			c.mg_manager = H2SceneBuilder.MiniGame<SlideSignManager>();
		}));
		H2SceneBuilder.Load("Scene61_Crypt");
		Assert.Null(GameObject.Find("fence"));
		Assert.Null(GameObject.Find("graves"));

		TestScene.ClickOn(GameObject.Find("lock"));
		// The four seconds pass before the sign game; by then the lock has taken the stones.
		StandIn.RunFor(4);
		Assert.Empty(inventory.ResourcesIds);
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		H2SceneBuilder.Skip();
		StandIn.RunFor(0.5f);

		Assert.Equal("Scene62", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- pointer scenes: scn8a, scn8b, scn14, scn_9a ----

	[Theory]
	[InlineData(typeof(scn8a_controller), "Scene8a", "pointer", "Scene9")]
	[InlineData(typeof(scn8b_controller), "Scene8b", "pointer", "Scene9a")]
	[InlineData(typeof(scn14_controller), "Scene14", "pointer", "Scene15")]
	[InlineData(typeof(scn_9a_controller), "Scene9a", "back", "Scene8a")]
	[InlineData(typeof(scn_9a_controller), "Scene9a", "forward", "Scene10")]
	public void PointerSceneLeadsToTheClickedPointersLevel(Type controller, string level, string pointer, string next)
	{
		var inventory = H2SceneBuilder.Reset(new[] { "keys_inventory" });
		H2SceneBuilder.Level(level, () =>
		{
			var c = Controller(controller, false);
			var p = TestScene.Box("pointer", 200, 0, 60);
			p.AddComponent<Animation>().clip = new AnimationClip();
			if (c is scn8a_controller a) { a.pointer = p.collider; a.nextLevelName = next; }
			if (c is scn8b_controller b) { b.pointer = p.collider; b.nextLevelName = next; }
			// scn14 takes the pointer object, not its collider. It starts inactive, so the click
			// below only works if the controller shows it.
			if (c is scn14_controller d) { d.pointer = p; d.nextScene = next; p.SetActive(false); }
			if (c is scn_9a_controller e)
			{
				e.forwardCollider = p.collider;
				// Renamed so that Click("forward") finds it. For scn_9a, nextLevelName is never
				// set, so Scene8a and Scene10 come from the controller itself.
				p.name = "forward";
				e.backCollider = TestScene.Box("back", -200, 0, 60).collider;
			}
		});
		H2SceneBuilder.Load(level);
		Assert.Equal(controller != typeof(scn14_controller), inventory.inventoryVisible);
		// keys_inventory is registered but not owned at start; only scn8b adds it on load.
		Assert.Equal(controller == typeof(scn8b_controller), inventory.ContainsId("keys_inventory"));

		H2SceneBuilder.Click(pointer);

		Assert.Equal(next, Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// scn15: Aby's dialog panel comes in (Quest1 10, H2Dialog); a click on the background leads on.
	[Fact]
	public void Scene15DialogThenBackgroundClickLeadsToTheNextLevel()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene15", () =>
		{
			var aby = new GameObject("aby");
			aby.AddComponent<UIPanel>();
			aby.AddComponent<H2Dialog>();
			H2SceneBuilder.Controller<scn15_controller>(c =>
			{
				c.abyPanel = aby.GetComponent<UIPanel>();
				c._background = TestScene.Box("background", 0, 0, 700);
				c.nextLevelName = "Scene16";
			});
		});
		H2SceneBuilder.Load("Scene15");
		Assert.Equal(10, H2Quest.Get("Quest1"));

		H2SceneBuilder.Click("background");

		Assert.Equal("Scene16", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- S8S (Scene8_Stairs by the chapter tag) ----

	// Scene8_Stairs (S8S): its four pointers and its word search with counters; `exits` wires the pointers.
	static void Stairs(Action<S8S> exits)
	{
		H2SceneBuilder.Controller<S8S>(s =>
		{
			s.s8DoorPointer = TestScene.Box("toDoor", -300, -200);
			s.s9Pointer = TestScene.Box("toScene9", -100, -200);
			s.s8LeftwingPointer = TestScene.Box("toLeftWing", 100, -200, 40);
			s.s8RightwingPointer = TestScene.Box("toRightWing", 300, -200);
			if (exits != null)
				exits(s);
			CounterSearch(s.gameObject);
		});
	}

	// Tag 2: the stairs search; found, tag 3 and the wing pointers show; the left-wing pointer (LoadSceneWhenClick)
	// leads there.
	[Fact]
	public void Scene8StairsSearchShowsTheWingPointersAndTheLeftWingOpens()
	{
		var inventory = H2SceneBuilder.Reset(new string[0], tag: 2);
		H2SceneBuilder.Level("Scene8_Stairs", () => Stairs(s =>
		{
			var exit = s.s8LeftwingPointer.AddComponent<LoadSceneWhenClick>();
			exit.useQuests = false;
			exit.nextLevel = "Scene8_Lefwing";
		}));
		H2SceneBuilder.Load("Scene8_Stairs");
		Assert.Equal(GameMode.Search, Globals.gm());
		Assert.Null(GameObject.Find("toLeftWing"));

		// FindObjectsOfType returns only active objects, so every counter object shown by the
		// search is clicked.
		foreach (H2SearchTextWithCounterObject item in UnityEngine.Object.FindObjectsOfType(typeof(H2SearchTextWithCounterObject)))
			TestScene.ClickOn(item);
		Assert.Equal(3, inventory.tag);
		Assert.NotNull(GameObject.Find("toRightWing"));
		H2SceneBuilder.Click("toLeftWing");

		Assert.Equal("Scene8_Lefwing", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- S8RD (Scene8_Rightwing_Door) ----

	// Scene8_Rightwing_Door (S8RD): the way back, the door, and a bolt for each key.
	static void RightWingDoor(params string[] keys)
	{
		H2SceneBuilder.Controller<S8RD>(c =>
		{
			c.backPointer = TestScene.Box("back", -400, -200);
			c.door_collider = TestScene.Box("door", 0, 100, 100).collider;
			// There is one bolt per key, 100 apart from -150; four keys give -150, -50, 50 and
			// 150.
			c.bolts = new H2DraggableActionReceiver[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				var bolt = TestScene.Box("bolt" + i, -150 + 100 * i, -100, 40);
				bolt.AddComponent<MeshRenderer>();
				bolt.AddComponent<H2DoorBolt>();
				c.bolts[i] = bolt.AddComponent<H2DraggableActionReceiver>();
				c.bolts[i].inventoryResourceId = keys[i];
			}
		});
	}

	// With the four keys, each used on its bolt opens it; the fourth hides the inventory, tag 0, Scene18.
	[Fact]
	public void Scene8RightWingDoorFourKeysOnTheBoltsLeadToScene18()
	{
		var keys = new[] { "skey1", "skey2", "skey3", "skey4" };
		var inventory = H2SceneBuilder.Reset(keys, keys, tag: 3);
		H2SceneBuilder.Level("Scene8_Rightwing_Door", () => RightWingDoor(keys));
		H2SceneBuilder.Load("Scene8_Rightwing_Door");
		Assert.Null(GameObject.Find("back"));

		for (int i = 0; i < 4; i++)
		{
			H2SceneBuilder.Use(inventory, keys[i], "bolt" + i);
			StandIn.RunFor(0.5f);
		}
		// The extra 1.5 s after the fourth bolt covers the load of Scene18.
		StandIn.RunFor(1.5f);

		Assert.Equal("Scene18", Application.loadedLevelName);
		Assert.Empty(inventory.ResourcesIds);
		Assert.Equal(0, inventory.tag);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- Scene61 park and crypt-fence scenes ----

	// Scene61_Park_Hut: the search, the part taken, Scene61_Park_InHut.
	[Fact]
	public void Scene61ParkHutSearchAndItemLeadToTheHutInside()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "s40" });
		inventory.ShowInv();
		StandIn.RunFor(0.5f);
		H2SceneBuilder.Level("Scene61_Park_Hut", () =>
		{
			H2SceneBuilder.Item("s40");
			H2SceneBuilder.Controller<Scene61_Park_Hut_Controller>(search: true);
		});
		H2SceneBuilder.Load("Scene61_Park_Hut");
		Assert.False(inventory.inventoryVisible);

		H2SceneBuilder.FindAll();
		H2SceneBuilder.Pick();
		StandIn.RunFor(2);

		Assert.Equal("Scene61_Park_InHut", Application.loadedLevelName);
		Assert.True(inventory.ContainsId("s40"));
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene61_Park_InHut: the search, the picture game (skipped), the part taken; the cabinet then opens and
	// leads to Scene61_Park_InHut_Cabinet.
	[Fact]
	public void Scene61ParkInHutSearchPictureGameAndItemOpenTheCabinet()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "s41" });
		H2SceneBuilder.Level("Scene61_Park_InHut", () =>
		{
			H2SceneBuilder.Item("s41");
			H2SceneBuilder.Controller<Scene61_Park_InHut_Controller>(c =>
			{
				c.mg_manager = H2SceneBuilder.MiniGame<PictureMiniGameManager>();
				c.cabinetCollider = TestScene.Box("cabinet", -200, 0, 80).collider;
				c.cabinetCollider.gameObject.SetActive(false);
			}, search: true);
		});
		H2SceneBuilder.Load("Scene61_Park_InHut");

		H2SceneBuilder.SearchAndSkip(3);
		H2SceneBuilder.Pick();
		StandIn.RunFor(3);
		Assert.True(inventory.ContainsId("s41"));
		Assert.Equal(10, H2Quest.Get("Quest1"));
		H2SceneBuilder.Click("cabinet");

		Assert.Equal("Scene61_Park_InHut_Cabinet", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene61_Crypt_Fence: the search, the ball game (skipped), the stone taken; the pointer it shows
	// (LoadSceneWhenClick, GameQuest at 0) leads to the fence zoom.
	[Fact]
	public void Scene61CryptFenceSearchBallGameAndItemShowThePointerToTheZoom()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "s30" });
		H2SceneBuilder.Level("Scene61_Crypt_Fence", () =>
		{
			H2SceneBuilder.Item("s30");
			H2SceneBuilder.Controller<Scene61_Crypt_Fence_Controller>(c =>
			{
				c.mg_manager = H2SceneBuilder.MiniGame<BallMiniGameManager>(m => m.balls = new BallObject[0]);
				c.pointer2zoom1 = TestScene.Box("toZoom1", 0, 200, 60);
				var exit = c.pointer2zoom1.AddComponent<LoadSceneWhenClick>();
				exit.nextLevel = "Scene61_Crypt_Fence_Zoom1";
				exit.endScenePanelPrefab = (UIPanel)Resources.Load("endscene", typeof(UIPanel));
				// The pointer starts hidden and is expected to show only after the search, the
				// game and the item.
				c.pointer2zoom1.SetActive(false);
			}, search: true);
		});
		H2SceneBuilder.Load("Scene61_Crypt_Fence");

		H2SceneBuilder.SearchAndSkip(3);
		H2SceneBuilder.Pick();
		Assert.True(inventory.ContainsId("s30"));
		H2SceneBuilder.Click("toZoom1");

		Assert.Equal("Scene61_Crypt_Fence_Zoom1", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene61_ElectricalPanel: the opened transformer, the transformer unit and the pointer under the panel; then
	// what `more` sets.
	static void ElectricalPanel(Action<Scene61_ElectricalPanel_Controller> more)
	{
		H2SceneBuilder.Controller<Scene61_ElectricalPanel_Controller>(c =>
		{
			c.opened_transformer = new GameObject("opened");
			c.transformerUnit = TestScene.Box("transformer", 0, 0, 100).collider;
			c.ePanelPointer = TestScene.Box("toUnder", 0, -250, 40);
			more(c);
		});
	}

	// Scene61_ElectricalPanel: with the four parts the transformer opens, then its panel game (skipped) lights the
	// park (tag 100) and leads back to Scene61_Park.
	[Fact]
	public void Scene61ElectricalPanelTransformerGameLightsTheParkAndLeadsBack()
	{
		var parts = new[] { "s40", "s41", "s42", "s43" };
		var inventory = H2SceneBuilder.Reset(parts, parts);
		H2SceneBuilder.Level("Scene61_ElectricalPanel", () => ElectricalPanel(c => c.mg_manager = H2SceneBuilder.MiniGame<ElectricalPanelMiniGameManager>()));
		H2SceneBuilder.Load("Scene61_ElectricalPanel");
		// With the four parts owned, the pointer under the panel is hidden.
		Assert.Null(GameObject.Find("toUnder"));

		// The first click opens the transformer, and the second starts its panel game.
		TestScene.ClickOn(GameObject.Find("transformer"));
		Assert.NotNull(GameObject.Find("opened"));
		TestScene.ClickOn(GameObject.Find("transformer"));
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		H2SceneBuilder.Skip();
		StandIn.RunFor(1);

		Assert.Equal(100, inventory.tag);
		Assert.Equal("Scene61_Park", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- Scene7 and Scene15_Table ----

	// Scene7_Benches: the search, the flip game (skipped), Credits.
	[Fact]
	public void Scene7BenchesSearchAndFlipGameLeadToCredits()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene7_Benches", () => H2SceneBuilder.Controller<Scene7_Benches_Controller>(c => c.flipManager = H2SceneBuilder.MiniGame<FlipMiniGameManager>(), search: true));
		H2SceneBuilder.Load("Scene7_Benches");

		H2SceneBuilder.FindAll();
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		StandIn.RunFor(2);
		H2SceneBuilder.Skip();
		StandIn.RunFor(0.5f);

		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene7_Arbor: the search, the flip game (skipped), the inventory shows; a click on the symbol takes it and
	// leads to Scene7_Backyard.
	[Fact]
	public void Scene7ArborSearchFlipGameAndSymbolLeadToTheBackyard()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "s2" });
		H2SceneBuilder.Level("Scene7_Arbor", () => H2SceneBuilder.Controller<Scene7_Arbor_Controller>(c =>
		{
			c.flipManager = H2SceneBuilder.MiniGame<FlipMiniGameManager>();
			c.symbol = H2SceneBuilder.Item("s2");
		}, search: true));
		H2SceneBuilder.Load("Scene7_Arbor");

		H2SceneBuilder.FindAll();
		StandIn.RunFor(2);
		H2SceneBuilder.Skip();
		StandIn.RunFor(1.5f);
		Assert.Equal(20, H2Quest.Get("Quest1"));
		Assert.True(inventory.inventoryVisible);
		TestScene.ClickOn(GameObject.Find("s2_object"));
		StandIn.RunFor(3);

		Assert.Equal("Scene7_Backyard", Application.loadedLevelName);
		Assert.True(inventory.ContainsId("s2"));
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene7_Fence: the search, the inventory and the symbol's sparkle; the symbol taken opens the picture game
	// (skipped), then Scene7_Backyard.
	[Fact]
	public void Scene7FenceSearchSymbolAndPictureGameLeadToTheBackyard()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "s3" });
		H2SceneBuilder.Level("Scene7_Fence", () =>
		{
			H2SceneBuilder.Controller<Scene7_Fence_Controller>(c =>
			{
				c.symbolObject = H2SceneBuilder.Item("s3");
				new GameObject("sparkle").AddComponent<ParticleEmitter>().transform.parent = c.symbolObject.transform;
				c.miniGame = H2SceneBuilder.MiniGame<PictureMiniGameManager>();
			}, search: true);
			H2SearchPanel.Instance.gameObject.AddComponent<UIPanel>();   // Scene7_Fence hides the panel object itself
		});
		H2SceneBuilder.Load("Scene7_Fence");

		H2SceneBuilder.FindAll();
		StandIn.RunFor(1);
		Assert.Equal(20, H2Quest.Get("Quest1"));
		TestScene.ClickOn(GameObject.Find("s3_object"));
		StandIn.RunFor(3);
		Assert.True(inventory.ContainsId("s3"));
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		H2SceneBuilder.Skip();
		StandIn.RunFor(0.5f);

		Assert.Equal("Scene7_Backyard", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene15_Table in Scene17_Table: the search, the disks game (skipped), tag 2, Scene8_Stairs.
	[Fact]
	public void Scene17TableSearchAndDisksGameLeadToScene8Stairs()
	{
		var inventory = H2SceneBuilder.Reset(new string[0], tag: 1);
		H2SceneBuilder.Level("Scene17_Table", () => H2SceneBuilder.Controller<Scene15_Table_Controller>(c =>
			c.sc17_table_mg_manager = H2SceneBuilder.MiniGame<HanoiGameManager>(m => m.disks = new HanoiDisk[0]), search: true));
		H2SceneBuilder.Load("Scene17_Table");

		H2SceneBuilder.SearchAndSkip(0.5f);

		Assert.Equal("Scene8_Stairs", Application.loadedLevelName);
		Assert.Equal(2, inventory.tag);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- S67S, S67L (+S67LabObject), S68, S67L_Camera ----

	// Scene67 (S67S): the search makes the desk sparkle; the desk flies up (Quest1 20), a click sends it into
	// the inventory's hint button, then Scene67_Labyrint.
	[Fact]
	public void Scene67StudySearchAndDeskHintLeadToTheLabyrinth()
	{
		var inventory = H2SceneBuilder.Reset(new string[0]);
		var hints = new GameObject("hints");
		hints.transform.parent = inventory.transform;
		// The hint button sits at x -400 within the inventory; this is where the desk is sent.
		hints.transform.localPosition = new Vector3(-400, 0, 0);
		new GameObject("hint panel").AddComponent<H2HintPanel>().transform.parent = hints.transform;
		H2SceneBuilder.Level("Scene67", () => H2SceneBuilder.Controller<S67S>(c =>
		{
			c.desk_hint = TestScene.Box("desk_hint", 200, 0, 80);
			c.desk_hint.AddComponent<MeshRenderer>();
			c.desk_hint.AddComponent<Animation>();
			new GameObject("sparkle").AddComponent<ParticleEmitter>().transform.parent = c.desk_hint.transform;
		}, search: true));
		H2SceneBuilder.Load("Scene67");

		H2SceneBuilder.FindAll();
		Assert.True(GameObject.Find("sparkle").GetComponent<ParticleEmitter>().emit);
		TestScene.ClickOn(GameObject.Find("desk_hint"));
		StandIn.RunFor(2.5f);
		Assert.Equal(20, H2Quest.Get("Quest1"));
		StandIn.Click(new Vector2(100, 600));
		StandIn.RunFor(2);

		Assert.Equal("Scene67_Labyrint", Application.loadedLevelName);
		Assert.True(inventory.inventoryVisible);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene67_Labyrint (S67L): each room's valid way moves the camera on to the next room, a wrong way fades back
	// to the first; the last room's valid way leads to Scene68 (S68 hides the inventory).
	[Fact]
	public void Scene67LabyrinthValidWaysLeadToScene68AndAWrongWayBackToTheStart()
	{
		var inventory = H2SceneBuilder.Reset(new string[0]);
		inventory.ShowInv();
		H2SceneBuilder.Level("Scene67_Labyrint", () =>
		{
			// The rooms are built from 1 down to 0 so that room1 already exists when room0.next
			// points to it.
			var rooms = new S67LabObject[2];
			for (int i = 1; i >= 0; i--)
			{
				rooms[i] = new GameObject("room" + i).AddComponent<S67LabObject>();
				// Room1's null next makes it the last room, the one whose valid way loads Scene68.
				rooms[i].next = i == 0 ? rooms[1] : null;
				TestScene.Box("valid_collider", -100 + 200 * i, 0, 60, rooms[i].transform);
				TestScene.Box("invalid_collider1", -100 + 200 * i, 150, 60, rooms[i].transform);
			}
			H2SceneBuilder.Controller<S67L>(c => c.startObj = rooms[0]);
		});
		// Scene68 is registered so that the last valid way has a level with S68 to load.
		H2SceneBuilder.Level("Scene68", () => H2SceneBuilder.Controller<S68>());
		H2SceneBuilder.Load("Scene67_Labyrint");
		Assert.Equal(8, inventory.gameObject.layer);

		foreach (string way in new[] { "valid_collider", "invalid_collider1", "valid_collider" })
		{
			TestScene.ClickOn(GameObject.Find(way));
			StandIn.RunFor(3.5f);
			Assert.Equal(way == "invalid_collider1" ? "room0" : "room1", GameObject.Find(way).transform.parent.name);
		}
		TestScene.ClickOn(GameObject.Find("valid_collider"));
		StandIn.RunFor(1.5f);

		Assert.Equal("Scene68", Application.loadedLevelName);
		Assert.False(inventory.inventoryVisible);
		Assert.Equal(0, inventory.gameObject.layer);
		Assert.Empty(StandIn.Exceptions);
	}

	// S67L_Camera: the key A zooms the camera in for 5 s with a sway, then puts it back.
	[Fact]
	public void Scene67CameraKeyAZoomsInAndPutsTheCameraBack()
	{
		var camera = TestScene.Reset();
		new GameObject("camera rig").AddComponent<S67L_Camera>();
		// One frame runs Start before the key press.
		StandIn.Frame();

		StandIn.PressKey(KeyCode.A);
		StandIn.RunFor(2.5f);
		Assert.InRange(camera.orthographicSize, 310, 318);
		StandIn.RunFor(5);

		Assert.Equal(383, camera.orthographicSize);
		Assert.Equal(new Vector3(0, 0, -500), camera.transform.position);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- Scene_Utils: scn11, RotatedWhenTapObject, scn12 ----

	// Scene11 (scn11): the screwdriver (s7, given at start) used on the four bolts unscrews them; the last one
	// swaps the background and shows the keys, which lead to Scene12.
	[Fact]
	public void Scene11ScrewdriverOnTheFourBoltsOpensTheVentAndTheKeysLeadToScene12()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "s7", "keys_inventory" });
		H2SceneBuilder.Level("Scene11", () =>
		{
			for (int i = 0; i < 4; i++)
			{
				var bolt = TestScene.Box<H2DraggableActionReceiver>("bolt" + i, -150 + 100 * i, 100, 40);
				bolt.inventoryResourceId = "s7";
				bolt.gameObject.AddComponent<Animation>().clip = new AnimationClip();
			}
			TestScene.Box("keys", 0, -100, 60).AddComponent<Animation>();
			H2SceneBuilder.Controller<scn11_controller>(c =>
			{
				c.back1 = new GameObject("back1");
				c.back2 = new GameObject("back2");
				c.back2.SetActive(false);
			});
		});
		H2SceneBuilder.Load("Scene11");
		Assert.True(inventory.ContainsId("s7"));

		for (int i = 0; i < 4; i++)
		{
			// The first bolt click can leave the game in InventoryAction mode. The screwdriver is
			// picked again only when that mode has ended.
			if (Globals.gm() != GameMode.InventoryAction)
				TestScene.ClickOn(inventory.GetElement("s7"));
			TestScene.ClickOn(GameObject.Find("bolt" + i));
		}
		StandIn.RunFor(6);
		Assert.Equal(30, H2Quest.Get("Quest1"));
		Assert.Null(GameObject.Find("bolt3"));
		Assert.NotNull(GameObject.Find("back2"));
		Assert.False(inventory.ContainsId("s7"));
		TestScene.ClickOn(GameObject.Find("keys"));
		StandIn.RunFor(2);

		Assert.Equal("Scene12", Application.loadedLevelName);
		Assert.True(inventory.ContainsId("keys_inventory"));
		Assert.Empty(StandIn.Exceptions);
	}

	// RotatedWhenTapObject (Scene11's older bolt): let go early, nothing; held for timeToDrop, it unscrews, falls,
	// moves the old Quest on by one and is gone.
	[Fact]
	public void RotatedBoltHeldLongEnoughFallsAndMovesTheQuestOn()
	{
		TestScene.Reset();
		Quest.Set(0);
		var bolt = TestScene.Box<RotatedWhenTapObject>("bolt", 0, 0, 60);
		bolt.gameObject.AddComponent<Animation>();
		bolt.openBoltSound = bolt.gameObject.AddComponent<AudioSource>();
		bolt.dropBoltSound = bolt.gameObject.AddComponent<AudioSource>();
		var at = StandIn.ScreenPointOf(bolt.gameObject);

		// A 1 s press must stay below the bolt's timeToDrop, and the 3.2 s press below must exceed
		// it. The test relies on timeToDrop lying between the two.
		StandIn.MouseDown(at);
		StandIn.RunFor(1);
		StandIn.MouseUp(at);
		StandIn.RunFor(3);
		Assert.Equal(0, Quest.Get());
		StandIn.MouseDown(at);
		StandIn.RunFor(3.2f);
		StandIn.MouseUp(at);
		StandIn.RunFor(1.5f);

		Assert.Equal(1, Quest.Get());
		Assert.Null(GameObject.Find("bolt"));
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene12 (scn12): the keys (given if missing) used on the door fade out and lead to Scene14.
	[Fact]
	public void Scene12KeysOnTheDoorLeadToScene14()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "keys_inventory" });
		H2SceneBuilder.Level("Scene12", () => H2SceneBuilder.Controller<scn12_controller>(c =>
		{
			c.doorDragReceiver = TestScene.Box<H2DraggableActionReceiver>("door", 0, 0, 100);
			c.doorDragReceiver.inventoryResourceId = "keys_inventory";
		}));
		H2SceneBuilder.Load("Scene12");

		H2SceneBuilder.Use(inventory, "keys_inventory", "door");
		StandIn.RunFor(1.5f);

		Assert.Equal("Scene14", Application.loadedLevelName);
		Assert.False(inventory.ContainsId("keys_inventory"));
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene15_Table in Scene1_Window: the search leads to Scene2. loc*.xml holds no word list for Scene1_Window,
	// so the scene here holds a single word of its own.
	[Fact]
	public void Scene1WindowSearchLeadsToScene2()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene1_Window", () =>
		{
			// Scene1_Window has no list in loc*.xml, so the level makes its own Localizator,
			// container and single word.
			new GameObject("Localizator").AddComponent<Localizator>();
			new GameObject("Text items").AddComponent<H2TextItemContainer>();
			TestScene.Box<H2SearchTextObject>("window", 0, 0, 60).itemName = "window";
			// finalItemsCount of 1 matches that single word.
			H2SceneBuilder.Controller<Scene15_Table_Controller>(c => c.gameObject.AddComponent<H2CommonTextSearchManager>().finalItemsCount = 1);
		});
		H2SceneBuilder.Load("Scene1_Window");
		Assert.Equal(GameMode.Search, Globals.gm());

		H2SceneBuilder.Click("window");

		Assert.Equal("Scene2", Application.loadedLevelName);
		Assert.Equal(GameMode.Common, Globals.gm());
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- H2 scripts: H2Blumer, H2AddToInventoryAtStart, H2ButtonTimer ----

	// H2Blumer in a word search: five clicks beside the words blind the player (Blum mode, the blumer sprite) for
	// blumTime, and a word clicked meanwhile is not found; then the search goes on.
	[Fact]
	public void BlumerBlindsTheSearchAfterFiveMissedClicks()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene69", () =>
		{
			H2SceneBuilder.Controller<S69S>(search: true);
			var blumer = new GameObject("blumer");
			// The blumer stays inactive until its sprite is set and hidden. Unity defers Awake and
			// OnEnable of a component added to an inactive object until it is activated, so they
			// already see these fields.
			blumer.SetActive(false);
			blumer.AddComponent<H2Blumer>().blumerSpriteWithCollider = TestScene.Box("blum", 0, 0, 700);
			blumer.GetComponent<H2Blumer>().blumerSpriteWithCollider.SetActive(false);
			blumer.SetActive(true);
		});
		H2SceneBuilder.Load("Scene69");
		var word = (H2SearchTextObject)UnityEngine.Object.FindObjectOfType(typeof(H2SearchTextObject));

		for (int i = 0; i < 5; i++)
			StandIn.Click(new Vector2(100 + 20 * i, 200));
		Assert.Equal(GameMode.Blum, Globals.gm());
		Assert.NotNull(GameObject.Find("blum"));
		TestScene.ClickOn(word);
		StandIn.RunFor(2.5f);
		Assert.True(word.gameObject.activeSelf);
		Assert.Equal(GameMode.Search, Globals.gm());
		TestScene.ClickOn(word);
		StandIn.RunFor(1);

		Assert.False(word.gameObject.activeSelf);
		Assert.Empty(StandIn.Exceptions);
	}

	// H2AddToInventoryAtStart: the level gives its item once, also when it is entered again.
	[Fact]
	public void AddToInventoryAtStartGivesTheItemOnce()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "s7" });
		H2SceneBuilder.Level("Scene10", () => new GameObject("give").AddComponent<H2AddToInventoryAtStart>().resourceId = "s7");
		H2SceneBuilder.Load("Scene10");
		// The level is loaded twice to show that the item is not given again.
		H2SceneBuilder.Load("Scene10");

		Assert.Equal(new[] { "s7" }, inventory.ResourcesIds);
		// Only one inventory element may exist after both loads.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(H2InventoryElement)));
		Assert.Empty(StandIn.Exceptions);
	}

	// H2ButtonTimer: the skip button stays disabled for the 75 s a mini-game must be tried, its bar growing; then
	// one press runs the skip action once.
	[Fact]
	public void ButtonTimerSkipIsEnabledAfter75SecondsAndRunsOnce()
	{
		TestScene.Reset();
		var game = H2SceneBuilder.MiniGame<FlipMiniGameManager>();
		int wins = 0;
		game.actionWhenWin = () => wins++;
		// Activating the mini-game starts the skip button's timer.
		game.gameObject.SetActive(true);
		var skip = GameObject.Find("skip");
		var timer = skip.GetComponent<H2ButtonTimer>();

		// The second argument is the frame step. At 40 of the 75 s the bar should be about 40 / 75
		// = 0.533 long, hence the range 0.5 to 0.56. The click before then must not count.
		StandIn.RunFor(40, 0.5f);
		TestScene.ClickOn(skip);
		Assert.Equal(0, wins);
		Assert.InRange(timer.spriteForward.transform.localScale.x, 0.5f, 0.56f);
		// This brings the total to 76 s, past the 75 s. The two clicks after it check that the
		// skip action runs only once.
		StandIn.RunFor(36, 0.5f);
		TestScene.ClickOn(skip);
		TestScene.ClickOn(skip);

		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- Common: scn80, scn82, scn86 ----

	// Scene80: after 2 s the second background fades in over the first (both animations), then the first goes and
	// the old Quest is at 50. Nothing leaves the scene.
	[Fact]
	public void Scene80BackgroundsCrossFadeAndTheQuestReaches50()
	{
		TestScene.Reset();
		var c = H2SceneBuilder.Controller<scn80_controller>(s =>
		{
			s.background1 = new GameObject("background1");
			s.background1.AddComponent<Animation>().clip = new AnimationClip();
			s.background2 = new GameObject("background2");
			s.background2.AddComponent<Animation>().clip = new AnimationClip();
			s.background2.SetActive(false);
		});
		// At 2.2 s the 2 s delay has passed, and both animations run.
		StandIn.RunFor(2.2f);
		Assert.True(c.background2.activeSelf);
		Assert.True(c.background1.animation.isPlaying && c.background2.animation.isPlaying);
		StandIn.RunFor(1);

		Assert.False(c.background1.activeSelf);
		Assert.Equal(50, Quest.Get());
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene82: after 0.5 s each torch in turn stops burning and its light fades (its animation).
	[Fact]
	public void Scene82TorchesGoOutOneAfterAnother()
	{
		TestScene.Reset();
		var torches = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			torches[i] = new GameObject("torch" + i);
			var fire = new GameObject("fire").AddComponent<ParticleEmitter>();
			fire.emit = true;
			fire.transform.parent = torches[i].transform;
			var light = new GameObject("light");
			light.AddComponent<Light>();
			var fade = light.AddComponent<Animation>();
			fade.playAutomatically = false;
			fade.clip = new AnimationClip();
			light.transform.parent = torches[i].transform;
		}
		H2SceneBuilder.Controller<scn82_controller>(c => { c.torches = torches; c.torchesFadeDuration = 1; });

		// At 0.7 s, 0.5 s have passed and only the first torch is out. The next second,
		// torchesFadeDuration, brings the second one out.
		StandIn.RunFor(0.7f);
		Assert.False(torches[0].GetComponentInChildren<ParticleEmitter>().emit);
		Assert.True(torches[1].GetComponentInChildren<ParticleEmitter>().emit);
		Assert.True(torches[0].GetComponentInChildren<Animation>().isPlaying);
		StandIn.RunFor(1);

		Assert.False(torches[1].GetComponentInChildren<ParticleEmitter>().emit);
		Assert.True(torches[1].GetComponentInChildren<Animation>().isPlaying);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene86: the four backgrounds shown in turn for their durations, then the next level through its end panel.
	[Fact]
	public void Scene86SlideshowLeadsToTheNextLevel()
	{
		H2SceneBuilder.Reset(new string[0]);
		var c = H2SceneBuilder.Controller<scn86_controller>(s =>
		{
			s.background1 = new GameObject("background1");
			s.background2 = new GameObject("background2");
			s.background3 = new GameObject("background3");
			s.background4 = new GameObject("background4");
			foreach (var b in new[] { s.background1, s.background2, s.background3, s.background4 })
				b.SetActive(false);
			// With every duration at 1 s, the checks at 2.5, 3.5 and 4.5 s each fall half a second
			// into a slide. The total of 6 s also covers endDuration and the load.
			s.durationBeforeStart = s.duration12 = s.duration23 = s.duration34 = s.endDuration = 1;
			s.nextLevel = "Scene87";
			s.endScenePanelPrefab = (UIPanel)Resources.Load("endscene", typeof(UIPanel));
		});
		StandIn.RunFor(2.5f);
		Assert.True(c.background2.activeSelf && !c.background1.activeSelf);
		StandIn.RunFor(1);
		Assert.True(c.background3.activeSelf && !c.background2.activeSelf);
		StandIn.RunFor(1);
		Assert.True(c.background4.activeSelf && !c.background3.activeSelf);
		StandIn.RunFor(1.5f);

		Assert.Equal("Scene87", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- H2SceneName, LastLevelSetter, LoadSceneWhenClick with GameQuest ----

	// H2SceneName: one label kept over the levels, always showing the loaded level's name.
	[Fact]
	public void SceneNameLabelFollowsTheLoadedLevel()
	{
		TestScene.Reset();
		// Both levels make a label; after the second load only one H2SceneName may remain.
		StandIn.RegisterLevel("Scene10", () => new GameObject("name").AddComponent<GUIText>().gameObject.AddComponent<H2SceneName>());
		StandIn.RegisterLevel("Scene11", () => new GameObject("name").AddComponent<GUIText>().gameObject.AddComponent<H2SceneName>());
		H2SceneBuilder.Load("Scene10");
		Assert.Equal("Scene10", GameObject.Find("name").GetComponent<GUIText>().text);

		H2SceneBuilder.Load("Scene11");

		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(H2SceneName)));
		Assert.Equal("Scene11", ((H2SceneName)UnityEngine.Object.FindObjectOfType(typeof(H2SceneName))).GetComponent<GUIText>().text);
		Assert.Empty(StandIn.Exceptions);
	}

	// LastLevelSetter: the level it is in is remembered as the last level, read (once) by the next one.
	[Fact]
	public void LastLevelSetterRemembersTheLevelForTheNextOne()
	{
		TestScene.Reset();
		StandIn.RegisterLevel("Scene18a", () => new GameObject("fix").AddComponent<LastLevelSetter>());
		H2SceneBuilder.Load("Scene18a");
		H2SceneBuilder.Load("Scene20");

		Assert.Equal("Scene18a", Globals.GetLastLevelNameAndReset());
		// The read resets the value, so a second read no longer returns Scene18a.
		Assert.NotEqual("Scene18a", Globals.GetLastLevelNameAndReset());
		Assert.Empty(StandIn.Exceptions);
	}

	// LoadSceneWhenClick: a pointer that loads its level when clicked: at once (no quests, Common mode), when the
	// scene's quest ("Quest1", through GameQuest) is at its questStage, or the old Quest at its oldQuestStage.
	[Theory]
	[InlineData(false, false, 0)]
	[InlineData(true, false, 0)]
	[InlineData(true, false, 10)]
	[InlineData(true, true, 20)]
	public void PointerLoadsItsLevelWhenClickedAtItsStage(bool useQuests, bool useOldQuest, int stage)
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene8_Stairs", () =>
		{
			var pointer = TestScene.Box<LoadSceneWhenClick>("pointer", 0, 0, 60);
			pointer.useQuests = useQuests;
			pointer.useOldQuest = useOldQuest;
			pointer.questStage = pointer.oldQuestStage = stage;
			pointer.nextLevel = "Scene9";
			pointer.endScenePanelPrefab = (UIPanel)Resources.Load("endscene", typeof(UIPanel));
		});
		H2SceneBuilder.Load("Scene8_Stairs");
		// The old Quest starts at 0 after the load, below every nonzero stage.
		Quest.Set(0);
		// With stage 0 the quest is already at the stage, so one click must load.
		if (stage != 0)
		{
			// Before its stage is reached, the click must not change the level.
			H2SceneBuilder.Click("pointer");
			Assert.Equal("Scene8_Stairs", Application.loadedLevelName);
			if (useOldQuest) Quest.Set(stage); else H2Quest.Set("Quest1", stage);
		}

		H2SceneBuilder.Click("pointer");

		Assert.Equal("Scene9", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- branches the scenes rest on ----

	// Scene8_Rightwing_Door without all four keys: the door is shut, the way back stays, a key on a bolt does nothing.
	[Fact]
	public void Scene8RightWingDoorWithoutAllKeysStaysShut()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "skey1" }, new[] { "skey1" }, tag: 3);
		H2SceneBuilder.Level("Scene8_Rightwing_Door", () => RightWingDoor("skey1"));
		H2SceneBuilder.Load("Scene8_Rightwing_Door");
		// Without all four keys the door collider is gone, and a key on a bolt must leave it in
		// the inventory.
		Assert.Null(GameObject.Find("door"));
		Assert.NotNull(GameObject.Find("back"));

		H2SceneBuilder.Use(inventory, "skey1", "bolt0");
		StandIn.RunFor(1);

		Assert.True(inventory.ContainsId("skey1"));
		Assert.Equal("Scene8_Rightwing_Door", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene61_ElectricalPanel before the parts are all found: the pointer down to the panel's underside shows and
	// the transformer is not there to open.
	[Fact]
	public void Scene61ElectricalPanelWithoutThePartsShowsOnlyTheWayUnder()
	{
		H2SceneBuilder.Reset(new[] { "s40" }, new[] { "s40" });
		// The pointer starts inactive, so the NotNull below proves the controller turned it on.
		H2SceneBuilder.Level("Scene61_ElectricalPanel", () => ElectricalPanel(c => c.ePanelPointer.SetActive(false)));
		H2SceneBuilder.Load("Scene61_ElectricalPanel");

		Assert.NotNull(GameObject.Find("toUnder"));
		// Without the parts, the transformer is removed on load.
		Assert.Null(GameObject.Find("transformer"));
		Assert.Null(GameObject.Find("opened"));
		Assert.Equal(0, H2Quest.Get("Quest1"));
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene7_Benches with no flip game in the scene: the search leads straight to Credits.
	[Fact]
	public void Scene7BenchesWithoutTheFlipGameSearchLeadsToCredits()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene7_Benches", () => H2SceneBuilder.Controller<Scene7_Benches_Controller>(search: true));
		H2SceneBuilder.Load("Scene7_Benches");

		H2SceneBuilder.FindAll();
		StandIn.RunFor(0.5f);

		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene8_Stairs by the chapter tag: which pointers show (tag 2, the search, is played above).
	[Theory]
	[InlineData(0, "toDoor")]
	[InlineData(1, "toScene9")]
	[InlineData(3, "toLeftWing,toRightWing")]
	public void Scene8StairsShowsThePointersOfTheChapter(int tag, string shown)
	{
		var inventory = H2SceneBuilder.Reset(new string[0], tag: tag);
		H2SceneBuilder.Level("Scene8_Stairs", () => Stairs(null));
		H2SceneBuilder.Load("Scene8_Stairs");

		foreach (string p in new[] { "toDoor", "toScene9", "toLeftWing", "toRightWing" })
			Assert.Equal(shown.Contains(p), GameObject.Find(p) != null);
		Assert.True(inventory.inventoryVisible);
		Assert.Equal(GameMode.Common, Globals.gm());
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene8_Stairs' word search with counters (its list in loc*.xml: candles x3, books x2, keys x4).
	static void CounterSearch(GameObject controller)
	{
		new GameObject("Localizator").AddComponent<Localizator>();
		var panel = new GameObject("Search Panel").AddComponent<H2SearchPanel>();
		var list = new GameObject("panel");
		list.transform.parent = panel.transform;
		list.AddComponent<UIPanel>();
		new GameObject("Counter items").AddComponent<H2TextItemContainerWithCounter>().transform.parent = list.transform;
		int n = 0;
		// One object is made per counted occurrence, and n is the running total across words. With
		// nine occurrences, x runs from -420 to -420 + 70 * 8 = 140.
		foreach (var word in Localizator.Instance.GetItemsWithCounters())
			for (int i = 0; i < word.Count; i++, n++)
				TestScene.Box<H2SearchTextWithCounterObject>(word.ItemName + i, -420 + 70 * n, 250, 30).itemName = word.ItemName;
		// The search ends when all n objects are found, so the count must match the objects made
		// above.
		controller.AddComponent<H2CommonTextSearchManager>().finalItemsCount = n;
	}
}

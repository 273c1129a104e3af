using UnityEngine;
using Xunit;

// The H2 scene controllers of issue 11 (share A): each level loaded, played through its clicks, word search,
// mini-game and item, to the level it loads.
public class H2ScenesATests
{
	// ---- UniversalController (Scene7 hub and its sub-scenes) ----

	// Each Scene7 sub-scene: the word search, its mini-game (skipped), the item taken, back to its hub.
	[Theory]
	[InlineData("Scene7_Benches", "s4", "Scene7_Alley")]
	[InlineData("Scene7_Fence", "s3", "Scene7_Alley")]
	[InlineData("Scene7_Garage", "s6", "Scene7_Alley")]
	[InlineData("Scene7_Fountain", "s5", "Scene7_Backyard")]
	[InlineData("Scene7_Garden", "s1", "Scene7_Backyard")]
	[InlineData("Scene7_Arbor", "s2", "Scene7_Backyard")]
	public void Scene7SubSceneSearchMiniGameAndItemLeadBackToItsHub(string level, string item, string hub)
	{
		var inventory = H2SceneBuilder.Reset(new[] { item });
		H2SceneBuilder.Level(level, () => H2SceneBuilder.Controller<UniversalController>(c =>
		{
			// Only the level's own mini-game is set; the other five stay null, so the controller
			// must not touch them in this level.
			c.scene7_Benches_MiniGame_Manager = level == "Scene7_Benches" ? H2SceneBuilder.MiniGame<FiguresMiniGameManager>() : null;
			// Empty piece arrays are enough: the game only has to start and be given up.
			c.scene7_Fence_MiniGame_Manager = level == "Scene7_Fence" ? H2SceneBuilder.MiniGame<BallMiniGameManager>(m => m.balls = new BallObject[0]) : null;
			c.scene7_Garage_MiniGame_Manager = level == "Scene7_Garage" ? H2SceneBuilder.MiniGame<MagicSquareManager>(m => m.numbers = new MagicSquareNumber[0]) : null;
			c.scene7_Fountain_MiniGame_Manager = level == "Scene7_Fountain" ? H2SceneBuilder.MiniGame<GearGameManager>() : null;
			c.scene7_Garden_MiniGame_Manager = level == "Scene7_Garden" ? H2SceneBuilder.MiniGame<PictureMiniGameManager>() : null;
			c.scene7_Arbor_MiniGame_Manager = level == "Scene7_Arbor" ? H2SceneBuilder.MiniGame<FlipMiniGameManager>() : null;
			H2SceneBuilder.Item(item);
		}, search: true));
		H2SceneBuilder.Load(level);
		Assert.Equal(GameMode.Search, Globals.gm());

		// Three seconds after the skip let the scene offer its item.
		H2SceneBuilder.SearchAndSkip(3);
		// Quest1 goes from 0 to 10 once the search and the mini-game are through.
		Assert.Equal(10, H2Quest.Get("Quest1"));
		H2SceneBuilder.Pick();
		// One more second lets the hub level come in.
		StandIn.RunFor(1);

		Assert.Equal(hub, Application.loadedLevelName);
		Assert.True(inventory.ContainsId(item));
		Assert.NotNull(inventory.GetElement(item));
		// No exception may have been raised while the scenes ran; every test ends with this check.
		Assert.Empty(StandIn.Exceptions);
	}

	// The Backyard and Alley hubs: a place whose item is owned is gone; a click on another opens its sub-scene.
	[Theory]
	[InlineData("Scene7_Backyard", "s2", "arbor", "fontan", "Scene7_Fountain")]
	[InlineData("Scene7_Alley", "s6", "garage", "benches", "Scene7_Benches")]
	public void Scene7HubHidesWhatIsDoneAndOpensTheClickedPlace(string level, string owned, string gone, string place, string next)
	{
		// The owned item is also registered as a prefab, so the bar can build its element.
		H2SceneBuilder.Reset(new[] { owned }, new[] { owned });
		H2SceneBuilder.Level(level, () => H2SceneBuilder.Controller<UniversalController>(c =>
		{
			c.arbor = TestScene.Box("arbor", -200, 0).collider;
			c.fontan = TestScene.Box("fontan", 0, 0).collider;
			c.garden = TestScene.Box("garden", 200, 0).collider;
			c.garage = TestScene.Box("garage", -200, 100).collider;
			c.benches = TestScene.Box("benches", 0, 100).collider;
			c.fence = TestScene.Box("fence", 200, 100).collider;
		}));
		H2SceneBuilder.Load(level);
		// Null covers both a destroyed and a deactivated place.
		Assert.Null(GameObject.Find(gone));
		Assert.True(H2Inventory.Instance.inventoryVisible);

		H2SceneBuilder.Click(place);

		Assert.Equal(next, Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene7: with the six items the door opens the sign mini-game; won, it leads to Scene8_Stairs.
	[Fact]
	public void Scene7DoorTakesTheSixItemsAndTheSignGameLeadsToScene8Stairs()
	{
		var items = new[] { "s1", "s2", "s3", "s4", "s5", "s6" };
		// Tag 5 before the door; the sign game sets it to 0.
		var inventory = H2SceneBuilder.Reset(items, items, tag: 5);
		H2SceneBuilder.Level("Scene7", Scene7Door);
		H2SceneBuilder.Load("Scene7");

		TestScene.ClickOn(GameObject.Find("door"));
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		// The door takes all six items at once, before the mini-game ends.
		Assert.Empty(inventory.ResourcesIds);
		H2SceneBuilder.Skip();
		StandIn.RunFor(1);

		Assert.Equal("Scene8_Stairs", Application.loadedLevelName);
		Assert.Equal(0, inventory.tag);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene7 as built for its door: the door collider and the sign game it opens.
	static void Scene7Door()
	{
		H2SceneBuilder.Controller<UniversalController>(c =>
		{
			c.scene7DoorCollider = TestScene.Box("door", 0, 0, 60).collider;
			c.scene7_MiniGame_Manager = H2SceneBuilder.MiniGame<SlideSignManager>();
		});
	}

	// ---- sc17_c_universal (Scene17_Bedroom) ----

	[Fact]
	public void Scene17BedroomSearchOpensTheTableAndItsClickLeadsToScene17Table()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene17_Bedroom", () => H2SceneBuilder.Controller<sc17_c_universal>(c =>
		{
			c.sc17_bedroom_tbl_collider = TestScene.Box("table", 0, 0, 60).collider;
			// Starts inactive; finding every word shows it.
			c.sc17_bedroom_tbl_collider.gameObject.SetActive(false);
		}, search: true));
		H2SceneBuilder.Load("Scene17_Bedroom");

		H2SceneBuilder.FindAll();
		// Here the search alone moves Quest1 from 0 to 10.
		Assert.Equal(10, H2Quest.Get("Quest1"));
		H2SceneBuilder.Click("table");

		Assert.Equal("Scene17_Table", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- Scene8_Controllers_Universal ----

	// Scene8_Door: the door opens the lock-pick game; given up (skip), it leads to the kitchen.
	[Fact]
	public void Scene8DoorLockPickLeadsToScene8Kitchen()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene8_Door", () => H2SceneBuilder.Controller<Scene8_Controllers_Universal>(c =>
		{
			c.scene8_Door_Door_To_Kitchen_Collider = TestScene.Box("door", 0, 0, 60).collider;
			c.scene8_Door_MiniGame_Parent = LockPickGame();
		}));
		H2SceneBuilder.Load("Scene8_Door");
		Assert.True(H2Inventory.Instance.inventoryVisible);

		TestScene.ClickOn(GameObject.Find("door"));
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		H2SceneBuilder.Skip();
		StandIn.RunFor(0.5f);

		Assert.Equal("Scene8_Kitchen", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// The lock-pick panel: LockPicker looks for the skip button from its parent.
	static GameObject LockPickGame()
	{
		var parent = new GameObject("lockPick");
		H2SceneBuilder.MiniGame<LockPicker>().transform.parent = parent.transform;
		// The parent and the LockPicker panel are both inactive; the door's click shows them.
		parent.SetActiveRecursively(false);
		return parent;
	}

	// Scene8_Kitchen: the search opens the sideboard; its click leads to the sideboard scene.
	[Fact]
	public void Scene8KitchenSearchOpensTheSideboardAndLeadsToIt()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene8_Kitchen", () => H2SceneBuilder.Controller<Scene8_Controllers_Universal>(c =>
		{
			c.scene8_kitchen_sideboard_collider = TestScene.Box("sideboard", 0, 0, 60).collider;
			c.scene8_kitchen_sideboard_collider.gameObject.SetActive(false);
		}, search: true));
		H2SceneBuilder.Load("Scene8_Kitchen");

		H2SceneBuilder.FindAll();
		H2SceneBuilder.Click("sideboard");

		Assert.Equal("Scene8_Kitchen_Sideboard", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene8_Kitchen_Sideboard: search, circles game (skipped), the key taken, tag 1, back to the stairs.
	[Fact]
	public void Scene8SideboardSearchCirclesAndKeyLeadBackToScene8Stairs()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "s7" });
		H2SceneBuilder.Level("Scene8_Kitchen_Sideboard", () => H2SceneBuilder.Controller<Scene8_Controllers_Universal>(c =>
		{
			c.scene8_Kitchen_sideboard_MG_Manager = H2SceneBuilder.MiniGame<CircleManagerNew>(m =>
			{
				// The circle game needs both turn buttons set.
				m.btn180 = new GameObject("btn180").AddComponent<UIButton>();
				m.btn90 = new GameObject("btn90").AddComponent<UIButton>();
			});
			H2SceneBuilder.Item("s7");
		}, search: true));
		H2SceneBuilder.Load("Scene8_Kitchen_Sideboard");

		// 1.5 s after the skip, then the pick and 2.5 s more for the item and the load.
		H2SceneBuilder.SearchAndSkip(1.5f);
		H2SceneBuilder.Pick();
		StandIn.RunFor(2.5f);

		Assert.Equal("Scene8_Stairs", Application.loadedLevelName);
		// Tag 1 comes from this scene; Reset left it at 0.
		Assert.Equal(1, inventory.tag);
		Assert.True(inventory.ContainsId("s7"));
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene8_Stairs: this controller only shows the pointers of the chapter tag (their own components leave).
	[Fact]
	public void Scene8StairsShowsThePointersOfTheTag()
	{
		// With tag 1 the door pointer goes and the other two show, toScene9 although it starts
		// inactive.
		H2SceneBuilder.Reset(new string[0], tag: 1);
		H2SceneBuilder.Level("Scene8_Stairs", () => H2SceneBuilder.Controller<Scene8_Controllers_Universal>(c =>
		{
			c.scene8DoorPointer = TestScene.Box("toDoor", -200, 0);
			c.sc8_stairs_pointer_to_sc8_rightwing_door = TestScene.Box("toRightWing", 0, 0);
			c.sc8_stairs_pointer_to_sc9 = TestScene.Box("toScene9", 200, 0);
			c.sc8_stairs_pointer_to_sc9.SetActive(false);
		}));
		H2SceneBuilder.Load("Scene8_Stairs");

		Assert.Null(GameObject.Find("toDoor"));
		Assert.NotNull(GameObject.Find("toRightWing"));
		Assert.NotNull(GameObject.Find("toScene9"));
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene8_Rightwing_Door without the four keys: the way back shows and the door only sounds locked.
	[Fact]
	public void Scene8RightwingDoorWithoutTheKeysSoundsLocked()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene8_Rightwing_Door", () =>
		{
			var sounds = new GameObject("sounds");
			sounds.tag = "soundsSource";
			sounds.AddComponent<AudioSource>();
			// The clip is named so PlayedSounds records it as "locked".
			sounds.AddComponent<SoundController>().locked = new AudioClip { name = "locked" };
			H2SceneBuilder.Controller<Scene8_Controllers_Universal>(c =>
			{
				c.scene8RightwingDoorPointerToScene8Stairs = TestScene.Box("toStairs", -300, 0);
				c.scene8RightwingDoorPointerToScene8Stairs.SetActive(false);
			});
		});
		H2SceneBuilder.Load("Scene8_Rightwing_Door");
		Assert.NotNull(GameObject.Find("toStairs"));

		// A click at (600, 400), far from the pointer at (-300, 0); no door collider is set.
		StandIn.Click(new Vector2(600, 400));

		Assert.Equal(new[] { "locked" }, StandIn.PlayedSounds);
		Assert.Equal("Scene8_Rightwing_Door", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- sc28_c_universal (Scene28 and Scene28_Closet) ----

	// Scene28 from Scene27: the key used on the door opens the lock-pick game; given up, the closet.
	[Fact]
	public void Scene28FromScene27KeyOnTheDoorAndLockPickLeadToTheCloset()
	{
		var inventory = H2SceneBuilder.Scene28FromScene27(LockPickGame);

		// The key is gone as soon as it is used, before the lock-pick game ends.
		Assert.False(inventory.ContainsId("key"));
		H2SceneBuilder.Skip();
		StandIn.RunFor(2.5f);

		Assert.Equal("Scene28_Closet", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene28 back from the closet: door 1 hides the inventory and leads to Scene29.
	[Fact]
	public void Scene28FromTheClosetDoorOneLeadsToScene29()
	{
		var inventory = H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene28", () => H2SceneBuilder.Scene28(LockPickGame));
		// Scene28_Closet is loaded first so that Scene28 is entered from the closet.
		H2SceneBuilder.Load("Scene28_Closet");
		H2SceneBuilder.Load("Scene28");
		Assert.True(inventory.inventoryVisible);

		H2SceneBuilder.Click("door1");

		Assert.Equal("Scene29", Application.loadedLevelName);
		// Door 1 hides the bar before Scene29 comes in.
		Assert.False(inventory.inventoryVisible);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene28_Closet: the search, then the closet game (skipped), tag 2, the next level.
	[Fact]
	public void Scene28ClosetSearchAndClosetGameLeadToTheNextLevel()
	{
		// Tag 1 going in; the closet game raises it to 2.
		var inventory = H2SceneBuilder.Reset(new string[0], tag: 1);
		H2SceneBuilder.Level("Scene28_Closet", () => H2SceneBuilder.Controller<sc28_c_universal>(c =>
		{
			c.next_lvl = "Scene28";
			c.sc28_closet_mg_manager = H2SceneBuilder.MiniGame<Scene28_Closet_Manager>(m =>
			{
				m.whiteObjects = ClosetObjects(m, "white");
				m.blackObjects = ClosetObjects(m, "black");
			});
		}, search: true));
		H2SceneBuilder.Load("Scene28_Closet");

		H2SceneBuilder.SearchAndSkip(0.5f);

		Assert.Equal("Scene28", Application.loadedLevelName);
		Assert.Equal(2, inventory.tag);
		Assert.Empty(StandIn.Exceptions);
	}

	static Scene28_Closet_Object[] ClosetObjects(Component game, string colour)
	{
		// Eight pieces of each colour, each a child of the game panel with its own Animation.
		var objects = new Scene28_Closet_Object[8];
		for (int i = 0; i < 8; i++)
		{
			objects[i] = new GameObject(colour + i).AddComponent<Scene28_Closet_Object>();
			objects[i].gameObject.AddComponent<Animation>();
			objects[i].transform.parent = game.transform;
		}
		return objects;
	}

	// ---- search, mini-game and item scenes: sc61_cemetery_zoom1/2/3, S61CG, S61CGZ1 ----

	[Theory]
	[InlineData("Scene61_Cemetery_Zoom1", "s20", "Scene61_Cemetery")]
	[InlineData("Scene61_Cemetery_Zoom2", "s21", "Scene61_Cemetery")]
	[InlineData("Scene61_Cemetery_Zoom3", "s22", "Scene61_Cemetery")]
	[InlineData("Scene61_Crypt_Graves", "s32", "Scene61_Crypt_Graves_Zoom1")]
	[InlineData("Scene61_Crypt_Graves_Zoom1", "s33", "Scene61_Crypt")]
	public void SearchMiniGameAndItemSceneLeadsToItsNextLevel(string level, string item, string next)
	{
		var inventory = H2SceneBuilder.Reset(new[] { item });
		H2SceneBuilder.Level(level, () =>
		{
			H2SceneBuilder.Item(item);
			switch (level)
			{
			case "Scene61_Cemetery_Zoom1":
				H2SceneBuilder.Controller<sc61_cemetery_zoom1_controller>(c => c.mg_manager = H2SceneBuilder.MiniGame<SimpleChessManager>(m =>
				{
					m.blackFigures = new ChessFigure[0];
					m.whiteFigures = new ChessFigure[0];
				}), search: true);
				break;
			case "Scene61_Cemetery_Zoom2":
				H2SceneBuilder.Controller<sc61_cemetery_zoom2_controller>(c => c.mg_manager = H2SceneBuilder.MiniGame<GearGameManager>(), search: true);
				break;
			case "Scene61_Cemetery_Zoom3":
				H2SceneBuilder.Controller<sc61_cemetery_zoom3_controller>(c => c.mg_manager = H2SceneBuilder.MiniGame<WebManager>(), search: true);
				break;
			case "Scene61_Crypt_Graves":
				H2SceneBuilder.Controller<S61CG>(c => c.mg_manager = H2SceneBuilder.MiniGame<TranslateMiniGameManager>(m =>
				{
					m.translateObjects = new TranslateObject[0];
					m.translatePositions = new TranslatePosition[0];
					// A UIButton named "reset" under the panel.
					new GameObject("reset").AddComponent<UIButton>().transform.parent = m.transform;
				}), search: true);
				break;
			case "Scene61_Crypt_Graves_Zoom1":
				H2SceneBuilder.Controller<S61CGZ1>(c => c.mg_manager = H2SceneBuilder.MiniGame<DoorMiniGameManager>(m => m.doorObjects = new DoorMovableObject[0]), search: true);
				break;
			}
		});
		H2SceneBuilder.Load(level);
		Assert.Equal(GameMode.Search, Globals.gm());

		H2SceneBuilder.SearchAndSkip(3);
		H2SceneBuilder.Pick();
		StandIn.RunFor(3);

		Assert.Equal(next, Application.loadedLevelName);
		Assert.True(inventory.ContainsId(item));
		Assert.NotNull(inventory.GetElement(item));
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- search and item scenes: S27T, S61EPU ----

	[Theory]
	[InlineData("Scene27_Table", "key", "Scene27")]
	[InlineData("Scene61_ElectricalPanel_Under", "s43", "Scene61_ElectricalPanel")]
	public void SearchAndItemSceneLeadsToItsNextLevel(string level, string item, string next)
	{
		var inventory = H2SceneBuilder.Reset(new[] { item });
		H2SceneBuilder.Level(level, () =>
		{
			H2SceneBuilder.Item(item);
			if (level == "Scene27_Table")
				H2SceneBuilder.Controller<S27T>(search: true);
			else
				H2SceneBuilder.Controller<S61EPU>(search: true);
		});
		H2SceneBuilder.Load(level);

		H2SceneBuilder.FindAll();
		// 1.5 s before Pick, which fails unless the item is offered.
		StandIn.RunFor(1.5f);
		H2SceneBuilder.Pick();
		StandIn.RunFor(2.5f);

		Assert.Equal(next, Application.loadedLevelName);
		Assert.True(inventory.ContainsId(item));
		// Scene27_Table sets the tag to -1; the electrical panel leaves it at 0.
		Assert.Equal(level == "Scene27_Table" ? -1 : 0, inventory.tag);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- Scene53_BrickWall_Manager ----

	[Fact]
	public void Scene53BrickWallSearchLeadsToScene56()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene53_BrickWall", () => H2SceneBuilder.Controller<Scene53_BrickWall_Manager>(search: true));
		H2SceneBuilder.Load("Scene53_BrickWall");

		H2SceneBuilder.FindAll();
		// The mode is back to Common right after the search; Scene56 loads within the next 2.5 s.
		Assert.Equal(GameMode.Common, Globals.gm());
		StandIn.RunFor(2.5f);

		Assert.Equal("Scene56", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- S27, S28, S61CL, S61_CGATES, Scene61_Cemetery_Controller ----

	// Scene27 (S27): the table to search.
	static void Scene27()
	{
		H2SceneBuilder.Controller<S27>(c => c.tableCollider = TestScene.Box("table", 0, 0, 60).collider);
	}

	// Scene28 (S28): door 2 takes the key; door 1, door 3 and the lock-pick game.
	static void S28Doors()
	{
		// Door 2's receiver is built outside the controller; only the key's id fits it.
		TestScene.Box<H2DraggableActionReceiver>("door2", 0, 0, 60).inventoryResourceId = "key";
		H2SceneBuilder.Controller<S28>(c =>
		{
			c.door1_c = TestScene.Box("door1", -250, 0, 60).collider;
			c.door3_c = TestScene.Box("door3", 250, 0, 60).collider;
			c.mg_manager = LockPickGame();
		});
	}

	// Scene61_Cemetery: the three zooms and the crypt pointer, hidden until the stones are all found.
	static void Scene61Cemetery()
	{
		H2SceneBuilder.Controller<Scene61_Cemetery_Controller>(c =>
		{
			c.cemeteryZoom1 = TestScene.Box("zoom1", -200, 0, 60).collider;
			c.cemeteryZoom2 = TestScene.Box("zoom2", 0, 0, 60).collider;
			c.cemeteryZoom3 = TestScene.Box("zoom3", 200, 0, 60).collider;
			c.crypt_pointer = TestScene.Box("crypt_pointer", 0, 200);
			c.crypt_pointer.SetActive(false);
		});
	}

	[Fact]
	public void Scene27TableClickLeadsToScene27Table()
	{
		H2SceneBuilder.Reset(new string[0]);
		H2SceneBuilder.Level("Scene27", Scene27);
		H2SceneBuilder.Load("Scene27");

		H2SceneBuilder.Click("table");

		Assert.Equal("Scene27_Table", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// S28 (Scene28 after the table, tag -1): the key dropped on door 2 opens the lock-pick game; given up, tag 1
	// and the closet.
	[Fact]
	public void Scene28KeyOnDoorTwoAndLockPickLeadToTheCloset()
	{
		var inventory = H2SceneBuilder.Reset(new[] { "key" }, new[] { "key" }, tag: -1);
		H2SceneBuilder.Level("Scene28", () =>
		{
			// Built so the test can check that S28 removes it when the tag is -1.
			TestScene.Box("ps_interactive_1", 0, 200);
			S28Doors();
		});
		H2SceneBuilder.Load("Scene28");
		Assert.Null(GameObject.Find("door1"));
		Assert.Null(GameObject.Find("ps_interactive_1"));

		H2SceneBuilder.Use(inventory, "key", "door2");
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		H2SceneBuilder.Skip();
		StandIn.RunFor(1.5f);

		Assert.Equal("Scene28_Closet", Application.loadedLevelName);
		Assert.Equal(1, inventory.tag);
		Assert.False(inventory.ContainsId("key"));
		Assert.Empty(StandIn.Exceptions);
	}

	// S61CL: the crypt lock's sign game starts by itself; given up, the inventory hides and Scene62 loads.
	[Fact]
	public void Scene61CryptLockSignGameLeadsToScene62()
	{
		var inventory = H2SceneBuilder.Reset(new string[0]);
		// The bar is shown first, so the test can check that S61CL hides it.
		inventory.ShowInv();
		H2SceneBuilder.Level("Scene61_Crypt_Lock", () => H2SceneBuilder.Controller<S61CL>(c => c.mg_manager = H2SceneBuilder.MiniGame<SlideSignManager>()));
		H2SceneBuilder.Load("Scene61_Crypt_Lock");
		Assert.Equal(GameMode.MiniGame, Globals.gm());

		H2SceneBuilder.Skip();
		StandIn.RunFor(1.5f);

		Assert.Equal("Scene62", Application.loadedLevelName);
		Assert.False(inventory.inventoryVisible);
		Assert.Empty(StandIn.Exceptions);
	}

	// S61_CGATES: the three stones go on the gates in the order s21, s20, s22 (another order does nothing);
	// the camera zooms in and Scene61_Crypt loads.
	[Fact]
	public void Scene61CemeteryGatesTakeTheStonesInOrderAndLeadToTheCrypt()
	{
		var stones = new[] { "s20", "s21", "s22" };
		var inventory = H2SceneBuilder.Reset(stones, stones);
		H2SceneBuilder.Level("Scene61_Cemetery_Gates", () =>
		{
			for (int i = 0; i < 3; i++)
			{
				var socket = TestScene.Box<H2DraggableActionReceiver>("socket_" + stones[i], -200 + 200 * i, 100, 60);
				socket.gameObject.AddComponent<MeshRenderer>();
				socket.inventoryResourceId = stones[i];
			}
			H2SceneBuilder.Controller<S61_CGATES>();
		});
		H2SceneBuilder.Load("Scene61_Cemetery_Gates");

		// s20 is not first in the order: it stays in the inventory, and a click on its element
		// puts it back.
		H2SceneBuilder.Use(inventory, "s20", "socket_s20");
		Assert.True(inventory.ContainsId("s20"));
		TestScene.ClickOn(inventory.GetElement("s20"));       // put back
		// 1.1 s lets the element settle back into the bar.
		StandIn.RunFor(1.1f);
		// The order the gates take: s21, s20, s22, each given 2.5 s.
		foreach (string stone in new[] { "s21", "s20", "s22" })
		{
			H2SceneBuilder.Use(inventory, stone, "socket_" + stone);
			StandIn.RunFor(2.5f);
			Assert.False(inventory.ContainsId(stone));
		}
		// 2.5 s more for the camera's zoom and the load of the crypt.
		StandIn.RunFor(2.5f);

		Assert.Equal("Scene61_Crypt", Application.loadedLevelName);
		Assert.Empty(inventory.ResourcesIds);
		Assert.Empty(StandIn.Exceptions);
	}

	// Scene61_Cemetery: the zoom of an owned stone is gone, the crypt pointer waits for all three; a click on
	// another zoom opens it.
	[Fact]
	public void Scene61CemeteryHidesDoneZoomsAndOpensTheClickedOne()
	{
		H2SceneBuilder.Reset(new[] { "s20" }, new[] { "s20" });
		H2SceneBuilder.Level("Scene61_Cemetery", Scene61Cemetery);
		H2SceneBuilder.Load("Scene61_Cemetery");
		Assert.Null(GameObject.Find("zoom1"));
		Assert.Null(GameObject.Find("crypt_pointer"));

		H2SceneBuilder.Click("zoom2");

		Assert.Equal("Scene61_Cemetery_Zoom2", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- rules the scenes rest on ----

	// Scene7's door shows once s1-s4 are owned but opens only with all six; with fewer it is not there.
	[Fact]
	public void Scene7DoorShowsWithFourItemsAndOpensOnlyWithAllSix()
	{
		// Prefabs for s1 to s4, but only s1 to s3 owned, so the door is not there yet.
		H2SceneBuilder.Reset(new[] { "s1", "s2", "s3", "s4" }, new[] { "s1", "s2", "s3" });
		H2SceneBuilder.Level("Scene7", Scene7Door);
		H2SceneBuilder.Load("Scene7");
		Assert.Null(GameObject.Find("door"));

		// With s4 added, Scene7 is loaded again so the door shows.
		H2Inventory.Instance.AddToInventory("s4");
		H2SceneBuilder.Load("Scene7");
		H2SceneBuilder.Click("door");

		// With four items the click does nothing: Quest1 stays 0, the mode stays Common and all
		// four items are kept.
		Assert.Equal(0, H2Quest.Get("Quest1"));
		Assert.Equal(GameMode.Common, Globals.gm());
		// GameObject.Find sees only active objects, so this holds while the sign game's panel
		// stays hidden.
		Assert.False(GameObject.Find("SlideSignManager") != null);
		Assert.Equal(4, H2Inventory.Instance.ResourcesIds.Count);
		Assert.Empty(StandIn.Exceptions);
	}

	// S28's other doors: with the lock opened (tag 2) door 1 leads to Scene29; door 3 always back to Scene27.
	[Theory]
	[InlineData(2, "door1", "Scene29")]
	[InlineData(0, "door3", "Scene27")]
	public void Scene28OtherDoorsLeadOnOrBack(int tag, string door, string next)
	{
		H2SceneBuilder.Reset(new string[0], tag: tag);
		H2SceneBuilder.Level("Scene28", S28Doors);
		H2SceneBuilder.Load("Scene28");
		// Door 1 shows only with tag 2, door 2 only without it.
		Assert.Equal(tag == 2, GameObject.Find("door1") != null);
		Assert.Equal(tag != 2, GameObject.Find("door2") != null);

		H2SceneBuilder.Click(door);

		Assert.Equal(next, Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	// Once the table is searched (tag set), Scene27 hides it; with the three stones the cemetery shows the crypt
	// pointer and no zoom.
	[Fact]
	public void HubsHideWhatIsDoneScene27TableAndCemeteryZooms()
	{
		// Tag -1 marks the table as searched; the three stones are owned.
		H2SceneBuilder.Reset(new[] { "s20", "s21", "s22" }, new[] { "s20", "s21", "s22" }, tag: -1);
		H2SceneBuilder.Level("Scene27", Scene27);
		H2SceneBuilder.Level("Scene61_Cemetery", Scene61Cemetery);

		H2SceneBuilder.Load("Scene27");
		Assert.Null(GameObject.Find("table"));
		H2SceneBuilder.Load("Scene61_Cemetery");
		// Null only when none of the three zooms is found.
		Assert.Null(GameObject.Find("zoom1") ?? GameObject.Find("zoom2") ?? GameObject.Find("zoom3"));
		Assert.NotNull(GameObject.Find("crypt_pointer"));
		Assert.Empty(StandIn.Exceptions);
	}
}

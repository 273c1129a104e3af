using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Scene controllers on the Quest stage pattern (issue 10): each scene is loaded as a level, built as its
// inspector would hold it, and played by clicking its named colliders until it loads its next level.
public class SceneControllersTests
{
	// ---- the scene builder ----

	// Loads `level` (so Application.loadedLevelName is the scene's name, as MultiDialog and the item
	// counting need) with a scene that holds the sound/music sources, the persistent H2Inventory and the
	// controller. Its inspector fields are filled by type: cameras = the main camera; colliders and
	// objects = boxes named after the field (with a 1 s animation); panels = UIPanels with a MultiDialog
	// text ("1".."7"); strings = the field's name (so a level loaded is named after its field); particle
	// emitters and clips. `inspector` sets the rest; a LocalizationManager comes last, as in the scenes.
	// After 3 s the clicks are played, 3 s apart: a field's collider or object, a scene object's name,
	// "@" an empty spot of the screen, "~" no click (only the wait).
	internal static scn_controller Play(Type controller, string level, Action<scn_controller> inspector = null, string clicks = "")
	{
		scn_controller c = null;
		TestScene.Reset();
		StandIn.RegisterPrefab("endscene", Panel("endscene"));
		// These are the inventory element prefabs the scenes may add. The rows below check n1, n2
		// and n4.
		foreach (string id in new[] { "n1", "n2", "n4", "nkey1" })
		{
			var element = StandIn.NewPrefab(id);
			element.AddComponent<PackedSprite>().width = 50;
			element.AddComponent<H2InventoryElement>();
			StandIn.RegisterPrefab(id, element.GetComponent<H2InventoryElement>());
		}
		// This body runs only when LoadLevel loads the level, so `c` stays null until then.
		StandIn.RegisterLevel(level, () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera").gameObject.AddComponent<CameraPositioner>();
			Sources();
			new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
			new GameObject("Quest1").AddComponent<H2Quest>().QuestName = "Quest1";
			H2SceneBuilder.Inventory(0);
			var go = new GameObject(controller.Name);
			// The controller is added inactive, so its Awake runs only at SetActive(true) below,
			// after Fill and the inspector have set its fields.
			go.SetActive(false);
			c = (scn_controller)go.AddComponent(controller);
			Fill(c);
			if (inspector != null)
				inspector(c);
			go.SetActive(true);
			new GameObject("Localization").AddComponent<LocalizationManager>();
		});
		Globals.UserLanguage = LocalizarionLanguage.English;
		// The handlers are cleared before the load, so the new scene's handlers are the only ones
		// on these events.
		ForgetStaticHandlers();
		Application.LoadLevel(level);
		StandIn.RunFor(3);
		// RemoveEmptyEntries makes an empty string play no clicks and stops a double space from
		// adding a step.
		foreach (string step in clicks.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			if (step == "@")
				StandIn.Click(new Vector2(100, 100));
			else if (step == "~") { }
			else if (c.GetType().GetField(step) != null)
				TestScene.ClickOn(Part(c, step));
			else
				TestScene.ClickOn(GameObject.Find(step));
			StandIn.RunFor(3);
		}
		return c;
	}

	// Plays the scene as Play does; it must run without a script exception to `exit`, the level its exit loads.
	internal static scn_controller PlayTo(string exit, Type controller, string level, Action<scn_controller> inspector, string clicks)
	{
		scn_controller c = Play(controller, level, inspector, clicks);
		// Exceptions are checked first, so a script error fails here and not as a wrong level
		// name.
		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(exit, Application.loadedLevelName);
		return c;
	}

	// Globals' static events outlive the scenes of earlier tests: start without their handlers.
	internal static void ForgetStaticHandlers()
	{
		foreach (string e in new[] { "TagVariableChanged", "HintCountChanged" })
			typeof(Globals).GetField(e, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	static void Sources()
	{
		new GameObject("sounds").AddComponent<AudioSource>().gameObject.tag = "soundsSource";
		new GameObject("music").AddComponent<AudioSource>().gameObject.tag = "musicSource";
	}

	static void Fill(scn_controller c)
	{
		int i = 0;
		// DeclaredOnly fills only the controller's own public fields and leaves those it inherits
		// from scn_controller unset.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			Type t = f.FieldType;
			// Fields of any other type keep the value the controller gives them; the inspector
			// callback may set them.
			object v = null;
			if (t == typeof(Camera))
				v = Camera.main;
			else if (t == typeof(string))
				v = f.Name;
			else if (t == typeof(Collider) || t == typeof(GameObject))
			{
				// The counter moves only for boxes, 60 apart on y 250: the first is at x -450, the
				// second at -390, the tenth at 90.
				GameObject box = TestScene.Box(f.Name, -450 + 60 * i++, 250);
				box.AddComponent<Animation>().clip = new AnimationClip { name = f.Name };
				box.AddComponent<ParticleEmitter>();
				// The cast gives the two branches a common type; Collider and GameObject have
				// none.
				v = t == typeof(Collider) ? (object)box.GetComponent<Collider>() : box;
			}
			else if (t == typeof(UIPanel))
				v = Panel(f.Name);
			else if (t == typeof(MultiDialog))
				v = Panel(f.Name).GetComponentInChildren<MultiDialog>();
			else if (t == typeof(ParticleEmitter))
				v = new GameObject(f.Name).AddComponent<ParticleEmitter>();
			else if (t == typeof(AudioClip))
				v = new AudioClip { name = f.Name };
			else if (t == typeof(AudioSource))
				v = GameObject.FindWithTag("soundsSource").GetComponent<AudioSource>();
			if (v != null)
				f.SetValue(c, v);
		}
	}

	// A dialog or end panel: a UIPanel (with an H2Dialog, as the H2 scenes' panels) and a MultiDialog text
	// child (ids "1".."7", one page each).
	internal static UIPanel Panel(string name)
	{
		var panel = new GameObject(name).AddComponent<UIPanel>();
		panel.gameObject.AddComponent<H2Dialog>();
		var text = new GameObject(name + " text");
		text.transform.parent = panel.transform;
		text.AddComponent<SpriteText>();
		text.AddComponent<MultiDialog>().ItemNames = new List<string> { "1", "2", "3", "4", "5", "6", "7" };
		return panel;
	}

	// The collider or object an inspector field of the controller holds.
	static GameObject Part(object c, string field)
	{
		object v = c.GetType().GetField(field).GetValue(c);
		// The field must hold a GameObject or a Component; a null field throws here.
		return v is GameObject ? (GameObject)v : ((Component)v).gameObject;
	}

	internal static void Set(object c, string field, object value)
	{
		c.GetType().GetField(field).SetValue(c, value);
	}

	// ---- one scene a row: the clicks, the level its exit loads (and the note it puts in the inventory) ----

	[Theory]
	[InlineData(typeof(scn36_controller), "Scene36", "pointerForward", "nextLevel")]
	[InlineData(typeof(scn36_controller), "Scene36", "pointerBack", "backLevel")]
	[InlineData(typeof(scn39_controller), "Scene39", "letter", "nextLevel", "n1")]
	[InlineData(typeof(scn40_controller), "Scene40", "backObject", "nextLevel")]
	[InlineData(typeof(scn41_controller), "Scene41", "pointer", "nextLevel")]
	[InlineData(typeof(scn42_controller), "Scene42", "sundCollider", "nextLevel")]
	[InlineData(typeof(scn44_controller), "Scene44", "letterCollider", "nextLevel")]
	[InlineData(typeof(scn46_controller), "Scene46", "pointer", "nextLevel")]
	[InlineData(typeof(scn49_controller), "Scene49", "back back back back pointer", "nextLevel")]
	[InlineData(typeof(scn52_controller), "Scene52", "rightArc forwardArc leftArc", "nextLevel")]
	[InlineData(typeof(scn54_controller), "Scene54", "bottle_1 bottle_2 bottle_3 bottle_4 note", "nextLevel")]
	[InlineData(typeof(scn55_controller), "Scene55", "@", "nextLevel")]
	[InlineData(typeof(scn56_controller), "Scene56", "pointer", "nextLevel")]
	[InlineData(typeof(scn57_controller), "Scene57", "leftArc forwardArc rightArc", "nextLevel")]
	[InlineData(typeof(scn59_controller), "Scene59", "shield1 shield2", "nextLevel")]
	[InlineData(typeof(scn60_controller), "Scene60", "noteCollider", "nextLevel", "n2")]
	[InlineData(typeof(scn61_controller), "Scene61", "@ @ @ forwardArc", "nextLevel")]
	[InlineData(typeof(scn62_controller), "Scene62", "doorCollider", "nextLevel")]
	[InlineData(typeof(scn78_controller), "Scene78", "@ @ @ @ @ @", "nextLevel")]
	[InlineData(typeof(scn18_controller), "Scene18", "stairsCollider door1Collider door2Collider door3Collider", "nextLevel")]
	[InlineData(typeof(scn20_controller), "Scene20", "@ booksStoreCollider", "nextLevel")]
	[InlineData(typeof(scn25_controller), "Scene25", "@", "nextLevel")]
	[InlineData(typeof(scn26_controller), "Scene26", "@ @", "nextLevel")]
	[InlineData(typeof(scn31_controller), "Scene31", "sceneCollider", "nextLevel", "n4")]
	[InlineData(typeof(scn32_controller), "Scene32", "pointer", "nextLevel")]
	[InlineData(typeof(scn35_controller), "Scene35", "pointer", "nextLevel")]
	[InlineData(typeof(scn74_controller), "Scene74", "tuba", "nextLevel")]
	[InlineData(typeof(scn77_controller), "Scene77", "backgroundCollider", "nextLevel")]
	[InlineData(typeof(scn_1_controller), "Scene1", "windowCollider", "Scene2")]
	[InlineData(typeof(scn_3_controller), "Scene3", "_background", "nextLevelName")]
	[InlineData(typeof(scn_4_controller), "Scene4", "_back_eng", "nextLevelName")]
	[InlineData(typeof(scn_5_controller), "Scene5", "_background", "nextLevelName")]
	[InlineData(typeof(scn_6_controller), "Scene6", "_background", "nextLevelName")]
	[InlineData(typeof(scn_7_controller), "Scene7", "nextSceneObject", "nextLevelName")]
	[InlineData(typeof(scn_8_controller), "Scene8", "pointer", "nextLevelName")]
	[InlineData(typeof(scn_9_controller), "Scene9", "doorCollider _background pointerForward", "nextSceneName")]
	[InlineData(typeof(scn_9_controller), "Scene9", "doorCollider _background pointerBack", "previousSceneName")]
	public void SceneIsPlayedByItsClicksToItsNextLevel(Type controller, string level, string clicks, string exit, string item = null)
	{
		PlayTo(exit, controller, level, null, clicks);

		if (item != null)
			Assert.True(H2Inventory.Instance.ContainsId(item));
	}

	[Fact]
	public void Scene5WithNoEndPanelStillLoadsItsNextLevel()
	{
		// The inspector runs after Fill, so this null replaces the panel Fill made.
		PlayTo("nextLevelName", typeof(scn_5_controller), "Scene5", c => Set(c, "endSceneAnimationPanel", null), "_background");
	}

	[Fact]
	public void Scene9ForwardPointerWithNoAnimationStillShowsTheWayBack()
	{
		PlayTo("previousSceneName", typeof(scn_9_controller), "Scene9",
			c => UnityEngine.Object.DestroyImmediate(Part(c, "pointerForward").GetComponent<Animation>()), "doorCollider _background pointerBack");
	}

	[Fact]
	public void DialogTapsWaitWhileTheGameMenuIsOpen()
	{
		Play(typeof(scn78_controller), "Scene78");
		// The scene sets quest stage 10 when it starts. One tap with the menu closed moves it to
		// 20.
		Assert.Equal(10, Quest.Get());

		// While the menu is open the tap must leave the stage at 10.
		Globals.SetGameMode(SearchHelper.SearchMode.Menu);
		StandIn.Click(new Vector2(100, 100));
		StandIn.RunFor(1);
		Assert.Equal(10, Quest.Get());
		Globals.SetGameMode(SearchHelper.SearchMode.None);
		StandIn.Click(new Vector2(100, 100));
		StandIn.RunFor(1);

		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(20, Quest.Get());
	}
}

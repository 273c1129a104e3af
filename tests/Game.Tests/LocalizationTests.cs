/*
 * Drives scenes through the game's localization path and checks the texts they end up showing
 * against the XML files under StandIn.ResourcesDirectory. Most tests reset the scene, set
 * Globals.UserLanguage before the level loads, and register a builder under a level name. They
 * then load that level and advance frames so Awake, Start and the controllers' replies have run
 * before anything is read. Expected strings are either literals or read from the same file through
 * FileText, so a language switch is checked against that file's own content. BuildScene17 and
 * DialogPanel set the fields the game's scenes set in their inspectors. WithDeclaredEnglishFile
 * reruns a test against a copy of the English file that has an XML declaration in front.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// Issue 5: the texts that come from the localization files (src/Assets/Resources/loc*.xml), read by
// LocalizationManager and Localizator, in scenes built as the game holds them.
public class LocalizationTests
{
	// ---- job 1: LocalizationManager localizes the scene's elements, then tells the scene controller

	[Fact]
	public void LocalizationManagerLocalizesTheDialogSceneAndSendsLocalizeCompletedToItsController()
	{
		Scene17 scene = BuildScene17(LocalizarionLanguage.English, -1);

		// The three frames give the load, the manager's localization and the controller's reply
		// time to run before any text is read.
		StandIn.Frames(3);

		// HintText (Awake), then scn17's own LocalizeCompleted: stage 10 shows Aby's first line
		Assert.Equal("Click to continue the dialog.", scene.hint.GetComponent<SpriteText>().Text);
		Assert.Equal("Richard, wake up! Somebody was in our house last night. The window is open and the drawers are empty.",
			TextOf(scene.aby));
		// Stage 20 is where the quest stands once the first line shows; the paging test counts on
		// from this value.
		Assert.Equal(20, Quest.Get());
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 2: the user's language picks the file

	[Theory]
	[InlineData(LocalizarionLanguage.English, "locen")]
	[InlineData(LocalizarionLanguage.Russian, "locru")]
	[InlineData(LocalizarionLanguage.DenchMark, "locde")]
	[InlineData(LocalizarionLanguage.Espanian, "loces")]
	[InlineData(LocalizarionLanguage.Fran, "locfr")]
	[InlineData(LocalizarionLanguage.Italian, "locit")]
	public void SwitchingTheLanguageReadsThatLanguagesFile(LocalizarionLanguage language, string file)
	{
		// BuildScene17 sets the language before it loads the level, so the manager's Awake already
		// reads the chosen file.
		Scene17 scene = BuildScene17(language, -1);

		StandIn.Frames(3);

		// Comparing with FileText of the same file shows the manager picked that language's file,
		// not a fixed string.
		Assert.Equal(FileText(file, "Scene17", "MultiDialog", "1"), TextOf(scene.aby));
		Assert.Equal(FileText(file, "Scene17", "Hint", "1"), scene.hint.GetComponent<SpriteText>().Text);
		// The literal prefix guards the Russian case against both sides agreeing on a file that
		// does not hold the expected line.
		if (language == LocalizarionLanguage.Russian)
			Assert.StartsWith("Ричард, проснись!", TextOf(scene.aby));
	}

	// ---- job 3: MultiDialog pages through each line, stage + 1 a page, then the next multiple of ten

	[Fact]
	public void MultiDialogPagesThroughTheScene17DialogAndMovesTheQuestStage()
	{
		// With maxWidth 200 and characterSize 10, Aby's first line splits into several pages, and
		// each click moves one page on.
		Scene17 scene = BuildScene17(LocalizarionLanguage.English, 2);   // 2 lines of 20 characters a page
		StandIn.Frames(3);
		var abyPages = new List<string> { TextOf(scene.aby) };
		var stages = new List<int> { Quest.Get() };

		// The loop stops at stage 170, the end of the dialog, and the 60-click cap ends a dialog
		// that stops moving; three frames per click let the page change and the stage settle.
		for (int i = 0; i < 60 && Quest.Get() != 170; i++)
		{
			TestScene.ClickOn(scene.background);
			StandIn.Frames(3);
			// Only changed texts are kept, so clicks that answer with Richard's panel or only move
			// the stage add no duplicate page.
			if (TextOf(scene.aby) != abyPages.Last()) abyPages.Add(TextOf(scene.aby));
			stages.Add(Quest.Get());
		}

		Assert.Equal(170, Quest.Get());
		Assert.True(scene.pointer.activeSelf);
		// Take(4) covers only the paging of Aby's first line, and the fourth sample, 50, shows
		// that stages 30 and 40 both pass within one click's three frames.
		Assert.Equal(new[] { 20, 21, 22, 50 }, stages.Take(4));   // page 2, page 3, last page: 30 → Richard → 40 → 50
		Assert.True(abyPages.Count > 4);
		string shown = string.Join(" ", abyPages.Select(p => p.Trim()));
		string lines = string.Join(" ", new[] { "1", "3", "5", "7" }.Select(id => FileText("locen", "Scene17", "MultiDialog", id)));
		Assert.Equal(lines, shown);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 4: Localizator and LocalizableElement in the H2 word-search scenes

	[Theory]
	[InlineData(LocalizarionLanguage.English, "Teapot", "Candles x 3")]
	[InlineData(LocalizarionLanguage.Russian, "Чайник", "Свечи x 3")]
	public void LocalizatorGivesTheH2WordSearchItsWordsItemsWithCountersAndHint(LocalizarionLanguage language, string firstWord, string firstCounted)
	{
		TestScene.Reset();
		Globals.UserLanguage = language;
		H2TextItemContainer words = null;
		LocalizableElement hint = null;
		// This level has no LocalizationManager: the Localizator alone supplies the word list and
		// the hint.
		StandIn.RegisterLevel("Scene8_Kitchen", () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			// localizeOnStart makes the Localizator localize in Start, which is why two frames run
			// before anything is read.
			new GameObject("localizator").AddComponent<Localizator>().localizeOnStart = true;
			words = new GameObject("words").AddComponent<H2TextItemContainer>();
			hint = new GameObject("hint").AddComponent<LocalizableElement>();
			hint.itemName = "1";
			hint.localizedItemType = Localizator.LocalizedItemType.Hint;
		});
		Application.LoadLevel("Scene8_Kitchen");
		StandIn.Frames(2);

		SpriteText[] texts = words.GetComponentsInChildren<SpriteText>();
		// Four SpriteText children means one per word, and the first shows the translated word.
		// The item names stay the same lowercase keys in both languages; only the shown text
		// changes.
		Assert.Equal(4, texts.Length);
		Assert.Equal(firstWord, texts[0].Text);
		Assert.Equal(new[] { "teapot", "knife", "plate", "apple" }, words.GetComponentsInChildren<H2TextItem>().Select(t => t.itemName));
		// The hint element with itemName "1" and type Hint gets the same text that GetHintText
		// returns for the level, and the next check stops an empty pair from passing.
		Assert.Equal(hint.itemText, Localizator.Instance.GetHintText("Scene8_Kitchen"));
		Assert.False(string.IsNullOrEmpty(hint.itemText));

		H2TextItemContainerWithCounter counted = null;
		StandIn.RegisterLevel("Scene8_Stairs", () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			new GameObject("localizator").AddComponent<Localizator>();
			counted = new GameObject("words").AddComponent<H2TextItemContainerWithCounter>();
		});
		Application.LoadLevel("Scene8_Stairs");
		StandIn.Frames(2);

		// The counted item carries its count as " x 3". DecreaseCountForItem with the key
		// "candles" rewrites it to " x 2" and leaves the translated word as it is.
		Assert.Equal(firstCounted, counted.GetComponentsInChildren<SpriteText>()[0].Text);
		counted.DecreaseCountForItem("candles");
		Assert.Equal(firstCounted.Replace("x 3", "x 2"), counted.GetComponentsInChildren<SpriteText>()[0].Text);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- job 5: LocalizableItem pages, TextItemContainer list, Note, HintText, Counter

	[Fact]
	public void LocalizableItemPagesThompsonsDialogInScene2ThenTheNextLevelLoads()
	{
		TestScene.Reset();
		Globals.UserLanguage = LocalizarionLanguage.English;
		scn_2_controller controller = null;
		LocalizableItem dialog = null;
		StandIn.RegisterLevel("Scene2", () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			var thompson = new GameObject("thompsonDialog").AddComponent<UIPanel>();
			var text = new GameObject("text");
			text.transform.parent = thompson.transform;
			SpriteText sprite = text.AddComponent<SpriteText>();
			sprite.maxWidth = 200;
			sprite.characterSize = 10;
			dialog = text.AddComponent<LocalizableItem>();
			dialog.Id = "1";
			// Two lines of 20 characters make pages of at most 40 characters, so Thompson's line
			// needs more than two pages.
			dialog.maxLinesInPage = 2;
			controller = new GameObject("scn2").AddComponent<scn_2_controller>();
			controller.thomplsonDialog = thompson;
			controller.storyPanel = new GameObject("story").AddComponent<UIPanel>();
			controller.endSceneAnimationPanel = new GameObject("endScene").AddComponent<UIPanel>();
			controller.backgroundSprite = TestScene.Box("background", 0, 0, 600);
			controller.nextSceneName = "Scene3";
			// The manager is added after the dialog and the controller exist, so its Awake finds
			// them.
			new GameObject("localization manager").AddComponent<LocalizationManager>();
		});
		Application.LoadLevel("Scene2");
		StandIn.Frames(2);
		var pages = new List<string> { dialog.GetComponent<SpriteText>().Text };

		// Clicks go on until the level changes. A text is only recorded while still in Scene2, so
		// nothing from the loading Scene3 ends up in the list.
		for (int i = 0; i < 20 && Application.loadedLevelName == "Scene2"; i++)
		{
			TestScene.ClickOn(controller.backgroundSprite);
			StandIn.Frames(3);
			if (Application.loadedLevelName == "Scene2" && dialog.GetComponent<SpriteText>().Text != pages.Last())
				pages.Add(dialog.GetComponent<SpriteText>().Text);
		}

		Assert.StartsWith("Good evening.", pages[0]);
		Assert.True(pages.Count > 2);
		// The joined pages equal the file's text with a "." appended, so paging keeps every word
		// in order, and the shown ending carries one more period than the file.
		Assert.Equal(FileText("locen", "Scene2", "Dialog", "1") + ".", string.Join(" ", pages));
		// A click past the last page makes scn_2_controller load nextSceneName.
		Assert.Equal("Scene3", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	/// <summary>
	/// Here the manager is created before the LocalizableItem exists, and the item must still come
	/// up showing its first page.
	/// </summary>
	[Fact]
	public void LocalizableItemShowsItsFirstPageWhenTheLocalizationManagerStartsFirst()
	{
		TestScene.Reset();
		Globals.UserLanguage = LocalizarionLanguage.English;
		LocalizableItem dialog = null;
		StandIn.RegisterLevel("Scene2", () =>
		{
			new GameObject("localization manager").AddComponent<LocalizationManager>();
			SpriteText sprite = new GameObject("text").AddComponent<SpriteText>();
			sprite.maxWidth = 200;
			sprite.characterSize = 10;
			dialog = sprite.gameObject.AddComponent<LocalizableItem>();
			dialog.Id = "1";
			dialog.maxLinesInPage = 2;
		});
		Application.LoadLevel("Scene2");
		StandIn.Frames(2);

		Assert.StartsWith("Good evening.", dialog.GetComponent<SpriteText>().Text);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TextItemContainerListsTheItemsOfScene29AndItemsTakeTheirNames()
	{
		TestScene.Reset();
		Globals.UserLanguage = LocalizarionLanguage.English;
		TextItemContainer list = null;
		Item doll = null;
		StandIn.RegisterLevel("Scene29", () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			// The prefab carries both Item and SpriteText, so each listed text has its own Item,
			// whose itemName the list sets.
			GameObject prefab = StandIn.NewPrefab("itemText");
			prefab.AddComponent<Item>();
			list = new GameObject("list").AddComponent<TextItemContainer>();
			list.spriteTextPrefab = prefab.AddComponent<SpriteText>();
			list.columnWidth = 100;
			// doll is an Item in the scene with id "2"; localization gives it the same name as the
			// second list entry.
			doll = TestScene.Box<Item>("doll", 50, 50);
			doll.itemId = "2";
			new GameObject("localization manager").AddComponent<LocalizationManager>();
		});
		Application.LoadLevel("Scene29");
		StandIn.Frames(2);

		SpriteText[] texts = list.GetComponentsInChildren<SpriteText>();
		Assert.Equal(new[] { "Teddy bear", "Doll", "Ball", "Ribbon", "Music box" }, texts.Select(t => t.Text));
		Assert.Equal("Doll", texts[1].GetComponent<Item>().itemName);
		// The entry for Doll, the item present in the scene, is shown red.
		Assert.Equal(Color.red, texts[1].color);
		Assert.Equal("Doll", doll.itemName);
		Assert.Empty(StandIn.Exceptions);
	}

	[Theory]
	[InlineData(LocalizarionLanguage.Russian, "ru_note")]
	[InlineData(LocalizarionLanguage.English, "eng_note")]
	[InlineData(LocalizarionLanguage.Italian, "it_note")]
	[InlineData(LocalizarionLanguage.Espanian, "esp_note")]
	[InlineData(LocalizarionLanguage.Fran, "fr_note")]
	[InlineData(LocalizarionLanguage.DenchMark, "hr_note")]
	public void NoteShowsTheNoteOfTheUsersLanguageAndHidesItOnTheNextClick(LocalizarionLanguage language, string shown)
	{
		Camera camera = TestScene.Reset();
		Globals.UserLanguage = language;
		Note note = TestScene.Box<Note>("note", 100, -50);
		note.wc = camera;
		// There is one prefab per language, and only the clone named after the chosen one, e.g.
		// "hr_note(Clone)" for DenchMark, must appear.
		note.ru_note_sprite_prefab = NotePrefab("ru_note");
		note.eng_note_sprite_prefab = NotePrefab("eng_note");
		note.esp_note_sprite_prefab = NotePrefab("esp_note");
		note.fr_note_sprite_prefab = NotePrefab("fr_note");
		note.hr_note_sprite_prefab = NotePrefab("hr_note");
		note.it_note_sprite_prefab = NotePrefab("it_note");
		StandIn.Frames(2);

		TestScene.ClickOn(note);
		StandIn.Frames(2);

		Assert.NotNull(GameObject.Find(shown + "(Clone)"));
		// Exactly one SpriteBase in the scene means only the chosen language's note was made.
		Assert.Single(Object.FindObjectsOfType(typeof(SpriteBase)));
		Assert.True(Note.existVisibleNote);
		Assert.Equal(SearchHelper.SearchMode.NoteVisible, Globals.GetGameMode());

		// The second click on the same note removes the clone, clears existVisibleNote and returns
		// the game mode to None.
		TestScene.ClickOn(note);
		StandIn.Frames(2);

		Assert.Null(GameObject.Find(shown + "(Clone)"));
		Assert.False(Note.existVisibleNote);
		Assert.Equal(SearchHelper.SearchMode.None, Globals.GetGameMode());
		Assert.Empty(StandIn.Exceptions);
	}

	[Theory]
	[InlineData(LocalizarionLanguage.English, "Look around. Something here may be useful.")]
	[InlineData(LocalizarionLanguage.Russian, "Осмотритесь. Здесь может найтись что-то полезное.")]
	public void HintTextShowsTheScenesHintAfterLocalization(LocalizarionLanguage language, string expected)
	{
		TestScene.Reset();
		Globals.UserLanguage = language;
		HintText hint = null;
		StandIn.RegisterLevel("Scene30", () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			hint = new GameObject("hint").AddComponent<HintText>();
			hint.ItemNames = new List<string> { "1" };
			new GameObject("scene controller").AddComponent<scn_controller>();
			new GameObject("localization manager").AddComponent<LocalizationManager>();
		});
		Application.LoadLevel("Scene30");
		// The text is cleared after the level is built but before the frames run, so the expected
		// text can only come from localization during those frames.
		hint.GetComponent<SpriteText>().Text = "";
		StandIn.Frames(2);   // the base controller's LocalizeCompleted sets hint "1"

		Assert.Equal(expected, hint.GetComponent<SpriteText>().Text);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void CounterShowsItsLocalizedLabelAndAtZeroScene21StartsAbysDialog()
	{
		TestScene.Reset();
		Globals.UserLanguage = LocalizarionLanguage.English;
		Counter books = null;
		UIPanel aby = null;
		StandIn.RegisterLevel("Scene21", () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			H2SceneBuilder.Inventory(0);
			aby = DialogPanel("aby", -1, "1");
			books = new GameObject("books").AddComponent<SpriteText>().gameObject.AddComponent<Counter>();
			books.Id = "1";
			// Id "1" with Type "Counter" picks the label from the file, and startNumber 3 gives
			// "Books x 3".
			books.Type = "Counter";
			books.counterGroup = "books";
			books.startNumber = 3;
			var controller = new GameObject("scn21").AddComponent<scn21_controller>();
			controller.abyDlg = aby;
			controller.pointer = new GameObject("pointer");
			controller.endScenePanelPrefab = new GameObject("endScene").AddComponent<UIPanel>();
			new GameObject("localization manager").AddComponent<LocalizationManager>();
		});
		Application.LoadLevel("Scene21");
		StandIn.Frames(2);

		Assert.Equal("Books x 3", books.GetComponent<SpriteText>().Text);
		// SetCounter rewrites the label on each call, so two decrements already show "Books x 1"
		// without running a frame.
		books.SetCounter(books.GetCounter() - 1);   // as CounterItem does for each book found
		books.SetCounter(books.GetCounter() - 1);
		Assert.Equal("Books x 1", books.GetComponent<SpriteText>().Text);

		// The third decrement reaches zero. Within three frames scn21_controller then shows Aby's
		// first line and moves the quest to 50.
		books.SetCounter(books.GetCounter() - 1);
		StandIn.Frames(3);

		Assert.Equal("Books x 0", books.GetComponent<SpriteText>().Text);
		Assert.Equal(FileText("locen", "Scene21", "MultiDialog", "1"), TextOf(aby));
		Assert.Equal(50, Quest.Get());
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void LocalizationManagerAwakeTakesAFileThatBeginsWithAnXmlDeclaration()
	{
		// AddComponent runs the manager's Awake straight away, so the check right after it needs
		// no frames.
		WithDeclaredEnglishFile(() =>
		{
			TestScene.Reset();
			Globals.UserLanguage = LocalizarionLanguage.English;
			DialogPanel("aby", -1, "1");
			new GameObject("localization manager").AddComponent<LocalizationManager>();

			Assert.Empty(StandIn.Exceptions);
		});
	}

	[Fact]
	public void HintTextIsLocalizedFromAFileThatBeginsWithAnXmlDeclaration()
	{
		// Reruns the English hint test with the declared file, so the whole path from load to
		// LocalizeCompleted reads that file.
		WithDeclaredEnglishFile(() => HintTextShowsTheScenesHintAfterLocalization(LocalizarionLanguage.English, "Look around. Something here may be useful."));
	}

	// ---- the scenes, built as the game holds them

	class Scene17
	{
		public UIPanel aby, richard;
		public GameObject background, pointer;
		public HintText hint;
	}

	// Scene17: Aby's and Richard's dialog panels, the background to tap, the hint line, scn17_controller
	// and the LocalizationManager (added last: its Awake localizes what the scene holds).
	static Scene17 BuildScene17(LocalizarionLanguage language, int linesInPage)
	{
		TestScene.Reset();
		Globals.UserLanguage = language;
		var scene = new Scene17();
		StandIn.RegisterLevel("Scene17", () =>
		{
			TestScene.NewCamera("Main Camera", "MainCamera");
			H2SceneBuilder.Inventory(0);
			scene.aby = DialogPanel("abyDlg", linesInPage, "1", "3", "5", "7");
			scene.richard = DialogPanel("richardDlg", linesInPage, "2", "4", "6");
			scene.background = TestScene.Box("background", 0, 0, 600);
			scene.pointer = new GameObject("pointerToBedroom");
			// The pointer starts inactive; the paging test expects it active once the dialog
			// reaches stage 170.
			scene.pointer.SetActive(false);
			scene.hint = new GameObject("hint").AddComponent<HintText>();
			scene.hint.ItemNames = new List<string> { "1" };
			var controller = new GameObject("scn17").AddComponent<scn17_controller>();
			controller.abyDlgPanel = scene.aby;
			controller.richardDlgPanel = scene.richard;
			controller.background = scene.background.GetComponent<Collider>();
			controller.richardFirst = new GameObject("richardFirst");
			controller.richardSecond = new GameObject("richardSecond");
			controller.pointerToBedroom = scene.pointer;
			controller.nextLevel = "Scene18";
			// The manager goes last so that the dialog panels, the hint and the controller all
			// exist when it localizes.
			new GameObject("localization manager").AddComponent<LocalizationManager>();
		});
		// Loading only runs the registered builder, so callers still advance frames before they
		// read texts.
		Application.LoadLevel("Scene17");
		return scene;
	}

	// A dialog panel: a UIPanel with a child SpriteText + MultiDialog holding the given text ids
	// (linesInPage -1: one page; else pages of linesInPage lines of 20 characters).
	static UIPanel DialogPanel(string name, int linesInPage, params string[] ids)
	{
		var panel = new GameObject(name).AddComponent<UIPanel>();
		var text = new GameObject(name + " text");
		text.transform.parent = panel.transform;
		SpriteText sprite = text.AddComponent<SpriteText>();
		// 200 over a character size of 10 gives the 20 characters a line that the page sizes
		// depend on.
		sprite.maxWidth = 200;
		sprite.characterSize = 10;
		MultiDialog dialog = text.AddComponent<MultiDialog>();
		dialog.ItemNames = new List<string>(ids);
		dialog.numberLinesInPage = linesInPage;
		return panel;
	}

	static SpriteBase NotePrefab(string name)
	{
		GameObject prefab = StandIn.NewPrefab(name);
		prefab.AddComponent<Animation>();
		return prefab.AddComponent<SpriteBase>();
	}

	static string TextOf(UIPanel panel)
	{
		// Reads the first SpriteText under the panel, which is the text child that DialogPanel
		// creates.
		return panel.GetComponentInChildren<SpriteText>().Text;
	}

	// Runs the test with the English file saved as an editor saves it, a standard XML declaration in front.
	static void WithDeclaredEnglishFile(System.Action test)
	{
		// The old directory is kept so that finally can restore it and delete the copy even when
		// the test throws. Only locen.xml is written, so other languages do not resolve while the
		// copy is in use.
		string dir = StandIn.ResourcesDirectory, temp = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(temp, "locen.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + File.ReadAllText(Path.Combine(dir, "locen.xml")));
		StandIn.ResourcesDirectory = temp;
		try { test(); }
		finally { StandIn.ResourcesDirectory = dir; Directory.Delete(temp, true); }
	}

	// The text the data file holds for a scene, type and id.
	static string FileText(string file, string scene, string type, string id)
	{
		// Single throws when the scene holds zero or several elements with that Type and ItemName,
		// so a duplicated id in the file fails the test instead of one being picked.
		XElement root = XElement.Load(Path.Combine(StandIn.ResourcesDirectory, file + ".xml"));
		return root.Element(scene).Elements()
			.Single(e => (string)e.Attribute("Type") == type && (string)e.Attribute("ItemName") == id).Value;
	}
}

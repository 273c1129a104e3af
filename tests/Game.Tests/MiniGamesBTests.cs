/*
 * Plays each mini-game end to end: a test builds the pieces with TestScene and H2SceneBuilder,
 * attaches the game or its host controller, drives input through StandIn (drags, clicks, touches
 * and timed runs), then asserts cells, positions, the win counter or the levels StandIn recorded
 * as loaded. Helpers such as Ball, LockPick, Fifteen, Jigsaw and Trumplet each build the pieces of
 * one game. The games that end by loading a level get their end panel from EndScenePanel. Each
 * test ends by asserting that no script exception was recorded.
 */
using System;
using UnityEngine;
using Xunit;

// The mini-games of issue 9, jobs 11-20: each started by its host scene (or as the engine starts it), played with
// clicks and drags on its pieces' colliders, to its win.
public class MiniGamesBTests
{
	// The host's own win action is swapped for this counter once H2SceneBuilder.Host has started the game.
	int wins;

	/// <summary>
	/// Drags from the piece's current screen point by (dx, dy) pixels, so callers give a relative
	/// move; positive dy is upward on screen, as the drags of (0, 100) toward row 0 in the fifteen
	/// puzzle show.
	/// </summary>
	static void DragBy(GameObject piece, float dx, float dy)
	{
		Vector2 from = StandIn.ScreenPointOf(piece);
		StandIn.Drag(from, from + new Vector2(dx, dy));
	}

	// ---- 11. Ice-sliding balls ----

	static BallObject Ball(BallMiniGameManager mg, int row, int col, int finalRow, int finalCol)
	{
		// Each ball is a corner piece one cell in size, named from its row and column digits, so
		// (2,3) becomes "ball23"; its start cell and hole cell are set, and its pointer child is
		// offset half a cell right and half a cell down from the ball's origin.
		var ball = H2SceneBuilder.CornerPiece("ball" + row + col, mg, 0, 0, mg.cellSize).AddComponent<BallObject>();
		ball.startRow = row;
		ball.startColumn = col;
		ball.finalRow = finalRow;
		ball.finalColumn = finalCol;
		ball.ballPointer = new GameObject("pointer" + row + col).AddComponent<BallPointer>();
		ball.ballPointer.transform.parent = ball.transform;
		ball.ballPointer.transform.localPosition = new Vector3(mg.cellSize / 2, -mg.cellSize / 2, 0);
		return ball;
	}

	[Fact]
	public void IceSlidingBallsEachSlideIntoTheirHole()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<BallMiniGameManager>("balls");
		// Top-left point of the grid; the later position check counts rows and columns from here.
		mg.localStartPoint = new Vector3(-150, 150, 0);
		// both holes lie in the border: (2,5) right of the first ball's row, (5,3) under the second's column
		mg.balls = new[] { Ball(mg, 2, 3, 2, 5), Ball(mg, 3, 3, 5, 3) };
		H2SceneBuilder.Host<Scene61_Crypt_Fence_Controller>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		// One frame lets the pieces start before the first drag.
		StandIn.Frame();

		// A 60 px drag to the right sends the first ball along row 2 into its hole at column 5;
		// half a second later it is marked won, but the game is not, since the second ball is
		// still out.
		DragBy(mg.balls[0].gameObject, 60, 0);
		StandIn.RunFor(0.5f);
		Assert.True(mg.balls[0].isWinned);
		Assert.Equal(0, wins);
		// The second ball is dragged down (negative dy) and slides along column 3 into row 5.
		DragBy(mg.balls[1].gameObject, 0, -60);
		StandIn.RunFor(0.5f);

		// The asserted position matches 50 units per cell from localStartPoint: x = -150 + 3·50 =
		// 0 and y = 150 - 5·50 = -100; with both balls home the win action fires once.
		Assert.Equal(new Vector3(0, 150 - 250, 0), mg.balls[1].transform.localPosition);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void IceSlidingBallStopsBeforeACellThatIsNotItsHole()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<BallMiniGameManager>("balls");
		mg.localStartPoint = new Vector3(-150, 150, 0);
		mg.balls = new[] { Ball(mg, 2, 3, 5, 3) };
		H2SceneBuilder.Host<Scene61_Crypt_Fence_Controller>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.Frame();

		// Dragged left from (2,3), the ball finds no hole on row 2 and stops in column 1, short of
		// column 0, which is not its hole.
		DragBy(mg.balls[0].gameObject, -60, 0);
		StandIn.RunFor(0.5f);

		// The grid's bookkeeping follows the move: the landing cell (2,1) is taken and the start
		// cell (2,3) is free again, and there is no win.
		Assert.Equal(1, mg.balls[0].ccol);
		Assert.False(mg.positions[2, 1].isFree);
		Assert.True(mg.positions[2, 3].isFree);
		Assert.Equal(0, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 12. Closet frogs ----

	[Fact]
	public void ClosetFrogsWhitesAndBlacksChangeCorners()
	{
		TestScene.ResetIn("Scene28_Closet");
		var mg = H2SceneBuilder.Panel<Scene28_Closet_Manager>("closet");
		mg.startLocalPoint = new Vector3(-100, 100, 0);
		mg.width = 50;
		mg.whiteObjects = new Scene28_Closet_Object[8];
		mg.blackObjects = new Scene28_Closet_Object[8];
		// Pieces 0-7 go to whiteObjects and 8-15 to blackObjects at index i % 8, each with an
		// Animation for its moves.
		for (int i = 0; i < 16; i++)
		{
			var piece = TestScene.Box(i < 8 ? "white" + i : "black" + i, 0, 0, 40, mg.transform);
			piece.AddComponent<Animation>();
			(i < 8 ? mg.whiteObjects : mg.blackObjects)[i % 8] = piece.AddComponent<Scene28_Closet_Object>();
		}
		H2SceneBuilder.Host<sc28_c_universal>(h => h.sc28_closet_mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		// One second lets the host start the game before any click.
		StandIn.RunFor(1);
		// pieces holds the whites at 0-7 and the blacks at 8-15, so a cell can be searched across
		// both colours at once.
		var pieces = new Scene28_Closet_Object[16];
		mg.whiteObjects.CopyTo(pieces, 0);
		mg.blackObjects.CopyTo(pieces, 8);

		// the shortest play (46 moves), each the cell of the piece that moves or jumps into the gap
		string moves = "32 12 22 23 21 11 12 02 22 42 43 23 33 32 12 10 00 02 22 23 21 20 22 42 44 43 23 21 01 02 "
			+ "22 42 32 12 10 20 22 24 34 32 12 22 24 23 21 22";
		// The first click, on white 0, is checked only for its cell: row + column = 0 means it
		// stands at (0,0).
		TestScene.ClickOn(pieces[0]);
		StandIn.RunFor(0.4f);
		Assert.Equal(0, pieces[0].position.row + pieces[0].position.column);
		// Each token is two digits, row then column: "32" selects the piece at row 3, column 2,
		// found by Array.Find over both colours; 0.4 s lets its move finish before the next click.
		foreach (string cell in moves.Split(' '))
		{
			// Checked before every move, so the win may only come with the last one.
			Assert.Equal(0, wins);
			TestScene.ClickOn(Array.Find(pieces, o => o.position.row == cell[0] - '0' && o.position.column == cell[1] - '0'));
			StandIn.RunFor(0.4f);
		}

		// Every white ends in the lower-right block (row and column at least 2), and every piece
		// rests exactly on the point CellToPoint gives for its cell.
		Assert.All(mg.whiteObjects, o => Assert.True(o.position.row >= 2 && o.position.column >= 2));
		Assert.All(pieces, o => Assert.Equal(mg.CellToPoint(o.position.row, o.position.column), o.transform.localPosition));
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 13. Slide signs ----

	[Fact]
	public void SlideSignsButtonsCycleTheSignsIntoTheirSlots()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<SlideSignManager>("signs");
		// Selects the Scene61 variant of the game.
		mg.gameScene = SlideSignManager.GameScene.Scene61;
		// button 0 cycles the signs on slots 0 -> 2 -> 1 -> 0; two presses put these three in place
		var winIndex = new[] { 1, 2, 0, 3, 4 };
		// Slot i sits at x = -200 + 100·i, so slot 1 is at (-100, 100); sign i starts on slot i
		// and wins on slot winIndex[i], so signs 3 and 4 already stand in place.
		for (int i = 0; i < 5; i++)
		{
			var slot = new GameObject("slot" + i).AddComponent<SlideSignPosition>();
			slot.transform.parent = mg.transform;
			slot.transform.localPosition = new Vector3(-200 + 100 * i, 100, 0);
			slot.index = i;
			var sign = TestScene.Box<SlideSign>("sign" + i, 0, 0, 40, mg.transform);
			sign.gameObject.AddComponent<Animation>();
			sign.slidePositionIndex = i;
			sign.winIndex = winIndex[i];
		}
		var button = TestScene.Box<UIButton>("button0", 0, -200, 40, mg.transform);
		button.gameObject.AddComponent<SlideSignButton>().buttonIndex = 0;
		// Half a second after the controller is added the game mode must be MiniGame; only then is
		// the win action replaced by the counter.
		new GameObject("controller").AddComponent<S61CL>().mg_manager = mg;
		StandIn.RunFor(0.5f);
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		mg.actionWhenWin = () => wins++;

		// Two presses, then 1.5 s for the slide animations: there is no win yet, and the sign
		// GetSign returns for slot 0 carries winIndex 2.
		TestScene.ClickOn(button);
		TestScene.ClickOn(button);
		StandIn.RunFor(1.5f);
		Assert.Equal(0, wins);
		Assert.Equal(2, mg.GetSign(0).winIndex);
		// The third press completes the arrangement: every sign is in place, the one on slot 1
		// stands on that slot's point, and the win fires once.
		TestScene.ClickOn(button);
		StandIn.RunFor(1.5f);

		Assert.All(mg.signs, s => Assert.True(s.inPos));
		Assert.Equal(new Vector3(-100, 100, 0), mg.GetSign(1).transform.localPosition);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 14. Lock pick ----

	// The lock-pick panel under its parent: the picker, four prongs over rods 100 px apart, and the skip button.
	static GameObject LockPick(params int[] sequence)
	{
		// The picker moves within x -250..250; each border pair brackets one prong's x of -150 +
		// 100·i, e.g. prong 2 at 50 lies between 0 and 100, and sequence gives the rods in the
		// order their prongs must be raised.
		var parent = new GameObject("lockPick");
		var picker = TestScene.Box<LockPicker>("picker", -150, -100, 40, parent.transform);
		picker.gameObject.AddComponent<MeshRenderer>();
		picker.gameObject.AddComponent<Animation>();
		picker.xMin = -250;
		picker.xMax = 250;
		picker.leftXBorders = new float[] { -200, -100, 0, 100 };
		picker.rightXBorders = new float[] { -100, 0, 100, 200 };
		picker.sequence = sequence;
		for (int i = 0; i < 4; i++)
		{
			var prong = TestScene.Box<LockProng>("prong" + i, -150 + 100 * i, 0, 20, parent.transform);
			prong.gameObject.AddComponent<Animation>();
			prong.index = i;
			prong.upY = 30;
		}
		var skip = TestScene.Box<UIButton>("skip", 400, -300, 40, parent.transform);
		skip.gameObject.AddComponent<H2ButtonTimer>().spriteForward = new GameObject("timer bar").AddComponent<SpriteBase>();
		// Built inactive, so the panel only shows once the scene opens it.
		parent.SetActiveRecursively(false);
		return parent;
	}

	// Scene28 from Scene27: the key used on the door opens the lock pick.
	static H2Inventory Scene28LockPick(params int[] sequence)
	{
		// The panel builder is handed over as a callback, so the lock pick is created inside the
		// Scene28 set-up.
		return H2SceneBuilder.Scene28FromScene27(() => LockPick(sequence));
	}

	static void Pick(int rod)
	{
		// Moves the picker under the given rod by dragging the difference between the rod's x and
		// the picker's current local x: from the start at -150, rod 2 needs 200. The click then
		// tries the rod, and one second lets the prong animation finish.
		var picker = GameObject.Find("picker");
		DragBy(picker, -150 + 100 * rod - picker.transform.localPosition.x, 0);
		TestScene.ClickOn(picker);
		StandIn.RunFor(1);
	}

	[Fact]
	public void LockPickRaisesTheProngsInTheirOrder()
	{
		Scene28LockPick(1, 0, 3, 2);

		// Rod 0 first is out of order, since the sequence starts with 1, so prong 0 stays down.
		Pick(0);
		Assert.Equal(LockProng.State.Down, GameObject.Find("prong0").GetComponent<LockProng>().currentState);
		// The order 1, 0, 3 raises those prongs but leaves the level at Scene28 until the last
		// rod.
		foreach (int rod in new[] { 1, 0, 3 })
			Pick(rod);
		Assert.Equal("Scene28", Application.loadedLevelName);
		Assert.Equal(LockProng.State.Up, GameObject.Find("prong3").GetComponent<LockProng>().currentState);
		// Rod 2 completes the sequence; two more seconds let the closet load, and the loaded-level
		// history shows the whole path.
		Pick(2);
		StandIn.RunFor(2);

		Assert.Equal("Scene28_Closet", Application.loadedLevelName);
		Assert.Equal(new[] { "Scene27", "Scene28", "Scene28_Closet" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 15. Memory cards ----

	// The end-of-scene panel prefab the pattern scenes load their next level through.
	static UIPanel EndScenePanel()
	{
		return StandIn.NewPrefab("endScenePanel").AddComponent<UIPanel>();
	}

	[Fact]
	public void MemoryCardsAllPairsFoundLoadTheNextLevel()
	{
		TestScene.Reset();
		H2SceneBuilder.BareInventory();
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		var game = new GameObject("game").AddComponent<ReverseCardGame>();
		// A 2x2 grid in a 200x200 area; card i takes row i / 2 and column i % 2, so cards 0 and 2
		// (column 0) are "moon" and cards 1 and 3 are "sun".
		game.numberRows = game.numberColumns = 2;
		game.gridWidth = game.gridHeight = 200;
		game.nextLevel = "Scene9";
		game.endScenePanelPrefab = EndScenePanel();
		var cards = new ReverseCard[4];
		for (int i = 0; i < 4; i++)
		{
			var card = cards[i] = new GameObject("card" + i).AddComponent<ReverseCard>();
			TestScene.Box("face" + i, 0, 0, 80, card.transform);
			var animation = card.gameObject.AddComponent<Animation>();
			// Both flip clips last 0.5 s and the flip sounds 0.3 s, which the waits in reveal have
			// to cover.
			animation.AddClip(new AnimationClip { length = 0.5f }, "ReverseRotation");
			animation.AddClip(new AnimationClip { length = 0.5f }, "ReverseRotationBack");
			card.clipFlipUp = card.clipFlipDown = new AudioClip { length = 0.3f };
			card.row = i / 2;
			card.column = i % 2;
			card.cardName = i % 2 == 0 ? "moon" : "sun";
		}
		// gameStarted must be set after four seconds of play, before any card is clicked.
		StandIn.RunFor(4);
		Assert.True(game.gameStarted);

		// Each click goes to the card's first child, the face box carrying the collider; one
		// second between the clicks and two after the second let both cards flip and, on a
		// mismatch, turn back.
		Action<int, int> reveal = (first, second) =>
		{
			TestScene.ClickOn(cards[first].transform.GetChild(0).gameObject);
			StandIn.RunFor(1);
			TestScene.ClickOn(cards[second].transform.GetChild(0).gameObject);
			StandIn.RunFor(2);
		};

		// Moon against sun: both turn face down again and all four cards still count.
		reveal(0, 1);
		Assert.False(cards[0].revealed || cards[1].revealed);
		Assert.Equal(4, game.numberCards);
		// The moon pair matches, but with a pair left no level loads; the sun pair then finishes
		// the game and loads nextLevel.
		reveal(0, 2);
		Assert.Empty(StandIn.LoadedLevels);
		reveal(1, 3);

		Assert.Equal(new[] { "Scene9" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 16. Wind rose ----

	// Scene 69: dropping the letter on its place (quest stage 10) turns on the wind rose (Roller mode) and its
	// timer button; the rose holds a disc that must turn to 90 degrees, inside the big drag area.
	static WindRozeRotater WindRose(string nextLevel)
	{
		TestScene.Reset();
		H2SceneBuilder.BareInventory();
		new GameObject("Mouse Input Controller").AddComponent<MouseInputController>();
		var scene = new GameObject("controller");
		// The controller's object stays inactive while its fields are set, so its Awake runs only
		// on activation, with every field in place.
		scene.SetActive(false);
		var controller = scene.AddComponent<scn69_controller>();
		controller.background2 = new GameObject("background2");
		controller.background2.SetActive(false);
		controller.letterDropCollider = TestScene.Box("letterDrop", -300, 250, 60).collider;
		controller.buttonTimer = TestScene.Box("timerButton", 300, 250, 60).AddComponent<ButtonTimer>();
		controller.buttonTimer.gameObject.AddComponent<UIButton>();
		controller.buttonTimer.spriteForward = new GameObject("timer bar").AddComponent<SpriteBase>();
		controller.buttonTimer.gameDuration = 10;
		controller.buttonTimer.nextLevel = nextLevel;
		controller.buttonTimer.endScenePanelPrefab = EndScenePanel();
		scene.SetActive(true);
		// The 400-unit drag area lies at z 5, behind the disc, and starts inactive.
		var area = TestScene.Box("roseArea", 0, 0, 400);
		area.transform.position = new Vector3(0, 0, 5);
		area.SetActive(false);
		var touchGame = new GameObject("rose").AddComponent<WindRozeGame>();
		touchGame.worldCamera = Camera.main;
		touchGame.bigCollider = area.collider;
		var mouseGame = touchGame.gameObject.AddComponent<WindRozeGameMouse>();
		mouseGame.worldCamera = Camera.main;
		mouseGame.bigCollider = area.collider;
		mouseGame.nextLevel = nextLevel;
		mouseGame.endScenePanelPrefab = EndScenePanel();
		var disc = TestScene.Box<WindRozeRotater>("disc", 0, 0, 100);
		disc.gameObject.AddComponent<MeshRenderer>();
		// The disc wins at 90 degrees.
		disc.finalAngle = 90;
		StandIn.Frame();
		// Dropping the letter must switch to Roller mode within 1.5 s, checked before the disc is
		// handed back.
		TestScene.ClickOn(controller.letterDropCollider);
		StandIn.RunFor(1.5f);
		Assert.Equal(SearchHelper.SearchMode.Roller, Globals.GetGameMode());
		return disc;
	}

	[Fact]
	public void WindRoseDiscTurnedToItsAngleLoadsTheNextLevel()
	{
		var disc = WindRose("Scene70");
		// A click on the disc first, then a separate press, move and release for the turn.
		TestScene.ClickOn(disc);

		// half a turn of the pointer around the disc, in 5 degree steps, turns it about a quarter
		StandIn.MouseDown(new Vector2(512 + 150, 384));
		StandIn.Frame();
		for (int a = 5; a <= 180; a += 5)
		{
			StandIn.MouseMove(new Vector2(512 + 150 * Mathf.Cos(a * Mathf.Deg2Rad), 384 + 150 * Mathf.Sin(a * Mathf.Deg2Rad)));
			StandIn.Frame();
		}
		StandIn.MouseUp(new Vector2(362, 384));
		StandIn.Frame();
		// The turn is counter-clockwise, so the disc's z angle rises; it has to land within 15
		// degrees of 90.
		Assert.InRange(disc.transform.localRotation.eulerAngles.z, 75, 105);
		// Nothing is loaded after four seconds but the level is after six, so the load follows the
		// win with a delay.
		StandIn.RunFor(4);
		Assert.Empty(StandIn.LoadedLevels);
		StandIn.RunFor(2);

		Assert.Equal(new[] { "Scene70" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 17. Fifteen puzzle ----

	// A 2x2 fifteen puzzle: three 100 px tiles, each with the mouse and the touch dragger, the gap top-left.
	static CellElement[] Fifteen()
	{
		TestScene.Reset();
		H2SceneBuilder.BareInventory();
		var grid = new GameObject("grid").AddComponent<CellGrid>();
		// Two rows and two columns over 200 units give 100-unit cells, the size of the tiles.
		grid.numberRows = grid.numberColumns = 2;
		grid.width = grid.height = 200;
		grid.nextLevel = "Scene87";
		grid.endScenePanel = EndScenePanel();
		grid.buttonTimer = TestScene.Box("timerButton", 300, 250, 60).AddComponent<ButtonTimer>();
		grid.buttonTimer.gameObject.AddComponent<UIButton>();
		grid.buttonTimer.spriteForward = new GameObject("timer bar").AddComponent<SpriteBase>();
		// Tile i starts at start[i] and belongs at final[i]: tiles 0 and 1 are out of place, tile
		// 2 is already home at (1,0), and the empty cell is (0,0).
		var start = new[] { new[] { 0, 1 }, new[] { 1, 1 }, new[] { 1, 0 } };
		var final = new[] { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 1, 0 } };
		var tiles = new CellElement[3];
		for (int i = 0; i < 3; i++)
		{
			var tile = tiles[i] = TestScene.Box<CellElement>("tile" + i, 0, 0, 100);
			// C# evaluates the left AddComponent before the right side, so GetComponent finds the
			// new SpriteBase and both its height and width become 100.
			tile.gameObject.AddComponent<SpriteBase>().width = tile.GetComponent<SpriteBase>().height = 100;
			// Both draggers are on every tile, so the same tiles serve the mouse and the touch
			// runs.
			tile.gameObject.AddComponent<MouseCellDraggableObject>();
			tile.gameObject.AddComponent<TouchCellDraggableObject>();
			tile.row = start[i][0];
			tile.column = start[i][1];
			tile.finalRow = final[i][0];
			tile.finalColumn = final[i][1];
		}
		StandIn.Frame();
		return tiles;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FifteenPuzzleTilesSlidIntoTheGapUntilInOrder(bool touch)
	{
		var tiles = Fifteen();
		Action<CellElement, Vector2> slide = (tile, by) =>
		{
			Vector2 from = StandIn.ScreenPointOf(tile.gameObject);
			if (touch)
				StandIn.TouchDrag(from, from + by);
			else
				StandIn.Drag(from, from + by);
		};

		// Tile 1 at (1,1) is pushed up toward (0,1), which tile 0 still holds, so it stays in row
		// 1.
		slide(tiles[1], new Vector2(0, 100));
		Assert.Equal(1, tiles[1].row);
		// Tile 0 slides left into the empty (0,0), whose centre is at (-50, 50).
		slide(tiles[0], new Vector2(-100, 0));
		Assert.Equal(0, tiles[0].column);
		Assert.Equal(new Vector3(-50, 50, 0), tiles[0].transform.position);
		Assert.Empty(StandIn.LoadedLevels);
		// Now (0,1) is free and tile 1 moves up into it; with every tile on its final cell the
		// level loads within a second.
		slide(tiles[1], new Vector2(0, 100));
		StandIn.RunFor(1);

		Assert.Equal(new[] { "Scene87" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void FifteenPuzzleTileSnapsIntoTheGapWhenTheFingerSlidesOffIt()
	{
		var tiles = Fifteen();
		// A 150 px drag overshoots the 100-unit cell, yet the tile still ends in the gap at column
		// 0, on the cell's centre.
		Vector2 from = StandIn.ScreenPointOf(tiles[0].gameObject);
		StandIn.TouchDrag(from, from + new Vector2(-150, 0));

		Assert.Equal(0, tiles[0].column);
		Assert.Equal(new Vector3(-50, 50, 0), tiles[0].transform.position);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 18. Jigsaw and the mirror cart puzzle ----

	// Two pieces, each with the mouse and the touch dragger, and their drop zones behind.
	static PuzzleElement[] Jigsaw()
	{
		var pieces = new PuzzleElement[2];
		for (int i = 0; i < 2; i++)
		{
			// Zone i is an 80-unit box at (100 + 100·i, 100) moved back to z 5, behind the piece;
			// piece i starts at (-200 + 100·i, -200) and belongs on its zone's centre.
			var zone = TestScene.Box("zone" + i, 100 + 100 * i, 100, 80);
			zone.transform.position = new Vector3(zone.transform.position.x, 100, 5);
			var piece = pieces[i] = TestScene.Box<PuzzleElement>("piece" + i, -200 + 100 * i, -200, 60);
			piece.finalPosition = new Vector3(100 + 100 * i, 100, 0);
			piece.gameObject.AddComponent<MouseDraggableObject>().dropColliders = new[] { zone.collider };
			piece.gameObject.AddComponent<TouchDraggableObject>().dropColliders = new[] { zone.collider };
		}
		return pieces;
	}

	static void DropOn(PuzzleElement piece, Vector3 world, bool touch)
	{
		// The target is given in world space and turned into a screen point through the main
		// camera.
		Vector2 from = StandIn.ScreenPointOf(piece.gameObject), to = Camera.main.WorldToScreenPoint(world);
		if (touch)
			StandIn.TouchDrag(from, to);
		else
			StandIn.Drag(from, to);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void JigsawPiecesDroppedOnTheirPlacesLoadTheNextLevel(bool touch)
	{
		TestScene.Reset();
		H2SceneBuilder.BareInventory();
		var game = new GameObject("game").AddComponent<PuzzleGame>();
		game.nextLevel = "Scene65";
		game.endScenePanelPrefab = EndScenePanel();
		var pieces = Jigsaw();
		StandIn.Frame();

		// A drop at the origin, outside both zones, sends the piece back to its start.
		DropOn(pieces[0], new Vector3(0, 0, 0), touch);
		Assert.Equal(new Vector3(-200, -200, 0), pieces[0].transform.position);
		// (110, 90) lies inside zone 0, whose box spans 60..140 on both axes, and the piece snaps
		// to its final (100, 100).
		DropOn(pieces[0], new Vector3(110, 90, 0), touch);
		Assert.Equal(new Vector3(100, 100, 0), pieces[0].transform.position);
		Assert.Equal(1, game.puzzleElementCounter);
		// The second piece lands in zone 1 and completes the set; a second later the next level
		// loads.
		DropOn(pieces[1], new Vector3(210, 110, 0), touch);
		StandIn.RunFor(1);

		Assert.Equal(new[] { "Scene65" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void MirrorCartPuzzleAssembledThenTheNoteUsedOnItLoadsTheNextLevel()
	{
		// The inventory starts with note "n1", whose resource gets a journal element, and Quest1
		// is created for the stage check.
		var inventory = H2SceneBuilder.Reset(new[] { "n1" });
		((GameObject)Resources.Load("n1")).AddComponent<H2JournalInventoryElement>();
		H2Quest.Create("Quest1");
		var game = new GameObject("game").AddComponent<PuzzleGameMirror>();
		game.nextLevel = "Scene78";
		game.endScenePanelPrefab = EndScenePanel();
		game.background_1 = new GameObject("background_1");
		game.background_1_5 = new GameObject("background_1_5");
		game.background_2 = new GameObject("background_2");
		// The mirror is the drop collider, and it accepts only the inventory item "n1".
		game.dropCollider = TestScene.Box("mirror", 0, 100, 200).collider;
		game.dropCollider.gameObject.AddComponent<H2DraggableActionReceiver>().inventoryResourceId = "n1";
		var pieces = Jigsaw();
		StandIn.Frame();
		Assert.True(inventory.ContainsId("n1"));

		// Pieces dropped on their exact final positions; two seconds later the quest stage is 20,
		// the first piece is hidden and the second background shows.
		DropOn(pieces[0], new Vector3(100, 100, 0), false);
		DropOn(pieces[1], new Vector3(200, 100, 0), false);
		StandIn.RunFor(2);
		Assert.Equal(20, Quest.Get());
		Assert.False(pieces[0].gameObject.activeSelf);
		Assert.True(game.background_2.activeSelf);
		// Using the note on the mirror takes it out of the inventory and loads the next level.
		H2SceneBuilder.Use(inventory, "n1", "mirror");
		StandIn.RunFor(2);

		Assert.False(inventory.ContainsId("n1"));
		Assert.Equal(new[] { "Scene78" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 19. Leftwing bathroom pipes ----

	static LeftwingTrumplet Trumplet(LeftwingBathroomManager mg, int row, int col, params LeftwingTrumplet.LinkType[] links)
	{
		// A vertical pipe one cell wide, placed on the point IndicesInPosition gives for (row,
		// col); index packs the cell as row·10 + col, so (2,5) is 25.
		var pipe = H2SceneBuilder.CornerPiece("pipe" + row + col, mg, 0, 0, mg.cellWidth).AddComponent<LeftwingTrumplet>();
		pipe.transform.localPosition = mg.IndicesInPosition(row, col);
		pipe.index = row * 10 + col;
		pipe.row = row;
		pipe.column = col;
		pipe.type = LeftwingTrumplet.ElementType.PipeVert;
		pipe.linkTypes = links;
		// The water emitter is a child kept inactive; the asserts read its active flag to see
		// where the water leaks.
		pipe.waterParticles1 = new GameObject("water" + row + col).AddComponent<ParticleEmitter>();
		pipe.waterParticles1.transform.parent = pipe.transform;
		pipe.waterParticles1.gameObject.SetActive(false);
		return pipe;
	}

	static LeftwingBathroomManager Bathroom()
	{
		TestScene.Reset();
		var mg = new GameObject("bathroom").AddComponent<LeftwingBathroomManager>();
		// Grid top-left at (-300, 200) with 100-unit cells.
		mg.luPoint = new Vector2(-300, 200);
		mg.cellWidth = 100;
		return mg;
	}

	// It has no start and no win: a pipe dragged onto the grid snaps to its cell, and the water from the source
	// over (1,5) runs through the joined pipes and leaks from the first open end.
	[Fact]
	public void LeftwingBathroomPipesSnapToTheGridAndTheWaterLeaksFromTheOpenEnd()
	{
		var mg = Bathroom();
		var U = LeftwingTrumplet.LinkType.Up; var D = LeftwingTrumplet.LinkType.Down; var L = LeftwingTrumplet.LinkType.Left;
		// The first pipe links up and down and sits at (1,5) under the source; the second links up
		// and left and starts away, at (3,0).
		var first = Trumplet(mg, 1, 5, U, D);
		var second = Trumplet(mg, 3, 0, U, L);
		mg.tumplets = new[] { first, second };
		StandIn.Frame();

		// A small drag drops the first pipe back on its own cell; its lower end is open, so its
		// water shows.
		DragBy(first.gameObject, 10, -10);
		StandIn.RunFor(0.5f);
		Assert.Equal((Vector3)mg.IndicesInPosition(1, 5), first.transform.localPosition);
		Assert.True(first.waterParticles1.gameObject.activeSelf);
		// 510 right and 90 up carry the second pipe about five cells right and one up, so it snaps
		// to (2,5) under the first; the water now passes into it and leaks from its left end
		// instead.
		DragBy(second.gameObject, 510, 90);
		StandIn.RunFor(0.5f);

		Assert.True(second.InPos(2, 5));
		Assert.Equal((Vector3)mg.IndicesInPosition(2, 5), second.transform.localPosition);
		Assert.False(first.waterParticles1.gameObject.activeSelf);
		Assert.True(second.waterParticles1.gameObject.activeSelf);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void LeftwingBathroomWaterStopsLeakingWhenTheUpperPipeIsMovedAway()
	{
		var mg = Bathroom();
		var U = LeftwingTrumplet.LinkType.Up; var D = LeftwingTrumplet.LinkType.Down; var L = LeftwingTrumplet.LinkType.Left;
		// Here the second pipe starts joined under the first, so it leaks as soon as the first is
		// placed.
		var first = Trumplet(mg, 1, 5, U, D);
		var second = Trumplet(mg, 2, 5, U, L);
		mg.tumplets = new[] { first, second };
		StandIn.Frame();
		DragBy(first.gameObject, 10, -10);
		StandIn.RunFor(0.5f);
		Assert.True(second.waterParticles1.gameObject.activeSelf);

		// Moving the first pipe 400 left puts it on (1,1), away from the source, so nothing
		// reaches the second pipe and its water stops.
		DragBy(first.gameObject, -400, 0);
		StandIn.RunFor(0.5f);

		Assert.True(first.InPos(1, 1));
		Assert.False(second.waterParticles1.gameObject.activeSelf);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- 20. Timer skip buttons ----

	[Fact]
	public void TimerSkipButtonEndsTheLockPickAfterItsTime()
	{
		Scene28LockPick(1, 0, 3, 2);
		var skip = GameObject.Find("skip");

		// After 70 s of play the skip button is not yet usable: three seconds after the click the
		// level is still Scene28.
		StandIn.RunFor(70, 0.5f);
		TestScene.ClickOn(skip);
		StandIn.RunFor(3);
		Assert.Equal("Scene28", Application.loadedLevelName);
		// Six seconds more and the next click ends the lock pick and loads the closet.
		StandIn.RunFor(6, 0.5f);
		TestScene.ClickOn(skip);
		StandIn.RunFor(3);

		Assert.Equal("Scene28_Closet", Application.loadedLevelName);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TimerSkipButtonLoadsTheNextLevelAfterItsTime()
	{
		WindRose("Scene70");
		var button = GameObject.Find("timerButton");

		// The first press comes about 9.5 s after the scene starts, counting the 1.5 s inside
		// WindRose, under the 10 s gameDuration, and loads nothing; the second, four seconds
		// later, loads Scene70.
		StandIn.RunFor(8);
		TestScene.ClickOn(button);
		StandIn.RunFor(2);
		Assert.Empty(StandIn.LoadedLevels);
		StandIn.RunFor(2);
		TestScene.ClickOn(button);
		StandIn.RunFor(2);

		Assert.Equal(new[] { "Scene70" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}
}

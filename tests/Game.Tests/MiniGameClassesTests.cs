/*
 * Builds each mini-game's objects under an inactive root, activates them, sets GameMode.MiniGame
 * and a win action, then plays the game with simulated clicks and drags through StandIn and
 * TestScene. The tests then check grid fields, positions and the shared wins counter. Each test
 * that builds a scene starts from TestScene.Reset, and most finish by asserting that
 * StandIn.Exceptions stayed empty. The three tests under the rules heading check one rule or a
 * losing path; the rest play a game through to its win.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The mini-game classes of issue 8 (CellPosition, the tangram, sliding blocks, electrical panel, knights,
// circles, flip and gear managers): each game is built as its scene holds it, started as its host starts it
// (GameMode.MiniGame, shown, actionWhenWin set, Init), and played by clicks and drags to its win.
public class MiniGameClassesTests
{
	/// <summary>
	/// Counts calls to Win, the action given to each manager as actionWhenWin. xUnit makes a new
	/// instance of the class for each test, so every test starts at zero.
	/// </summary>
	int wins;

	void Win()
	{
		wins++;
	}

	/// <summary>
	/// Turns a world point on the z = 0 plane into a screen point through Camera.main, the form
	/// StandIn.Drag is given here.
	/// </summary>
	static Vector2 At(float x, float y)
	{
		return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
	}

	/// <summary>
	/// Uses only the component's world x and y, so the screen point is taken at z = 0 even when the
	/// object sits at another depth.
	/// </summary>
	static Vector2 At(Component c)
	{
		return At(c.transform.position.x, c.transform.position.y);
	}

	// An Animation with the named clips (no curves), each lasting `length` seconds.
	static void Clips(GameObject go, float length, params string[] names)
	{
		// The clips have no curves, so playing one moves nothing; each is only a named clip that
		// ends after `length` seconds.
		var animation = go.AddComponent<Animation>();
		foreach (string name in names)
			animation.AddClip(new AnimationClip { length = length }, name);
	}

	/// <summary>
	/// The root starts inactive because Unity defers Awake on inactive objects. Components added
	/// during setup then wake only when the test activates the root with every field already set.
	/// </summary>
	static GameObject Inactive(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	// ---- the rules ----

	[Fact]
	public void CellPositionArithmeticGivesNewCellsAndEqualityIsByRowAndColumn()
	{
		// The weight is set only on the left operand; the assertions show that + carries it over
		// to the result.
		var a = new CellPosition(2, 3) { weight = 11 };
		var offset = new CellPosition(-1, 2);

		// Row and column add and subtract separately: (2,3) + (-1,2) = (1,5), and (1,5) - (-1,2) =
		// (2,3) again.
		CellPosition moved = a + offset;
		CellPosition back = moved - offset;

		Assert.Equal(1, moved.row);
		Assert.Equal(5, moved.column);
		Assert.Equal(11, moved.weight);
		Assert.Equal(2, a.row);
		// back equals a by row and column yet is a different object, so - builds a new cell and
		// leaves a unchanged.
		Assert.True(back == a && !ReferenceEquals(back, a));
		Assert.True(new CellPosition(2, 3) != new CellPosition(3, 2));
		// Contains finds a separately built (1,5), so Equals also compares by row and column, not
		// by reference.
		Assert.Contains(new CellPosition(1, 5), new List<CellPosition> { moved });
		// Comparing a cell with null gives false rather than throwing.
		Assert.False(a == null);
		Assert.Equal(CellPosition.PositionMode.Empty, a.mode);
	}

	[Fact]
	public void SlidingBlockStopsAtTheBlockInItsWay()
	{
		// The special block covers columns 0-1 of row 2 and the blocker covers rows 1-2 of column
		// 3, so row 2 is closed at column 3.
		Blocks(out Block special, out Block blocker);

		// y -125 is the centre of row 2 when 50 px rows run down from 0 (2*50 + 25). The pointer
		// goes 250 to the right in 20 steps, well past the blocker.
		StandIn.Drag(At(special), At(special.transform.position.x + 250, -125), 20);
		StandIn.RunFor(0.5f);

		// Column 1 puts the block's two cells on columns 1 and 2, right against the blocker on
		// column 3, even though the pointer went further.
		Assert.Equal(1, special.blockColumn);
		Assert.Equal(100, special.transform.localPosition.x, 3);
		Assert.Equal(0, wins);
	}

	[Fact]
	public void ElectricalPanelWithAnElementTurnedWrongStaysDarkAndUnwon()
	{
		ElectricalElement[] e = Panel();

		// Element 1 wants -90 and is one click away. Element 2 wants -180 but gets only one click
		// here.
		TestScene.ClickOn(e[1]);
		StandIn.RunFor(0.5f);
		TestScene.ClickOn(e[2]);
		// Five seconds outlasts the 4.5 s after the last click at which the winning test sees its
		// win, so no win here is not just a matter of timing.
		StandIn.RunFor(5);

		// Each click turns an element by -90 degrees: 0 becomes -90, one turn short of element 2's
		// final -180.
		Assert.Equal(-90, e[2].currentAngle);
		Assert.False(ElectricalPanelMiniGameManager.Instance.AllInPositions());
		Assert.All(e, x => Assert.Equal(ElectricalElement.ViewMode.Normal, x.currentViewMode));
		Assert.Equal(0, wins);
	}

	// ---- one test a job ----

	[Fact]
	public void TangramIsWonByTurningAndDraggingPiecesOntoTheTarget()
	{
		TestScene.Reset();
		// The mode is set before the root is activated, as the host does before showing the game.
		Globals.setgm(GameMode.MiniGame);
		var go = Inactive("Benches MG");
		var manager = go.AddComponent<FiguresMiniGameManager>();
		manager.LUPoint = new Vector3(-300, 200, 0);
		manager.squareSize = 40;
		// The target is a 2x2 square at rows 2-3, columns 4-5, plus cells in column 6 for the
		// small triangle; the weight values stay as given.
		manager.targetCells = new[] {
			new CellPosition(2, 4) { weight = 30 }, new CellPosition(2, 5) { weight = 30 },
			new CellPosition(3, 4) { weight = 30 }, new CellPosition(3, 5) { weight = 30 },
			new CellPosition(2, 6) { weight = 11 }, new CellPosition(3, 6) { weight = 12 } };
		// The diamond is 80 wide, so it covers two 40 px cells each way.
		var diamond = TestScene.Box<GeometricFigure>("diamond", 60, -40, 80, go.transform);
		diamond.figureType = GeometricFigure.FigureType.Diamond;
		var triangle = TestScene.Box<GeometricFigure>("triangle", -20, 60, 40, go.transform);
		triangle.figureType = GeometricFigure.FigureType.SmallTriangle;
		// Each piece has four turn clips of 0.2 s; the 0.5 s waits after a click let one turn
		// finish.
		Clips(diamond.gameObject, 0.2f, "clip1", "clip2", "clip3", "clip4");
		Clips(triangle.gameObject, 0.2f, "clip1", "clip2", "clip3", "clip4");
		// Activates the root and all its pieces at once, so their Awake calls run with every field
		// already set.
		go.SetActiveRecursively(true);
		// The win action is set before Init, in the order the hosts use.
		manager.actionWhenWin = Win;
		manager.Init();
		StandIn.RunFor(0.5f);

		// The click turns the triangle. The game is not yet won because the diamond is still off
		// its square.
		TestScene.ClickOn(triangle);
		StandIn.RunFor(0.5f);
		Assert.Equal(0, wins);
		// (-100, 80) is the centre of the square at rows 2-3, columns 4-5, if LUPoint is the
		// top-left corner of 40 px cells: x = -300 + 5*40, y = 200 - 3*40.
		StandIn.Drag(At(diamond), At(-100, 80));
		StandIn.RunFor(0.5f);

		// A figure's first cell tells where it sits: the triangle at (2,6) after its turn, and the
		// diamond snapped onto (2,4).
		Assert.Equal(new CellPosition(2, 6), triangle.cellPositions[0]);
		Assert.Equal(new CellPosition(2, 4), diamond.cellPositions[0]);
		// The diamond snaps to x -100, the x of the drop point.
		Assert.Equal(-100, diamond.transform.position.x, 3);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// A 6x6 grid of 50 at the origin, exit at (2,6): the special block on row 2 at column 0, a vertical
	// blocker on rows 1-2 of column 3.
	void Blocks(out Block special, out Block blocker)
	{
		TestScene.Reset();
		Globals.setgm(GameMode.MiniGame);
		var go = Inactive("S8LLR MG");
		// Order as in the host: build, activate, set the win action, call Initialize. Two frames
		// then pass before the test drags anything.
		var manager = go.AddComponent<BlockMiniGameManager_new>();
		manager.outPosition = new CellPosition(2, 6);
		special = NewBlock("special", go, Block.Orientation.Horizontal, 2, 0);
		special.especial = true;
		blocker = NewBlock("blocker", go, Block.Orientation.Vertical, 1, 3);
		go.SetActiveRecursively(true);
		manager.actionWhenWin = Win;
		manager.Initialize();
		StandIn.Frames(2);
	}

	/// <summary>
	/// Builds a 50 px box whose collider is stretched to two cells along the orientation, 100x50
	/// horizontal or 50x100 vertical, to match numberCells = 2. Its row and column give the first
	/// of its two cells.
	/// </summary>
	static Block NewBlock(string name, GameObject parent, Block.Orientation orientation, int row, int column)
	{
		var go = TestScene.Box(name, 0, 0, 50, parent.transform);
		go.GetComponent<BoxCollider>().size = orientation == Block.Orientation.Horizontal ? new Vector3(100, 50, 1) : new Vector3(50, 100, 1);
		go.AddComponent<Sprite>();
		var block = go.AddComponent<Block>();
		block.orientation = orientation;
		block.numberCells = 2;
		block.blockRow = row;
		block.blockColumn = column;
		return block;
	}

	[Fact]
	public void SlidingBlocksAreWonWhenTheSpecialBlockLeavesThroughTheExit()
	{
		Blocks(out Block special, out Block blocker);

		// x 175 is the centre of column 3 (3*50 + 25), and y -50 is the line between rows 0 and 1,
		// where a two-row block on rows 0-1 is centred. The assertion then finds blockRow 0, which
		// clears row 2.
		StandIn.Drag(At(blocker), At(175, -50), 10);
		StandIn.RunFor(0.5f);
		// With column 3 clear, the special block slides along row 2 to x 260 in column 5, next to
		// the exit at (2,6); the drag takes 30 steps.
		StandIn.Drag(At(special), At(260, -125), 30);
		StandIn.RunFor(0.5f);

		Assert.Equal(0, blocker.blockRow);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// A transformator at (0,0) in place, a line at (0,1) one turn from its place, a lamp at (0,2) two turns away.
	ElectricalElement[] Panel()
	{
		TestScene.Reset();
		Globals.setgm(GameMode.MiniGame);
		var go = Inactive("Electrical panel");
		var manager = go.AddComponent<ElectricalPanelMiniGameManager>();
		// Element i sits at x -100 + 100*i on column i. Its final angle is 0, -90 or -180, so the
		// three elements need 0, 1 and 2 clicks of -90.
		var types = new[] { ElectricalElement.ElementType.Transformator, ElectricalElement.ElementType.Line, ElectricalElement.ElementType.Lamp };
		var finals = new[] { 0, -90, -180 };
		var elements = new ElectricalElement[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject box = TestScene.Box("element" + i, -100 + 100 * i, 0, 60, go.transform);
			box.AddComponent<MeshRenderer>();
			// Four quarter-turn clips of 0.3 s each; the 0.5 s waits after clicks outlast one
			// turn.
			Clips(box, 0.3f, "R0_90", "R90_180", "R180_270", "R270_360");
			elements[i] = box.AddComponent<ElectricalElement>();
			elements[i].elementType = types[i];
			// Only element 0 is flagged as the transformator.
			elements[i].isTransformator = i == 0;
			elements[i].column = i;
			elements[i].finalAngle = finals[i];
		}
		go.SetActiveRecursively(true);
		manager.actionWhenWin = Win;
		manager.Init();
		StandIn.Frames(2);
		return elements;
	}

	[Fact]
	public void ElectricalPanelIsWonWhenEveryElementIsTurnedIntoPlaceAndTheLightsComeOn()
	{
		ElectricalElement[] e = Panel();

		// e[2] is clicked twice to reach -180; the 0.5 s wait after each click lets the turn
		// finish.
		foreach (ElectricalElement element in new[] { e[1], e[2], e[2] })
		{
			TestScene.ClickOn(element);
			StandIn.RunFor(0.5f);
		}
		// All three elements light up as soon as the last one is in place, but the win waits:
		// there is none 0.5 s after the last click and one after 4 more seconds.
		Assert.All(e, x => Assert.Equal(ElectricalElement.ViewMode.Light, x.currentViewMode));
		Assert.Equal(0, wins);
		StandIn.RunFor(4);

		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void KnightsAreSwappedByClicksAndTheWinRuns()
	{
		TestScene.Reset();
		var go = Inactive("Chess MG");
		var manager = go.AddComponent<SimpleChessManager>();
		var board = new ChessPosition[9];
		for (int r = 0; r < 3; r++)
			for (int c = 0; c < 3; c++)
			{
				// Squares are 130 apart with row 0 at the top (y 130), column 0 at the left (x
				// -130), stored at board index r*3 + c.
				var p = TestScene.Box<ChessPosition>("square" + r + c, -130 + 130 * c, 130 - 130 * r, 120, go.transform);
				p.gameObject.AddComponent<MeshRenderer>();
				p.row = r;
				p.col = c;
				board[r * 3 + c] = p;
			}
		// the knights around the board's ring of knight moves, front first: white (0,2), white (2,2), black (2,0), black (0,0)
		var knights = new ChessFigure[4];
		int[,] starts = { { 0, 2 }, { 2, 2 }, { 2, 0 }, { 0, 0 } };
		for (int i = 0; i < 4; i++)
		{
			// The knights are built at the origin; their squares come only from the row and column
			// fields.
			knights[i] = TestScene.Box<ChessFigure>((i < 2 ? "white" : "black") + i, 0, 0, 60, go.transform);
			knights[i].gameObject.AddComponent<Animation>();
			knights[i].row = starts[i, 0];
			knights[i].column = starts[i, 1];
		}
		manager.whiteFigures = new[] { knights[0], knights[1] };
		manager.blackFigures = new[] { knights[2], knights[3] };
		manager.chessPositions = board;
		// Here the mode is set after the pieces are built but still before activation and Init.
		Globals.setgm(GameMode.MiniGame);
		go.SetActiveRecursively(true);
		manager.actionWhenWin = Win;
		manager.Init();
		StandIn.RunFor(1);

		// the ring (0,0) (1,2) (2,0) (0,1) (2,2) (1,0) (0,2) (2,1): every knight goes four steps along it
		int[,] ring = { { 0, 0 }, { 1, 2 }, { 2, 0 }, { 0, 1 }, { 2, 2 }, { 1, 0 }, { 0, 2 }, { 2, 1 } };
		// Each value indexes the ring: knight 0 at ring[6] = (0,2), knight 1 at ring[4] = (2,2),
		// knight 2 at ring[2] = (2,0), knight 3 at ring[0] = (0,0). Ring squares 1, 3, 5 and 7
		// start free.
		int[] at = { 6, 4, 2, 0 };
		// Each round moves every knight one step along the ring, front knight first, so each
		// target square is free. After four rounds the whites sit on ring[2] and ring[0], the
		// blacks' starts, and the blacks sit on ring[6] and ring[4], the whites' starts.
		for (int round = 0; round < 4; round++)
			for (int i = 0; i < 4; i++)
			{
				Assert.Equal(0, wins);
				at[i] = (at[i] + 1) % 8;
				// The first click selects the knight and the second picks the square it moves to.
				TestScene.ClickOn(knights[i]);
				TestScene.ClickOn(board[ring[at[i], 0] * 3 + ring[at[i], 1]]);
				StandIn.RunFor(0.5f);
				Assert.True(knights[i].InPosition(ring[at[i], 0], ring[at[i], 1]));
			}

		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	/// <summary>
	/// Builds a disc whose clips really turn it. Each triple in clipsAndAngles is a clip name, then
	/// the start and end z angles, animated linearly over 0.5 s.
	/// </summary>
	static Circle Disc(string name, float x, GameObject parent, params string[] clipsAndAngles)
	{
		var disc = new GameObject(name).AddComponent<Circle>();
		disc.transform.parent = parent.transform;
		disc.transform.localPosition = new Vector3(x, 0, 0);
		var animation = disc.gameObject.AddComponent<Animation>();
		for (int i = 0; i < clipsAndAngles.Length; i += 3)
		{
			var clip = new AnimationClip();
			clip.SetCurve("", typeof(Transform), "localEulerAngles.z",
				AnimationCurve.Linear(0, float.Parse(clipsAndAngles[i + 1]), 0.5f, float.Parse(clipsAndAngles[i + 2])));
			animation.AddClip(clip, clipsAndAngles[i]);
		}
		return disc;
	}

	[Fact]
	public void TwoCirclesAreTurnedUntilTheColoursAreSortedAndTheWinRuns()
	{
		TestScene.Reset();
		Globals.setgm(GameMode.MiniGame);
		var go = Inactive("Sideboard MG");
		var manager = go.AddComponent<CircleManagerNew>();
		// The left disc has two half-turn clips, 0 to 180 and 180 to 360. The right disc has four
		// quarter-turn clips going the other way, down to -360.
		manager.leftObj = Disc("left", -125, go, "a0180", "0", "180", "a1800", "180", "360");
		manager.rightObj = Disc("right", 125, go, "a090", "0", "-90", "a90180", "-90", "-180", "a180270", "-180", "-270", "a2700", "-270", "-360");
		// Red sits 75 left of the left centre at -125 and keeps the default type; green sits 75
		// right of that centre, at -50.
		var red = TestScene.Box<CirclePart>("red", -200, 0, 30, go.transform);
		var green = TestScene.Box<CirclePart>("green", -50, 0, 30, go.transform);
		green.type = CirclePart.CircleType.Green;
		manager.circleParts = new[] { red, green };
		manager.btn180 = TestScene.Box<UIButton>("btn180", -300, -300, 40, go.transform);
		manager.btn90 = TestScene.Box<UIButton>("btn90", 300, -300, 40, go.transform);
		go.SetActiveRecursively(true);
		manager.actionWhenWin = Win;
		manager.Initialize();
		StandIn.Frames(2);

		// The half turn swaps the two parts around -125: red goes from -200 to -50 and green from
		// -50 to -200.
		TestScene.ClickOn(manager.btn180);
		StandIn.RunFor(1);
		Assert.Equal(Circle.State.S180, manager.leftObj.currentState);
		Assert.Equal(-50, red.transform.position.x, 2);
		Assert.Equal(0, wins);
		// The quarter turn of the right disc carries red from -50 to x 125, the right centre's x.
		// With that the colours count as sorted and the game is won.
		TestScene.ClickOn(manager.btn90);
		StandIn.RunFor(1);

		Assert.Equal(Circle.State.S90, manager.rightObj.currentState);
		Assert.Equal(125, red.transform.position.x, 2);
		Assert.Equal(-200, green.transform.position.x, 2);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// The skip button every manager may hold: an H2ButtonTimer on a UIButton with its progress sprite.
	static UIButton SkipButton(GameObject manager)
	{
		var skip = TestScene.Box<UIButton>("skip", 400, 300, 40, manager.transform);
		// spriteForward gets a fresh PackedSprite on an object of its own, not parented to the
		// button.
		skip.gameObject.AddComponent<H2ButtonTimer>().spriteForward = new GameObject("progress").AddComponent<PackedSprite>();
		return skip;
	}

	[Fact]
	public void FlipGameShownByItsSceneStartsItselfAndItsSkipMovesTheSceneOn()
	{
		TestScene.Reset();
		// Registers a UIPanel prefab under the name "endscene", so a load of that name finds it
		// when the game ends.
		StandIn.RegisterPrefab("endscene", StandIn.NewPrefab("endscene").AddComponent<UIPanel>());
		var go = Inactive("Arbor MG");
		var manager = go.AddComponent<FlipMiniGameManager>();
		UIButton skip = SkipButton(go);
		// The test never calls Init or sets a mode itself; it only links the manager to the scene
		// controller.
		var scene = Inactive("Scene7_Benches");
		var search = scene.AddComponent<H2CommonTextSearchManager>();
		scene.AddComponent<Scene7_Benches_Controller>().flipManager = manager;
		scene.SetActive(true);
		StandIn.Frames(2);

		// Firing the search manager's collected-items action is what starts the game here. After
		// it, the root is active, the mode is MiniGame and Instance is this manager.
		search.actionWhenItemsCollected();
		StandIn.RunFor(2);
		Assert.True(go.activeSelf);
		Assert.Equal(GameMode.MiniGame, Globals.gm());
		Assert.Same(manager, FlipMiniGameManager.Instance);
		// A skip click one second in loads no level.
		TestScene.ClickOn(skip);
		StandIn.RunFor(1);
		Assert.Empty(StandIn.LoadedLevels);
		// After 75 more seconds, two skip clicks lead to the Credits level and back to Common
		// mode.
		StandIn.RunFor(75);
		TestScene.ClickOn(skip);
		TestScene.ClickOn(skip);
		StandIn.RunFor(3);

		Assert.Equal(GameMode.Common, Globals.gm());
		Assert.Equal(new[] { "Credits" }, StandIn.LoadedLevels);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void GearGameSkipRunsTheWinOnce()
	{
		TestScene.Reset();
		var go = Inactive("Fountain MG");
		var manager = go.AddComponent<GearGameManager>();
		UIButton skip = SkipButton(go);
		Globals.setgm(GameMode.MiniGame);
		go.SetActiveRecursively(true);
		manager.actionWhenWin = Win;
		manager.Init();

		// Init is called with no frames in between; 76 s then pass, and two skip clicks still give
		// a single win.
		StandIn.RunFor(76);
		TestScene.ClickOn(skip);
		TestScene.ClickOn(skip);

		Assert.Same(manager, GearGameManager.Instance);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}
}

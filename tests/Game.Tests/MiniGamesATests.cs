/*
 * Plays the second set of mini-games through their host scene controllers. H2SceneBuilder.Panel
 * makes a manager, Piece, CornerPiece and TestScene.Box add pieces with colliders, and
 * H2SceneBuilder.Host creates the host with a lambda that wires the manager in. Each builder then
 * swaps the manager's win action for a counter and lets frames pass before returning. Tests drag
 * between screen points of objects or world points, and click pieces. Several check a refused move
 * or a piece sent back. The old two-circle game is the exception: it is activated and initialized
 * directly.
 */
using System;
using UnityEngine;
using Xunit;

// The mini-games of issue 9, jobs 1-10: each started by its host scene (or as the engine starts it), played with
// clicks and drags on its pieces' colliders in MiniGame mode, to its win.
public class MiniGamesATests
{
	// The host's own win action is swapped for this counter once H2SceneBuilder.Host has started the game.
	int wins;

	/// <summary>
	/// Drags from one object's screen point to another's, with no step count given.
	/// </summary>
	static void Drag(GameObject from, GameObject to)
	{
		StandIn.Drag(StandIn.ScreenPointOf(from), StandIn.ScreenPointOf(to));
	}

	/// <summary>
	/// The drop target is given in world space and turned into a screen point through Camera.main.
	/// </summary>
	static void Drag(GameObject from, Vector3 toWorld)
	{
		StandIn.Drag(StandIn.ScreenPointOf(from), Camera.main.WorldToScreenPoint(toWorld));
	}

	// Alchemy on its scene: a slot a type in a row, the four base elements usable, two merge places above.
	AlchemyManager Alchemy()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<AlchemyManager>("alchemy");
		// Builds one slot and one element prefab for each SlotType value, in Enum.GetValues order.
		// Slot i sits at x -320 + 80*i on y -200.
		var types = (AlchemySlot.SlotType[])Enum.GetValues(typeof(AlchemySlot.SlotType));
		mg.alchemyElementPrefabs = new AlchemyElement[types.Length];
		mg.slots = new AlchemySlot[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			var prefab = StandIn.NewPrefab(types[i] + "Element");
			prefab.AddComponent<Animation>();
			prefab.AddComponent<MeshRenderer>();
			prefab.AddComponent<SpriteBase>();
			mg.alchemyElementPrefabs[i] = prefab.AddComponent<AlchemyElement>();
			mg.alchemyElementPrefabs[i].alchemyElementType = types[i];
			mg.slots[i] = H2SceneBuilder.Piece(types[i] + "Slot", mg, -320 + 80 * i, -200).AddComponent<AlchemySlot>();
			mg.slots[i].slotType = types[i];
			// Only the first four types start usable; the others, Diamond among them, stay hidden
			// until they are made.
			mg.slots[i].activeAtStart = i < 4;
		}
		mg.mergePosition1 = H2SceneBuilder.Piece("merge1", mg, -60, 100, 60).AddComponent<AlchemyMergePosition>();
		mg.mergePosition2 = H2SceneBuilder.Piece("merge2", mg, 60, 100, 60).AddComponent<AlchemyMergePosition>();
		mg.alchemyResult = H2SceneBuilder.Piece("result", mg, 0, 250).AddComponent<AnimatedAlchemyResult>();
		// The lambda wires the manager into the S8LLABZ host, which starts the game. The win
		// action is replaced right after, so only the counter sees the win.
		H2SceneBuilder.Host<S8LLABZ>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.Frame();
		return mg;
	}

	/// <summary>
	/// Indexes slots by the type's integer value. That matches the build order in Alchemy only
	/// while the enum's values run 0, 1, 2 … with no gaps.
	/// </summary>
	static GameObject Slot(AlchemyManager mg, AlchemySlot.SlotType type)
	{
		return mg.slots[(int)type].gameObject;
	}

	[Fact]
	public void AlchemyFiveMergesMakeTheDiamond()
	{
		var mg = Alchemy();
		Assert.False(Slot(mg, AlchemySlot.SlotType.Diamond).activeSelf);

		// Later pairs use products of earlier ones (Air and Fire make Beam, which the fourth pair
		// needs), so the merges must run in this order.
		var recipes = new[,] {
			{ AlchemySlot.SlotType.Air, AlchemySlot.SlotType.Fire }, { AlchemySlot.SlotType.Earth, AlchemySlot.SlotType.Water },
			{ AlchemySlot.SlotType.Fire, AlchemySlot.SlotType.Sand }, { AlchemySlot.SlotType.Water, AlchemySlot.SlotType.Beam },
			{ AlchemySlot.SlotType.Glass, AlchemySlot.SlotType.Energy } };
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(0, wins);
			// Dragging from a slot brings a new element from it onto a merge place; the 3 s wait
			// lets the merge finish before the next pair.
			Drag(Slot(mg, recipes[i, 0]), mg.mergePosition1.gameObject);
			Drag(Slot(mg, recipes[i, 1]), mg.mergePosition2.gameObject);
			StandIn.RunFor(3);
		}

		Assert.Equal(1, wins);
		Assert.True(mg.slots[(int)AlchemySlot.SlotType.Diamond].IsActive());
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void AlchemyElementDroppedElsewhereGoesAndAPairWithoutRecipeWaitsForAReplacement()
	{
		var mg = Alchemy();
		// Dropped at (0,-50), away from both merge places, the element is removed, leaving no
		// AlchemyElement in the scene.
		Drag(Slot(mg, AlchemySlot.SlotType.Air), new Vector3(0, -50, 0));
		StandIn.RunFor(1);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(AlchemyElement)));

		Drag(Slot(mg, AlchemySlot.SlotType.Air), mg.mergePosition1.gameObject);
		Drag(Slot(mg, AlchemySlot.SlotType.Earth), mg.mergePosition2.gameObject);
		// Air and Earth have no recipe, so Earth stays on merge place 2 and Beam stays hidden.
		StandIn.RunFor(3);
		Assert.Equal(AlchemySlot.SlotType.Earth, mg.mergePosition2.currentElement.alchemyElementType);
		Assert.False(Slot(mg, AlchemySlot.SlotType.Beam).activeSelf);
		// Fire dropped on the occupied place 2 replaces Earth. Air and Fire then make Beam, and
		// both elements are used up.
		Drag(Slot(mg, AlchemySlot.SlotType.Fire), mg.mergePosition2.gameObject);
		StandIn.RunFor(3);

		Assert.True(mg.slots[(int)AlchemySlot.SlotType.Beam].IsActive());
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(AlchemyElement)));
		Assert.Equal(0, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// Pipes on their scene: seven pipes from under tap A at (1,5) down, left along row 2 and down to (3,1) above
	// tap B; the last two start out of place, at (0,0) and (4,4).
	PipeManager Pipes()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<PipeManager>("pipes");
		// lu is the grid's top-left point; Indices2Position turns a (row, column) pair into the
		// point each pipe is placed at.
		mg.lu = new Vector2(-210, 175);
		mg.kranA = new GameObject("kranA");
		mg.kranB = new GameObject("kranB");
		mg.kranA.transform.parent = mg.kranB.transform.parent = mg.transform;
		mg.kranAParticles = new GameObject("kranAWater").AddComponent<ParticleEmitter>();
		mg.kranAParticles.transform.parent = mg.kranA.transform;
		var D = PipeObject.PipeDirection.Down; var U = PipeObject.PipeDirection.Up;
		var L = PipeObject.PipeDirection.Left; var R = PipeObject.PipeDirection.Right;
		// Path cells and their open ends: (1,5) up-down under tap A, (2,5) up-left, (2,4) and
		// (2,2) left-right, (2,3) the T with left, right and down, (2,1) right-down, and (3,1)
		// up-down above tap B.
		var cells = new[] { new[] { 1, 5 }, new[] { 2, 5 }, new[] { 2, 4 }, new[] { 2, 3 }, new[] { 2, 2 }, new[] { 2, 1 }, new[] { 3, 1 } };
		var ways = new[] { new[] { U, D }, new[] { U, L }, new[] { L, R }, new[] { L, R, D }, new[] { L, R }, new[] { R, D }, new[] { U, D } };
		var starts = new[] { cells[0], cells[1], cells[2], cells[3], cells[4], new[] { 0, 0 }, new[] { 4, 4 } };
		mg.pipes = new PipeObject[cells.Length];
		for (int i = 0; i < cells.Length; i++)
		{
			Vector2 at = mg.Indices2Position(starts[i][0], starts[i][1]);
			var pipe = mg.pipes[i] = H2SceneBuilder.CornerPiece("pipe" + i, mg, at.x, at.y, 70).AddComponent<PipeObject>();
			pipe.index = i;
			pipe.row = starts[i][0];
			pipe.column = starts[i][1];
			pipe.pipeDirections = ways[i];
			// Only pipe 3 is typed as a T; every other pipe gets Horizontal_Pipe, while its open
			// ends come from pipeDirections.
			pipe.pipeType = i == 3 ? PipeObject.PipeObjectType.T_Pipe : PipeObject.PipeObjectType.Horizontal_Pipe;
			pipe.water1 = new GameObject("water" + i).AddComponent<ParticleEmitter>();
			pipe.water1.transform.parent = pipe.transform;
		}
		H2SceneBuilder.Host<S8LBZ>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.Frame();
		return mg;
	}

	[Fact]
	public void PipesDraggedIntoPlaceLeadTheWaterFromTapAToTapB()
	{
		var mg = Pipes();

		// The drop point is the pipe's place point plus (35,-35), half a 70 px piece right and
		// down, so it lands inside cell (2,1).
		Drag(mg.pipes[5].gameObject, (Vector3)mg.Indices2Position(2, 1) + new Vector3(35, -35));
		StandIn.RunFor(2);
		// With pipe 6 still at (4,4), the water cannot yet reach tap B.
		Assert.Equal(0, wins);
		Drag(mg.pipes[6].gameObject, (Vector3)mg.Indices2Position(3, 1) + new Vector3(35, -35));
		StandIn.RunFor(2);

		Assert.True(mg.pipes[6].InPos(3, 1));
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void PipesLoseTheirWaterWhenAPipeWithoutAnUpEndIsLeftOnTheStartCell()
	{
		var mg = Pipes();
		Drag(mg.pipes[5].gameObject, (Vector3)mg.Indices2Position(2, 1) + new Vector3(35, -35));
		StandIn.RunFor(2);
		// With pipe 5 in place, the water reaches the T pipe 3.
		Assert.True(mg.pipes[3].water1.gameObject.activeSelf);

		// Pipe 5, open only to the right and down, is dropped on the cell under tap A, and pipe 0
		// is moved off to (0,0). With no up end under tap A, pipe 3 runs dry.
		Drag(mg.pipes[5].gameObject, (Vector3)mg.Indices2Position(1, 5) + new Vector3(35, -35));
		StandIn.RunFor(2);
		Drag(mg.pipes[0].gameObject, (Vector3)mg.Indices2Position(0, 0) + new Vector3(35, -35));
		StandIn.RunFor(2);

		Assert.True(mg.pipes[0].InPos(0, 0));
		Assert.False(mg.pipes[3].water1.gameObject.activeSelf);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void PipeDroppedOnATapCellOrOffTheGridGoesBack()
	{
		var mg = Pipes();
		Vector2 home = mg.Indices2Position(4, 4);

		// (0,5) is tap A's cell, above (1,5); the drop there is refused and the pipe stays at
		// (4,4).
		Drag(mg.pipes[6].gameObject, (Vector3)mg.Indices2Position(0, 5) + new Vector3(35, -35));
		StandIn.RunFor(2);
		Assert.True(mg.pipes[6].InPos(4, 4));
		// (2,7) lies off the grid, so the pipe goes back and its local position matches home
		// exactly.
		Drag(mg.pipes[6].gameObject, (Vector3)mg.Indices2Position(2, 7) + new Vector3(35, -35));
		StandIn.RunFor(2);

		Assert.True(mg.pipes[6].InPos(4, 4));
		Assert.Equal(new Vector3(home.x, home.y, 0), mg.pipes[6].transform.localPosition);
		Assert.Equal(0, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// The magic square on its scene: 100 px cells, rows 1 5 9 / 2 6 7 / 3 4 8 sum to 15; 5 and 4, 9 and 8 start swapped.
	MagicSquareManager MagicSquare()
	{
		TestScene.ResetIn("Scene7_Garage");
		var mg = H2SceneBuilder.Panel<MagicSquareManager>("magicSquare");
		mg.LUPoint = new Vector2(-150, 150);
		mg.cellWidth = 100;
		// Read row by row, the start puts 4 at (0,1) and 5 at (2,1), 8 at (0,2) and 9 at (2,2).
		var start = new[] { 1, 4, 8, 2, 6, 7, 3, 5, 9 };
		mg.numbers = new MagicSquareNumber[9];
		for (int i = 0; i < 9; i++)
		{
			// i / 3 is the row and i % 3 the column; for example, i = 7 gives (2,1).
			Vector2 at = mg.IndicesInPosition(i / 3, i % 3);
			var n = mg.numbers[i] = H2SceneBuilder.CornerPiece("n" + start[i], mg, at.x, at.y, 100).AddComponent<MagicSquareNumber>();
			n.row = i / 3;
			n.column = i % 3;
			n.number = start[i];
		}
		H2SceneBuilder.Host<UniversalController>(h => h.scene7_Garage_MiniGame_Manager = mg);
		// actionWhenWhinOccured is this manager's win action, replaced here by the counter.
		mg.actionWhenWhinOccured = () => wins++;
		StandIn.RunFor(0.5f);
		return mg;
	}

	[Fact]
	public void MagicSquareSwapsUntilEachRowSumsToFifteen()
	{
		var mg = MagicSquare();
		Func<int, GameObject> number = k => Array.Find(mg.numbers, n => n.number == k).gameObject;

		// Dropping one number on another swaps them. After the first swap row 0 is 1+5+8 = 14, so
		// no win; after the second, 1+5+9 and 3+4+8 both make 15.
		Drag(number(4), number(5));
		StandIn.RunFor(0.5f);
		Assert.Equal(0, wins);
		Drag(number(8), number(9));
		StandIn.RunFor(0.5f);

		Assert.True(mg.ValidateRows());
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void MagicSquareNumberDroppedOnAMovingNumberGoesBack()
	{
		var mg = MagicSquare();
		Func<int, MagicSquareNumber> number = k => Array.Find(mg.numbers, n => n.number == k);

		// Dropping 5 on 4 swaps them, so 4 starts sliding toward (2,1).
		Drag(number(5).gameObject, number(4).gameObject);
		// 9 dropped on 4 at once, while 4 still slides to the cell 5 left
		StandIn.Drag(StandIn.ScreenPointOf(number(9).gameObject), StandIn.ScreenPointOf(number(4).gameObject), 1);
		StandIn.RunFor(0.5f);

		// 9 keeps (2,2) and 4 still reaches (2,1): the drop on a number that is still moving is
		// refused.
		Assert.Equal(new[] { 2, 2 }, new[] { number(9).row, number(9).column });
		Assert.Equal(new[] { 2, 1 }, new[] { number(4).row, number(4).column });
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void PictureShiftRowsAndColumnsBackIntoPlace()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<PictureMiniGameManager>("picture");
		mg.gridSize = 2;
		mg.cellSize = 100;
		mg.startPosition = new Vector3(-100, 100, 0);
		// row 0 shifted right, then column 1 shifted down
		var starts = new[] { new[] { 1, 1 }, new[] { 0, 0 }, new[] { 1, 0 }, new[] { 0, 1 } };
		for (int i = 0; i < 4; i++)
		{
			var cell = new GameObject("cell" + i).AddComponent<PictureCell>();
			cell.transform.parent = mg.transform;
			cell.finalRow = i / 2;
			cell.finalColumn = i % 2;
			cell.row = starts[i][0];
			cell.column = starts[i][1];
		}
		// Undoing runs in reverse: column 1 up, then row 0 left.
		var up = H2SceneBuilder.Piece("col1Up", mg, 50, 200).AddComponent<PictureCellMover>();
		up.col = 1;
		up.moverType = PictureCellMover.MoverType.VerticalUp;
		var left = H2SceneBuilder.Piece("row0Left", mg, -200, 50).AddComponent<PictureCellMover>();
		left.row = 0;
		left.moverType = PictureCellMover.MoverType.HorizontalLeft;
		H2SceneBuilder.Host<Scene61_Park_InHut_Controller>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.Frame();

		// Clicks take effect at once, with no frame run in between; the win is counted right after
		// the second click.
		TestScene.ClickOn(up);
		Assert.Equal(0, wins);
		TestScene.ClickOn(left);

		Assert.Equal(1, wins);
		Assert.Equal(GameMode.Common, Globals.gm());
		Assert.Empty(StandIn.Exceptions);
	}

	// Tower of Hanoi on Scene17_Table: a small and a big disk stacked on column 0 of three.
	HanoiGameManager Hanoi()
	{
		TestScene.ResetIn("Scene17_Table");
		var mg = H2SceneBuilder.Panel<HanoiGameManager>("hanoi");
		mg.columnBaseLocalPoints = new Vector3[3];
		mg.columnColliders = new Collider[3];
		for (int i = 0; i < 3; i++)
		{
			// Column i has its base at local (-200 + 200*i, -100) and a 150 x 250 collider centred
			// at the same x.
			mg.columnBaseLocalPoints[i] = new Vector3(-200 + 200 * i, -100, 0);
			var column = TestScene.Box("column" + i, -200 + 200 * i, 0, 150, mg.transform);
			column.GetComponent<BoxCollider>().size = new Vector3(150, 250, 1);
			column.transform.position = new Vector3(column.transform.position.x, 0, 5);
			mg.columnColliders[i] = column.GetComponent<Collider>();
		}
		mg.disks = new HanoiDisk[2];
		for (int i = 0; i < 2; i++)
		{
			// Both disks start at x -200 on column 0. Disk 0 is the small one (60 wide, size 1)
			// and disk 1 the big one (100 wide, size 2), each 20 high.
			var disk = H2SceneBuilder.Piece(i == 0 ? "small" : "big", mg, -200, 0, 60 + 40 * i);
			disk.GetComponent<BoxCollider>().size = new Vector3(60 + 40 * i, 20, 1);
			disk.GetComponent<SpriteBase>().height = 20;
			mg.disks[i] = disk.AddComponent<HanoiDisk>();
			mg.disks[i].size = i + 1;
		}
		H2SceneBuilder.Host<Scene15_Table_Controller>(h => h.sc17_table_mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.RunFor(0.5f);
		return mg;
	}

	/// <summary>
	/// Drags the disk to a world point, then waits 0.5 s for it to settle.
	/// </summary>
	void MoveDisk(HanoiGameManager mg, int disk, Vector3 toWorld)
	{
		Drag(mg.disks[disk].gameObject, toWorld);
		StandIn.RunFor(0.5f);
	}

	[Fact]
	public void TowerOfHanoiMovedOffTheFirstColumn()
	{
		var mg = Hanoi();

		// Three moves: small to column 1, big to column 2, then small onto big on column 2, which
		// wins.
		MoveDisk(mg, 0, mg.columnColliders[1].transform.position);
		MoveDisk(mg, 1, mg.columnColliders[2].transform.position);
		Assert.Equal(0, wins);
		MoveDisk(mg, 0, mg.columnColliders[2].transform.position);

		Assert.Equal(2, mg.disks[0].currentColumn);
		Assert.True(mg.disks[0].transform.localPosition.y > mg.disks[1].transform.localPosition.y);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TowerOfHanoiRefusesABigDiskOnASmallerOne()
	{
		var mg = Hanoi();
		MoveDisk(mg, 0, mg.columnColliders[1].transform.position);

		// Big dropped on column 1, where small now lies, is refused: it stays on column 0 at x
		// -200. It then goes to the free column 2.
		MoveDisk(mg, 1, mg.columnColliders[1].transform.position);
		Assert.Equal(0, mg.disks[1].currentColumn);
		Assert.Equal(-200, mg.disks[1].transform.position.x, 3);
		MoveDisk(mg, 1, mg.columnColliders[2].transform.position);

		Assert.Equal(2, mg.disks[1].currentColumn);
		Assert.Equal(0, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TowerOfHanoiDiskDroppedOutsideTheColumnsCannotLaterBePulledFromUnderASmallerOne()
	{
		var mg = Hanoi();
		MoveDisk(mg, 0, mg.columnColliders[1].transform.position);
		// Dropped at (0,300), above the columns, big stays on column 0.
		MoveDisk(mg, 1, new Vector3(0, 300, 0));
		Assert.Equal(0, mg.disks[1].currentColumn);
		// Small goes back to column 0, on top of big.
		MoveDisk(mg, 0, mg.columnColliders[0].transform.position);
		Assert.Equal(0, mg.disks[0].currentColumn);

		// Big now lies under small, so the move to column 2 is refused and big stays on column 0.
		MoveDisk(mg, 1, mg.columnColliders[2].transform.position);

		Assert.Equal(0, mg.disks[1].currentColumn);
		Assert.Equal(0, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// The spider web on its scene: three places in a row; object i starts on place i and belongs on winPlaces[i].
	WebObject[] Web(params int[] winPlaces)
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<WebManager>("web");
		for (int i = 0; i < 3; i++)
		{
			// Place i sits at x -200 + 200*i with index i.
			var position = TestScene.Box<WebPosition>("position" + i, -200 + 200 * i, 0, 100, mg.transform);
			position.transform.position = new Vector3(-200 + 200 * i, 0, 5);
			position.index = i;
		}
		var objects = new WebObject[winPlaces.Length];
		for (int i = 0; i < objects.Length; i++)
		{
			// Objects are built off the places at (0,-200); after setup, object 0 is found at x
			// -200, on its place 0.
			objects[i] = H2SceneBuilder.Piece("object" + i, mg, 0, -200, 80).AddComponent<WebObject>();
			objects[i].currentPositionIndex = i;
			objects[i].winPositionIndex = winPlaces[i];
			var link = new GameObject("link" + i);
			link.transform.parent = objects[i].transform;
			link.AddComponent<MeshRenderer>();
			link.AddComponent<WebLink>().direction = WebLink.LinkDirection.RightUp;
		}
		H2SceneBuilder.Host<sc61_cemetery_zoom3_controller>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.RunFor(0.5f);
		return objects;
	}

	[Fact]
	public void SpiderWebObjectsDraggedOntoTheirPlaces()
	{
		var objects = Web(1, 2, 0);
		Assert.Equal(-200, objects[0].transform.position.x, 3);

		// The end state matches a swap at each drop. Object 0 to place 1 sends object 1 to place
		// 0; object 1 to place 2 then sends object 2 to place 0, giving 1, 2, 0.
		Drag(objects[0].gameObject, new Vector3(0, 0, 0));
		StandIn.RunFor(0.5f);
		Assert.Equal(0, wins);
		Drag(objects[1].gameObject, new Vector3(200, 0, 0));
		StandIn.RunFor(0.5f);

		Assert.Equal(new[] { 1, 2, 0 }, Array.ConvertAll(objects, o => o.currentPositionIndex));
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void SpiderWebObjectDroppedOffThePlacesGoesBackAndOneDroppedOnAFreePlaceWins()
	{
		var objects = Web(2, 1);

		// (0,200) is off every place, so object 0 goes back to place 0 at x -200.
		Drag(objects[0].gameObject, new Vector3(0, 200, 0));
		StandIn.RunFor(0.5f);
		Assert.Equal(0, objects[0].currentPositionIndex);
		Assert.Equal(-200, objects[0].transform.position.x, 3);
		Assert.Equal(0, wins);
		// Place 2 is free, and object 1 already sits on its place 1, so this drop wins.
		Drag(objects[0].gameObject, new Vector3(200, 0, 0));
		StandIn.RunFor(0.5f);

		Assert.Equal(2, objects[0].currentPositionIndex);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// The frogs on their scene: three places 100 px apart and the reset button.
	TranslateMiniGameManager Frogs()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<TranslateMiniGameManager>("frogs");
		mg.translatePositions = new TranslatePosition[3];
		for (int i = 0; i < 3; i++)
		{
			var position = mg.translatePositions[i] = new GameObject("position" + i).AddComponent<TranslatePosition>();
			position.transform.parent = mg.transform;
			// Places at x -100, 0 and 100, each 100 square.
			position.transform.position = new Vector3(-100 + 100 * i, 0, 0);
			position.positionIndex = i;
			position.width = position.height = 100;
		}
		// a frog going right on the left end, one going left on the right end, the middle free
		var right = H2SceneBuilder.Piece("toRight", mg, -100, -200, 60).AddComponent<TranslateObject>();
		// The right-going frog keeps the default move type and defaultIndex; the left one is set
		// to ToLeft, starting at index 2.
		var left = H2SceneBuilder.Piece("toLeft", mg, 100, -200, 60).AddComponent<TranslateObject>();
		left.moveType = TranslateObject.MoveType.ToLeft;
		left.defaultIndex = 2;
		mg.translateObjects = new[] { right, left };
		TestScene.Box<UIButton>("reset", 0, 250, 60, mg.transform);
		H2SceneBuilder.Host<S8LLIB>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.RunFor(2);
		return mg;
	}

	[Fact]
	public void FrogsLeapPastEachOtherAfterTheResetButton()
	{
		var mg = Frogs();
		TranslateObject right = mg.translateObjects[0], left = mg.translateObjects[1];
		var reset = GameObject.Find("reset");
		Assert.Equal(-100, right.transform.position.x, 3);

		// A click moves the right frog one place onto the free middle at x 0; reset then brings it
		// back and frees the middle again.
		TestScene.ClickOn(right);
		StandIn.RunFor(1);
		Assert.Equal(0, right.transform.position.x, 3);
		TestScene.ClickOn(reset);
		StandIn.RunFor(2);
		Assert.Equal(-100, right.transform.position.x, 3);
		Assert.True(mg.translatePositions[1].isEmpty);

		// right steps to the middle, left jumps over it to -100, then right steps on to 100, so
		// the two end up swapped.
		foreach (var frog in new[] { right, left, right })
		{
			Assert.Equal(0, wins);
			TestScene.ClickOn(frog);
			StandIn.RunFor(1);
		}

		Assert.Equal(new[] { 100f, -100f }, new[] { right.transform.position.x, left.transform.position.x });
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void FrogSetInItsDefaultIndexAfterABlockedClickGoesBack()
	{
		var right = Frogs().translateObjects[0];
		TestScene.ClickOn(right);
		StandIn.RunFor(1);
		// The second click is blocked: from the middle, the next place holds the left frog and
		// there is no place beyond to jump to, so it stays at x 0.
		TestScene.ClickOn(right);
		StandIn.RunFor(1);
		Assert.Equal(0, right.transform.position.x, 3);

		// SetInDefaultIndex(0) puts the frog back on place 0 at x -100.
		right.SetInDefaultIndex(0);
		StandIn.RunFor(1);

		Assert.Equal(-100, right.transform.position.x, 3);
		Assert.Empty(StandIn.Exceptions);
	}

	// The sliding door on its scene: a 5x5 grid of 80 px cells with pillars in rows 1 and 3, one block at (0, column).
	DoorMovableObject Door(int column)
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<DoorMiniGameManager>("door");
		// 80 px cells from (-200, 200), with row r at y 200 - 80r.
		mg.startLocalPoint = new Vector3(-200, 200, 0);
		mg.cellWidth = 80;
		var block = H2SceneBuilder.CornerPiece("block", mg, -200 + 80 * column, 200, 80).AddComponent<DoorMovableObject>();
		block.column = column;
		// The block starts on row 0 and must reach row 2.
		block.finalRow = 2;
		mg.doorObjects = new[] { block };
		H2SceneBuilder.Host<S61CGZ1>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.RunFor(0.5f);
		return block;
	}

	[Fact]
	public void SlidingDoorBlockSlidDownToItsRow()
	{
		var block = Door(1);
		var mg = block.manager;

		for (int row = 1; row <= 2; row++)
		{
			Assert.Equal(0, wins);
			// The target is half a cell right and one and a half cells down from the block's
			// point, inside the next row. Each drag moves the block one row, to y 120 and then 40.
			Drag(block.gameObject, block.transform.position + new Vector3(40, -120, 0));
			StandIn.RunFor(0.5f);
			Assert.Equal(row, block.row);
			Assert.Equal(200 - 80 * row, block.transform.position.y, 3);
		}

		// The manager's positions grid marks the block's final cell (2,1) as Filled.
		Assert.Equal(CellPosition.PositionMode.Filled, mg.positions[2, 1].mode);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void SlidingDoorBlockStopsAtAPillar()
	{
		var block = Door(0);

		// In column 0 the block is stopped by a pillar and stays on row 0 at (-200, 200).
		Drag(block.gameObject, block.transform.position + new Vector3(40, -120, 0));
		StandIn.RunFor(0.5f);

		Assert.Equal(0, block.row);
		Assert.Equal(new Vector3(-200, 200, 0), block.transform.position);
		Assert.Equal(0, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	// The two-circle game, old version: nothing in the game hosts it, so the test starts it as the sideboard scene
	// starts the new one. A red part on the left of the left circle, a green one on its top; 60 frames a second.
	CircleManager Circles()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<CircleManager>("circles");
		mg.btn180 = TestScene.Box<UIButton>("btn180", -300, -250, 40, mg.transform);
		mg.btn90 = TestScene.Box<UIButton>("btn90", 300, -250, 40, mg.transform);
		// Red at (-225, 0) and green at (-125, 100).
		mg.circleParts = new[] { H2SceneBuilder.Piece("red", mg, -225, 0, 30).AddComponent<CirclePart>(), H2SceneBuilder.Piece("green", mg, -125, 100, 30).AddComponent<CirclePart>() };
		mg.circleParts[1].type = CirclePart.CircleType.Green;
		Globals.setgm(GameMode.MiniGame);
		// Started directly in the host order: mode, activation, win action, then Initialize.
		mg.gameObject.SetActiveRecursively(true);
		mg.actionWhenWin = () => wins++;
		mg.Initialize();
		return mg;
	}

	/// <summary>
	/// Clicks the button, then runs 8 s at 60 frames a second, long enough for the turn to
	/// complete.
	/// </summary>
	static void Press(UIButton button)
	{
		TestScene.ClickOn(button);
		StandIn.RunFor(8, 1 / 60f);
	}

	[Fact]
	public void TwoCirclesOldVersionTurnedUntilRedAndGreenAreOnOppositeSides()
	{
		var mg = Circles();

		Press(mg.btn180);
		Assert.Equal(0, wins);
		Press(mg.btn90);

		// Compared rounded to whole units.
		Assert.Equal(125, mg.circleParts[0].transform.position.x, 0);
		Assert.Equal(-125, mg.circleParts[1].transform.position.x, 0);
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TwoCirclesOldVersionHalfTurnTwiceBringsThePartsBackToTheirSlots()
	{
		var mg = Circles();

		Press(mg.btn180);
		Press(mg.btn180);

		Vector3 red = mg.circleParts[0].transform.position;
		// Two half turns of the left circle bring red back within 0.1 of its start (-225, 0), and
		// nothing is won.
		Assert.True((red - new Vector3(-225, 0, 0)).magnitude < 0.1f, "red part at " + red);
		Assert.Equal(0, wins);
	}

	[Fact]
	public void LightsOutLidsAllClosedByClicks()
	{
		TestScene.Reset();
		var mg = H2SceneBuilder.Panel<S61MGManager>("lids");
		// Two 1x1 textures, told apart by reference, stand for a lid's open and closed look.
		Texture2D open = new Texture2D(1, 1), closed = new Texture2D(1, 1);
		// open: what a click on lid 0 and one on lid 9 each toggle (the lid and its neighbours)
		var startOpen = new[] { 0, 1, 3, 4, 5, 6, 8, 9 };
		mg.objects = new S61MGObject[10];
		for (int i = 0; i < 10; i++)
		{
			// Lids lie in two rows of five, 100 apart: lid i at x -250 + 100*(i % 5), in row i /
			// 5.
			var lid = mg.objects[i] = H2SceneBuilder.Piece("lid" + i, mg, -250 + 100 * (i % 5), 100 - 100 * (i / 5)).AddComponent<S61MGObject>();
			lid.index = i;
			lid.openTexture = open;
			lid.closeTexture = closed;
			lid.stateWhenInit = Array.IndexOf(startOpen, i) >= 0 ? S61MGObject.State.Open : S61MGObject.State.Close;
		}
		H2SceneBuilder.Host<Scene61_Crypt_Fence_Zoom1_Controller>(h => h.mg_manager = mg);
		mg.actionWhenWin = () => wins++;
		StandIn.Frame();
		// After one frame, lid 0's material already shows the open texture, so the start states
		// are applied when the game starts.
		Assert.Same(open, mg.objects[0].renderer.material.GetTexture("_MainTex"));

		// Counting diagonal neighbours too, lid 0 toggles 0, 1, 5, 6 and lid 9 toggles 9, 8, 4, 3.
		// Together these are exactly the open set, so two clicks close every lid.
		TestScene.ClickOn(mg.objects[0]);
		Assert.Equal(0, wins);
		TestScene.ClickOn(mg.objects[9]);

		Assert.All(mg.objects, lid => Assert.Same(closed, lid.renderer.material.GetTexture("_MainTex")));
		Assert.Equal(1, wins);
		Assert.Empty(StandIn.Exceptions);
	}
}

using UnityEngine;

/// <summary>
/// Sliding blocks ("unblock"): the child Blocks slide along their axis on a grid
/// of numRows x numColumns cells; the especial block leaves through outPosition, and that wins.
/// The grid and its blocks share one space (LUPoint is in it), so keep the grid's transform plain.
/// </summary>
public class BlockMiniGameManager : MonoBehaviour {

	#region fields

	/// <summary>Top-left corner of the grid, in the blocks' parent space.</summary>
	public Vector3 LUPoint;
	public float blockSize = 50;
	public int numRows = 6;
	public int numColumns = 6;

	/// <summary>The exit: the cell just outside the wall that the especial block may enter.</summary>
	public CellPosition outPosition;

	/// <summary>True while a block is dragged (one at a time).</summary>
	[HideInInspector]
	public bool isMoving;

	public H2Action actionWhenWin;

	Block[] blocks;
	bool won;

	#endregion

	#region properties

	public static BlockMiniGameManager Instance {
		get {
			if (!_instance)
				_instance = FindObjectOfType(typeof(BlockMiniGameManager)) as BlockMiniGameManager;
			return _instance;
		}
	}

	#endregion

	#region methods

	public void Init () {
		_instance = this;
		isMoving = false;
		won = false;
		blocks = GetComponentsInChildren<Block>();
		for (int i = 0; i < blocks.Length; i++)
			blocks[i].SetInPosition();

		H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
		if (timer) {
			timer.actionWhenTimePassed = new H2Action( () => {
				if (actionWhenWin != null) actionWhenWin();
			});
			timer.StartTimer();
		}
	}

	public CellPosition WorldPointToCellPosition (Vector3 point) {
		Vector3 p = transform.InverseTransformPoint(point);
		int row = Mathf.FloorToInt((LUPoint.y - p.y) / blockSize);
		int col = Mathf.FloorToInt((p.x - LUPoint.x) / blockSize);
		return new CellPosition(row, col);
	}

	/// <summary>True when the point is outside the grid or on a cell of another block.</summary>
	public bool WorldPointInInvalidBlocks (Block block, Vector3 point) {
		CellPosition cell = WorldPointToCellPosition(point);
		if (cell.row < 0 || cell.row >= numRows || cell.column < 0 || cell.column >= numColumns)
			return true;
		for (int i = 0; i < blocks.Length; i++) {
			if (blocks[i] != block && blocks[i].CellPositions.Contains(cell))
				return true;
		}
		return false;
	}

	/// <summary>The especial block reached the exit: the game is won (once).</summary>
	public void Win () {
		if (won) return;
		won = true;
		if (actionWhenWin != null) actionWhenWin();
	}

	#endregion

	#region instance

	static BlockMiniGameManager _instance;

	#endregion
}

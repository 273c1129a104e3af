using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tangram on a square grid: the child GeometricFigures are dragged and turned
/// until the cells they cover, with their weights, are the target cells.
/// </summary>
public class FiguresMiniGameManager : MonoBehaviour {

	#region fields

	/// <summary>World point of the grid's top-left corner.</summary>
	public Vector3 LUPoint;
	public float squareSize = 40;

	/// <summary>The silhouette to fill: row, column and weight of every cell (set in the scene).</summary>
	public CellPosition[] targetCells;

	GeometricFigure[] figures;

	public H2Action actionWhenWin;

	#endregion

	#region properties

	public static FiguresMiniGameManager Instance {
		get {
			if (!_instance)
				_instance = FindObjectOfType(typeof(FiguresMiniGameManager)) as FiguresMiniGameManager;
			return _instance;
		}
	}

	#endregion

	#region methods

	public void Init () {
		_instance = this;
		figures = GetComponentsInChildren<GeometricFigure>();
		for (int i = 0; i < figures.Length; i++) {
			figures[i].Initialize();
			figures[i].SetInPosition();
		}

		H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
		if (timer) {
			timer.actionWhenTimePassed = new H2Action( () => {
				if (actionWhenWin != null) actionWhenWin();
			});
			timer.StartTimer();
		}
	}

	public CellPosition ConvertWorldPointToCellPoint (Vector3 point) {
		int row = Mathf.FloorToInt((LUPoint.y - point.y) / squareSize);
		int col = Mathf.FloorToInt((point.x - LUPoint.x) / squareSize);
		return new CellPosition(row, col);
	}

	public Vector3 CellPositionToWorldPoint (CellPosition cp) {
		return new Vector3(LUPoint.x + cp.column * squareSize, LUPoint.y - cp.row * squareSize, LUPoint.z);
	}

	public bool IsWin () {
		if (figures == null || targetCells == null) return false;
		List<CellPosition> left = new List<CellPosition>(targetCells);
		for (int i = 0; i < figures.Length; i++) {
			List<CellPosition> cells = figures[i].cellPositions;
			if (cells == null) return false;
			for (int s = 0; s < cells.Count; s++) {
				int found = left.FindIndex(t => t == cells[s] && t.weight == cells[s].weight);
				if (found < 0) return false;
				left.RemoveAt(found);
			}
		}
		return left.Count == 0;
	}

	#endregion

	#region instance

	static FiguresMiniGameManager _instance;

	#endregion
}

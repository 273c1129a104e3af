/*
 * Runs a 3-by-3 board puzzle with two black and two white figures that move by knight-style jumps.
 * Init stores a hard-coded local point for each cell, sends every figure to the cell in its row
 * and column, and starts an optional timer. MoveInPosition keeps each figure's row, column and
 * currentPosition in step with the ChessPosition isEmpty flags. GetAllowedPositions lists a
 * figure's jump targets. ValidateToWin fires actionWhenWin once both blacks stand on the column-2
 * corners and both whites on the column-0 corners.
 */
using UnityEngine;

public class SimpleChessManager : MonoBehaviour {

	private static SimpleChessManager _instance;
	public static SimpleChessManager Instance {
		get {
			if(!_instance)
				_instance = FindObjectOfType(typeof(SimpleChessManager)) as SimpleChessManager;
			return _instance;
		}
	}

	public ChessFigure[] blackFigures;
	public ChessFigure[] whiteFigures;
	/// <summary>
	/// Indexed [row, col]; the z value differs per row.
	/// </summary>
	public Vector3[,] fieldPositions;
	public ChessPosition[] chessPositions;
	public H2Action actionWhenWin;

	public void Init () {
		_instance = FindObjectOfType(typeof(SimpleChessManager)) as SimpleChessManager;
		// The cell points are fixed here rather than derived from a spacing, so moving the board
		// art means editing these values.
		fieldPositions = new Vector3[3, 3];

		fieldPositions [0,0] = new Vector3 (-128, 136, -1);
		fieldPositions [0,1] = new Vector3 (5, 138, -1);
		fieldPositions [0,2] = new Vector3 (138, 141, -1);
		fieldPositions [1,0] = new Vector3 (-126, 5, -2);
		fieldPositions [1,1] = new Vector3 (6, 6, -2);
		fieldPositions [1,2] = new Vector3 (136, 6, -2);
		fieldPositions [2,0] = new Vector3 (-128, -125, -3);
		fieldPositions [2,1] = new Vector3 (6, -123, -3);
		fieldPositions [2,2] = new Vector3 (138, -126, -3);

		// withAnimation is true even for the start layout, so figures glide for 0.3 seconds from
		// wherever they sit in the scene.
		for (int i = 0; i < blackFigures.Length; i++) {
			MoveInPosition (blackFigures[i], blackFigures[i].row, blackFigures[i].column, true);
		}

		for (int i = 0; i < whiteFigures.Length; i++) {
			MoveInPosition (whiteFigures[i], whiteFigures[i].row, whiteFigures[i].column, true);
		}

		// If a timer child exists, its expiry fires the same actionWhenWin as solving the puzzle.
		H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
		if (timer) {
			timer.actionWhenTimePassed = new H2Action( () => {
				if (actionWhenWin != null) actionWhenWin();
			});
			timer.StartTimer();
		}
	}

	public void Awake () {
		Init();
	}

	/// <summary>
	/// Whether animated or not, the bookkeeping below applies at once: the old ChessPosition is
	/// freed before the new one is marked occupied. GetChessPosition must find (row, col) in
	/// chessPositions.
	/// </summary>
	public void MoveInPosition (ChessFigure cf, int row, int col, bool withAnimation) {

		if (withAnimation) {

			AnimationClip clip = cf.animation.GetClip(cf.name + "_clip");
			if (clip) cf.animation.RemoveClip (clip);
			
			// Ease-in-out curves over 0.3 seconds, including z, so the figure takes on the target
			// row's depth.
			AnimationCurve xcurve = AnimationCurve.EaseInOut(0, cf.transform.localPosition.x , 0.3f, fieldPositions[row, col].x);
			AnimationCurve ycurve = AnimationCurve.EaseInOut(0, cf.transform.localPosition.y , 0.3f, fieldPositions[row, col].y);
			AnimationCurve zcurve = AnimationCurve.EaseInOut(0, cf.transform.localPosition.z , 0.3f, fieldPositions[row, col].z);
			
			clip = new AnimationClip();
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
			
			cf.animation.AddClip(clip, cf.name + "_clip");
			cf.animation.Play(cf.name + "_clip");

		} else {
			cf.transform.localPosition = fieldPositions[row, col];
		}
		
		
		
		cf.row = row;
		cf.column = col;
		// On first placement currentPosition is unset, so there is nothing to free.
		if (cf.currentPosition) cf.currentPosition.isEmpty = true;
		cf.currentPosition = GetChessPosition(row, col);
		cf.currentPosition.isEmpty = false;
	}

	/// <summary>
	/// Returns the knight jumps that stay on the board from each edge cell; the centre (1,1) has
	/// none. The list isn't filtered by isEmpty, so callers must skip occupied cells. Example: from
	/// (0,1) the targets are (2,0) and (2,2).
	/// </summary>
	public System.Collections.Generic.List<ChessPosition> GetAllowedPositions (ChessFigure figure) {
		System.Collections.Generic.List<ChessPosition> positions = new System.Collections.Generic.List<ChessPosition> ();
		if (figure.row == 0 && figure.column == 0) {
			positions.Add(GetChessPosition(1, 2));
			positions.Add(GetChessPosition(2, 1));
		}
		if (figure.row == 0 && figure.column == 1) {
			positions.Add(GetChessPosition(2, 0));
			positions.Add(GetChessPosition(2, 2));
		}
		if (figure.row == 0 && figure.column == 2) {
			positions.Add(GetChessPosition(1, 0));
			positions.Add(GetChessPosition(2, 1));
		}
		if (figure.row == 1 && figure.column == 0) {
			positions.Add(GetChessPosition(0, 2));
			positions.Add(GetChessPosition(2, 2));
		}
		if (figure.row == 1 && figure.column == 1) {

		}
		if (figure.row == 1 && figure.column == 2) {
			positions.Add(GetChessPosition(2, 0));
			positions.Add(GetChessPosition(0, 0));
		}
		if (figure.row == 2 && figure.column == 0) {
			positions.Add(GetChessPosition(0, 1));
			positions.Add(GetChessPosition(1, 2));
		}
		if (figure.row == 2 && figure.column == 1) {
			positions.Add(GetChessPosition(0, 0));
			positions.Add(GetChessPosition(0, 2));
		}
		if (figure.row == 2 && figure.column == 2) {
			positions.Add(GetChessPosition(1, 0));
			positions.Add(GetChessPosition(0, 1));
		}

		return positions;
	}

	/// <summary>
	/// Linear search by coordinates; returns null if chessPositions has no such cell.
	/// </summary>
	public ChessPosition GetChessPosition (int row, int col) {
		for (int i = 0; i < chessPositions.Length; i++) {
			if (chessPositions[i].row == row 
			    && chessPositions[i].col == col) return chessPositions[i];
		}
		return null;
	}

	public void SetDefaultsColors () {
		for (int i = 0; i < chessPositions.Length; i++) {
			chessPositions[i].SetColor(chessPositions[i].normalColor);
		}
	}

	/// <summary>
	/// The nested ifs act as one AND over four conditions. Only the first two figures of each array
	/// are checked, and each may stand on either of its two target cells.
	/// </summary>
	public void ValidateToWin () {
		if (blackFigures[0].InPosition (0, 2) || blackFigures[0].InPosition (2,2)) 
		if (blackFigures[1].InPosition (0, 2) || blackFigures[1].InPosition (2,2))
		if (whiteFigures[0].InPosition (0, 0)  || whiteFigures[0].InPosition (2,0))
		if (whiteFigures[1].InPosition (0, 0)  || whiteFigures[1].InPosition (2,0)){

			print ("WIN");
			if (actionWhenWin != null) actionWhenWin();
		}
	}
}

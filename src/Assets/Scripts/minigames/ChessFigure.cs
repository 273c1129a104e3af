using UnityEngine;

/// <summary>
/// A knight of the 3x3 knight swap (SimpleChessManager). A click selects it and lights
/// the empty squares it may jump to; a click on one of them (ChessPosition) moves it.
/// </summary>
public class ChessFigure : MonoBehaviour {

	#region fields

	public int row;
	public int column;
	public ChessPosition currentPosition;

	/// <summary>The knight the player picked last.</summary>
	public static ChessFigure selected;

	#endregion

	#region properties

	public SimpleChessManager manager {get {return SimpleChessManager.Instance;}}

	#endregion

	#region methods

	public bool InPosition (int row, int col) {
		return this.row == row && column == col;
	}

	public void OnMouseDown () {
		if (Globals.gm() != GameMode.MiniGame) return;
		manager.SetDefaultsColors();
		selected = this;
		foreach (ChessPosition position in manager.GetAllowedPositions(this)) {
			if (position.isEmpty) position.SetColor(position.allowedColor);
		}
	}

	#endregion
}

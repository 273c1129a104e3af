using UnityEngine;

/// <summary>
/// A square of the 3x3 knight swap board. A click on a lit square moves the selected knight there.
/// </summary>
public class ChessPosition : MonoBehaviour {

	#region fields

	public int row;
	public int col;
	public bool isEmpty = true;
	public Color normalColor = Color.white;
	/// <summary>Colour of a square the selected knight may jump to.</summary>
	public Color allowedColor = Color.green;

	#endregion

	#region properties

	public SimpleChessManager manager {get {return SimpleChessManager.Instance;}}

	#endregion

	#region methods

	public void SetColor (Color color) {
		renderer.material.color = color;
	}

	public void OnMouseDown () {
		if (Globals.gm() != GameMode.MiniGame) return;
		ChessFigure figure = ChessFigure.selected;
		if (!figure || !isEmpty || !manager.GetAllowedPositions(figure).Contains(this)) return;
		ChessFigure.selected = null;
		manager.MoveInPosition(figure, row, col, true);
		manager.SetDefaultsColors();
		manager.ValidateToWin();
	}

	#endregion
}

/*
 * Turns a short click on a closet piece into a move request. OnMouseDown starts a timer and Update
 * accumulates it. OnMouseUp then asks the manager for a free target and moves the piece, but only
 * if the press lasted under 0.3 seconds and the pointer moved under 10 pixels.
 */
using UnityEngine;

public class Scene28_Closet_Object : MonoBehaviour {

	#region fields

	public CellPosition position;
	float maxClickTime = .3f;
	float maxClickOffset = 10;

	#endregion

	#region properties

	public Scene28_Closet_Manager manager {get {return Scene28_Closet_Manager.Instance;}}

	#endregion

	#region fields

	Vector2 startMousePos;
	Vector2 endMousePos;
	bool clickStarted;
	float clickTimer;

	#endregion

	#region methods

	public void OnMouseDown () {
		if (Globals.gm() != GameMode.MiniGame) return;
		clickStarted = true;
		clickTimer = 0;
		startMousePos = Input.mousePosition;
	}

	public void OnMouseUp () {
		if (Globals.gm() != GameMode.MiniGame) return;
		// Ignore a release whose press wasn't recorded, such as one that began outside MiniGame
		// mode.
		if (!clickStarted) return;
		clickStarted = false;
		endMousePos = Input.mousePosition;
		if ((endMousePos - startMousePos).magnitude < maxClickOffset && clickTimer < maxClickTime) {
			clickTimer = 0;
			int row, col;
			manager.GetFreePosition(this, out row, out col);
			if (row >= 0 && col >= 0) manager.MoveInPosition(this, row, col);
		}
	}

	public void Update () {
		if (clickStarted) clickTimer += Time.deltaTime;
	}

	#endregion
}

/*
 * Runs a 5-by-5 sliding puzzle in which eight white pieces start in the top-left block, eight
 * black pieces start in the bottom-right block, eight cells are marked Static and the centre is
 * left empty. Init builds the CellPosition grid, gives every piece its start cell and animates it
 * there. On each click, Scene28_Closet_Object asks GetFreePosition for a target and, if one is
 * found, calls MoveInPosition. The cell modes are the shared state: each move sets the old cell
 * Empty and the target Filled, so the grid keeps exactly one Empty cell. After every finished move
 * IsWin is checked, and actionWhenWin runs on success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene28_Closet_Manager : MonoBehaviour {

	#region fields

	public Scene28_Closet_Object[] whiteObjects;
	public Scene28_Closet_Object[] blackObjects;

	/// <summary>
	/// Local position of cell (0,0); columns step along +x and rows along -y from here, width units
	/// apart.
	/// </summary>
	public Vector3 startLocalPoint;
	public float width = 50;
	public int gridSize = 5;

	public H2Action actionWhenWin;

	/// <summary>
	/// Indexed [row, column]; built by Init, which must run before any move, lookup or win check.
	/// </summary>
	public CellPosition[,] positions;

	#endregion

	#region properties

	/// <summary>
	/// Finds the scene's manager the first time it is read and caches it; Init also sets the same
	/// cache directly.
	/// </summary>
	public static Scene28_Closet_Manager Instance {
		get {
			if (!_instance)
				_instance = FindObjectOfType(typeof(Scene28_Closet_Manager)) as Scene28_Closet_Manager;
			return _instance;
		}
	}

	#endregion

	#region methods

	public void Awake () {
	}

	public void Init () {

		_instance = FindObjectOfType(typeof(Scene28_Closet_Manager)) as Scene28_Closet_Manager;
		// The start layout below uses indices up to 4, so gridSize must be at least 5.
		positions = new CellPosition[gridSize, gridSize];
		for (int i = 0; i < gridSize; i++)
			for (int s = 0; s < gridSize; s++) {
				positions[i, s] = new CellPosition(i, s);
				positions[i, s].mode = CellPosition.PositionMode.Filled;
			}
		
		// These checks only log; with fewer than eight entries the assignments below throw
		// IndexOutOfRange.
		if (whiteObjects.Length != 8) Debug.LogError ("white objects must be 8");
		if (blackObjects.Length != 8) Debug.LogError ("black objects must be 8");
		
		whiteObjects[0].position = positions[0, 0];
		whiteObjects[1].position = positions[0, 1];
		whiteObjects[2].position = positions[0, 2];
		whiteObjects[3].position = positions[1, 0];
		whiteObjects[4].position = positions[1, 1];
		whiteObjects[5].position = positions[1, 2];
		whiteObjects[6].position = positions[2, 0];
		whiteObjects[7].position = positions[2, 1];

		blackObjects[0].position = positions[2, 3];
		blackObjects[1].position = positions[2, 4];
		blackObjects[2].position = positions[3, 2];
		blackObjects[3].position = positions[3, 3];
		blackObjects[4].position = positions[3, 4];
		blackObjects[5].position = positions[4, 2];
		blackObjects[6].position = positions[4, 3];
		blackObjects[7].position = positions[4, 4];

		// The centre is the single Empty cell: 8 white + 8 black + 1 empty + 8 static cells cover
		// all 25.
		positions[2, 2].mode = CellPosition.PositionMode.Empty;

		// Static cells never become move targets, because GetFreePosition only ever returns the
		// Empty cell.
		positions[0, 3].mode = CellPosition.PositionMode.Static;
		positions[0, 4].mode = CellPosition.PositionMode.Static;
		positions[1, 3].mode = CellPosition.PositionMode.Static;
		positions[1, 4].mode = CellPosition.PositionMode.Static;
		positions[3, 0].mode = CellPosition.PositionMode.Static;
		positions[3, 1].mode = CellPosition.PositionMode.Static;
		positions[4, 0].mode = CellPosition.PositionMode.Static;
		positions[4, 1].mode = CellPosition.PositionMode.Static;

		// Animate every piece from wherever it sits in the scene to its assigned cell.
		for (int i = 0; i < blackObjects.Length; i++) {
			MoveInPositionOnStart (blackObjects[i]);
		}
		for (int i = 0; i < blackObjects.Length; i++) {
			MoveInPositionOnStart (whiteObjects[i]);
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

	/// <summary>
	/// Win means every white piece sits inside rows 2-4, columns 2-4, and the centre (2,2) is empty
	/// again. Blacks need no check: with the centre empty, the eight whites fill the other eight
	/// cells of that block and leave none for blacks.
	/// </summary>
	public bool IsWin () {
		bool whiteInPosition = true;
		for (int i = 0; i < whiteObjects.Length; i++) {
			if (whiteObjects[i].position.row >= 2 && whiteObjects[i].position.column >= 2) continue;
			whiteInPosition = false;
			break;
		}
		if (!whiteInPosition) return false;
		if (positions[2, 2].mode == CellPosition.PositionMode.Empty) return true;
		return false;
	}

	public void MoveInPosition (Scene28_Closet_Object obj, int row, int col) {
		StartCoroutine(MoveInPosition1 (obj, row, col));
	}

	public IEnumerator MoveInPosition1 (Scene28_Closet_Object obj, int row, int col) {
		// Grid state changes at once, before the slide plays, so during the animation the vacated
		// cell is already the Empty one.
		obj.position.mode = CellPosition.PositionMode.Empty;

		obj.position = positions[row, col];
		obj.position.mode = CellPosition.PositionMode.Filled;

		// There is one clip per piece, keyed by its name; the previous clip is removed so that
		// AddClip can reuse the name.
		string clipName = obj.name + "_clip";
		AnimationClip clip = obj.animation.GetClip(clipName);
		if (clip) obj.animation.RemoveClip(clip);

		Vector3 end = CellToPoint(row,col);
		// Lift the piece one unit in z for the slide; zcurve holds that lifted z, and it is
		// restored after the clip ends.
		obj.transform.localPosition = new Vector3 (obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z - 1);

		// A 0.3-second linear slide from the current spot to the target cell's point.
		AnimationCurve xcurve = AnimationCurve.Linear(0, obj.transform.localPosition.x ,0.3f, end.x);
		AnimationCurve ycurve = AnimationCurve.Linear(0, obj.transform.localPosition.y ,0.3f, end.y);
		AnimationCurve zcurve = AnimationCurve.Linear(0, obj.transform.localPosition.z ,0.3f, obj.transform.localPosition.z);

		clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
		
		obj.animation.AddClip(clip, clipName);
		obj.animation.Play(clipName);
		
		// Wait for the clip length, then for any remaining frames until the Animation stops
		// playing.
		yield return new WaitForSeconds(obj.animation.GetClip(clipName).length);
		while (obj.animation.isPlaying)
			yield return new WaitForEndOfFrame();

		obj.transform.localPosition = new Vector3 (obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z + 1);
		// The win is checked only after the move has finished animating.
		if (IsWin ()) {
			if (actionWhenWin != null) actionWhenWin();
			else print ("YOU WIN");
		}
	}

	/// <summary>
	/// Builds the same kind of clip as MoveInPosition1, but it runs 0.5 seconds and has no z lift,
	/// no grid change and no win check; Init uses it for start placement.
	/// </summary>
	public void MoveInPositionOnStart (Scene28_Closet_Object obj) {
		string clipName = obj.name + "_clip";
		AnimationClip clip = obj.animation.GetClip(clipName);
		if (clip) obj.animation.RemoveClip(clip);

		Vector3 end = CellToPoint(obj.position.row, obj.position.column);

		AnimationCurve xcurve = AnimationCurve.Linear(0, obj.transform.localPosition.x ,0.5f, end.x);
		AnimationCurve ycurve = AnimationCurve.Linear(0, obj.transform.localPosition.y ,0.5f, end.y);
		AnimationCurve zcurve = AnimationCurve.Linear(0, obj.transform.localPosition.z ,0.5f, obj.transform.localPosition.z);

		clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
		
		obj.animation.AddClip(clip, clipName);
		obj.animation.Play(clipName);
	}

	/// <summary>
	/// Example: with startLocalPoint (0,0,0) and width 50, row 2, col 3 gives (150, -100, 0).
	/// </summary>
	public Vector3 CellToPoint (int row, int col) {
		float x = startLocalPoint.x + col * width;
		float y = startLocalPoint.y - row * width;
		float z = startLocalPoint.z;
		return new Vector3 (x, y, z);
	}

	/// <summary>
	/// Scans row by row and returns the first Empty cell, or null if there is none.
	/// </summary>
	public CellPosition GetEmptyPosition () {
		for (int i = 0; i < gridSize; i++)
			for (int s = 0; s < gridSize; s++) {
				if (positions[i,s].mode == CellPosition.PositionMode.Empty)
					return positions[i,s];
			}
		return null;
	}

	/// <summary>
	/// Returns the empty cell's coordinates if it lies in the same row or column at distance 1 or
	/// 2, otherwise -1,-1. A distance-2 move passes over the middle cell whatever it holds.
	/// Example: piece at (2,4), empty (2,2): same row and column 2 = 4-2, so row=2, col=2. An Empty
	/// cell must exist.
	/// </summary>
	public void GetFreePosition (Scene28_Closet_Object obj, out int row, out int col) {
		row = col = -1;
		CellPosition empty = GetEmptyPosition ();

		if (obj.position.row == empty.row) {
			if (
				empty.column == obj.position.column - 1
			    || empty.column == obj.position.column - 2 
			    || empty.column == obj.position.column + 1
			    || empty.column == obj.position.column + 2
				) {
				row = empty.row;
				col = empty.column;
			}
		} else if (obj.position.column == empty.column) {
			if (
				empty.row == obj.position.row - 1
				|| empty.row == obj.position.row - 2 
				|| empty.row == obj.position.row + 1
				|| empty.row == obj.position.row + 2
				) {
				row = empty.row;
				col = empty.column;
			}
		}
	}

	#endregion

	#region instance

	/// <summary>
	/// Cache shared by Instance and Init.
	/// </summary>
	static Scene28_Closet_Manager _instance;

	#endregion
}

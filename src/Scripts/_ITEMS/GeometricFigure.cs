/*
 * Drives one draggable, rotatable puzzle piece on a square grid in the figures mini game.
 * Initialize fills the piece's list of occupied cells for its figure type and resets orientation
 * to Down. Rotate then shifts those cells in step with a quarter-turn animation and cycles
 * orientation through Down, Left, Up and Right. Mouse handlers act only while the global game mode
 * is MiniGame: they tell a short click (rotate) from a drag (move, then snap), and after release
 * ask the shared FiguresMiniGameManager whether the puzzle is won. Snapping finds cell 0 from the
 * world position through GetFirstPointCenter, shifts every cell, and glides the transform to the
 * matching grid point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeometricFigure : MonoBehaviour
{
	public enum FigureType
	{
		LargeTriangle,
		MediumTriangle,
		SmallTriangle,
		Parallelogram,
		Diamond
	}

	public enum Orientation
	{
		Up,
		Down,
		Left,
		Right
	}

	/// <summary>
	/// Selects the cell layout in Initialize, the weight table in the cellPositions getter, and
	/// every per-type offset in Rotate, SetInPosition and the first-point helpers.
	/// </summary>
	public FigureType figureType;
	/// <summary>
	/// The current quarter-turn state. Initialize resets it to Down and each Rotate that runs
	/// advances it one step. SetInPosition and the first-point helpers read it to pick their
	/// offsets, so it must stay in step with the cells and the on-screen pose.
	/// </summary>
	public Orientation orientation;
	public int weight;

	/// <summary>
	/// The backing list of occupied cells. It is null until Initialize or the setter assigns one,
	/// and Rotate and SetInPosition index it without a null check.
	/// </summary>
	[HideInInspector]
	private List<CellPosition> _cellPositions;

	/// <summary>
	/// Each read stamps a fixed weight on every element before returning the list, but only when
	/// the count matches the figure type's layout (8, 4, 2, 4 or 3). A null list, or a list of any
	/// other size, is returned untouched. The weights are written through the indexer onto the
	/// CellPosition objects themselves. For example, a medium triangle's four cells get 40, 41, 42
	/// and 43 in list order, while the diamond and the parallelogram give every cell the same
	/// value.
	/// </summary>
	public List<CellPosition> cellPositions
	{
		get
		{
			if( _cellPositions != null )
			{
				
				switch(figureType)
				{
				case FigureType.LargeTriangle:
					if(_cellPositions.Count == 8)
					{
						_cellPositions[0].weight = 50;
						_cellPositions[1].weight = 51;
						_cellPositions[2].weight = 52;
						_cellPositions[3].weight = 53;
						
						_cellPositions[4].weight = 54;
						_cellPositions[5].weight = 55;
						_cellPositions[6].weight = 56;
						_cellPositions[7].weight = 57;
					}
					break;
				case FigureType.MediumTriangle:
					if(_cellPositions.Count == 4)
					{
						_cellPositions[0].weight = 40;
						_cellPositions[1].weight = 41;
						_cellPositions[2].weight = 42;
						_cellPositions[3].weight = 43;
					}
					break;
				case FigureType.SmallTriangle:
					if(_cellPositions.Count == 2)
					{
						_cellPositions[0].weight = 11;
						_cellPositions[1].weight = 12;
					}
					break;
				case FigureType.Diamond:
					if(_cellPositions.Count == 4)
					{
						_cellPositions[0].weight = 30;
						_cellPositions[1].weight = 30;
						_cellPositions[2].weight = 30;
						_cellPositions[3].weight = 30;
					}
					break;
				case FigureType.Parallelogram:
					if(_cellPositions.Count == 3)
					{
						_cellPositions[0].weight = 20;
						_cellPositions[1].weight = 20;
						_cellPositions[2].weight = 20;
					}
					break;
				}			

			}
			
			return _cellPositions;
		}
		set
		{
			_cellPositions = value;
		}
	}

	public void Awake()
	{

	}



	/// <summary>
	/// Must run before Rotate or SetInPosition, since both index the list. It replaces any previous
	/// list and resets orientation to Down without touching the transform, so the cells describe
	/// the Down layout, with index 0 as the anchor used by snapping. For example, a small triangle
	/// gets (0, 0) and (0, 1), and a large triangle gets a two-by-four block of eight cells.
	/// </summary>
	public void Initialize ()
	{
		cellPositions = new List<CellPosition> ();
		orientation = Orientation.Down;

		switch( figureType )
		{
		case FigureType.LargeTriangle:
			cellPositions.Add (new CellPosition(0, 0));
			cellPositions.Add (new CellPosition(0, 1));
			cellPositions.Add (new CellPosition(0, 2));
			cellPositions.Add (new CellPosition(0, 3));
			cellPositions.Add (new CellPosition(1, 0));
			cellPositions.Add (new CellPosition(1, 1));
			cellPositions.Add (new CellPosition(1, 2));
			cellPositions.Add (new CellPosition(1, 3));
			break;		
		case FigureType.MediumTriangle:
			cellPositions.Add (new CellPosition(0, 0));
			cellPositions.Add (new CellPosition(0, 1));
			cellPositions.Add (new CellPosition(1, 0));
			cellPositions.Add (new CellPosition(1, 1));
			break;		
		case FigureType.SmallTriangle:
			cellPositions.Add (new CellPosition(0, 0));
			cellPositions.Add (new CellPosition(0, 1));
			break;		
		case FigureType.Parallelogram:
			cellPositions.Add (new CellPosition(0, 0));
			cellPositions.Add (new CellPosition(0, 1));
			cellPositions.Add (new CellPosition(0, 2));
			break;		
		case FigureType.Diamond:
			cellPositions.Add (new CellPosition(0, 0));
			cellPositions.Add (new CellPosition(0, 1));
			cellPositions.Add (new CellPosition(1, 0));
			cellPositions.Add (new CellPosition(1, 1));
			break;		
		}
	}

	
	/// <summary>
	/// Does nothing while the animation component is playing, so a click mid-turn leaves the cells
	/// and orientation unchanged. Otherwise it adds a per-cell offset that turns the layout a
	/// quarter turn, plays clip1 to clip4 according to the starting orientation, and advances
	/// orientation. For each cell, the four offsets sum to zero, so four rotations return every
	/// cell to where it started. For example, large triangle cell 0 takes (-1, 2), (2, 1), (1, -2)
	/// and (-2, -1).
	/// </summary>
	public void Rotate()
	{
		switch( figureType )
		{
		case FigureType.LargeTriangle:

			// For the large triangle only the clip is played; unlike the other types, the
			// transform is not turned in code. Worked from the Down layout, the block (0, 0)..(0,
			// 3), (1, 0)..(1, 3) becomes (-1, 2), (0, 2), (1, 2), (2, 2), (-1, 1), (0, 1), (1, 1),
			// (2, 1), which is a four-by-two block.
			switch(orientation)
			{
			case Orientation.Down:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (-1, 2);
					cellPositions [1] += new CellPosition (0,1);
					cellPositions [2] += new CellPosition (1, 0);
					cellPositions [3] += new CellPosition (2, -1);

					cellPositions [4] += new CellPosition (-2, 1);
					cellPositions [5] += new CellPosition (-1, 0);
					cellPositions [6] += new CellPosition (0, -1);
					cellPositions [7] += new CellPosition (1, -2);
					
					if(!animation.isPlaying) {
						animation.Play("clip1");		
					}	

					orientation = Orientation.Left;
				}
				break;					
			case Orientation.Left:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (2, 1);
					cellPositions [1] += new CellPosition (1, 0);
					cellPositions [2] += new CellPosition (0, -1);
					cellPositions [3] += new CellPosition (-1, -2);

					cellPositions [4] += new CellPosition (1, 2);
					cellPositions [5] += new CellPosition (0, 1);
					cellPositions [6] += new CellPosition (-1, 0);
					cellPositions [7] += new CellPosition (-2, -1);

					animation.Play("clip2");
					orientation = Orientation.Up;
				}	
				break;					
			case Orientation.Up:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (1, -2);
					cellPositions [1] += new CellPosition (0, -1);
					cellPositions [2] += new CellPosition (-1, 0);
					cellPositions [3] += new CellPosition (-2, 1);

					cellPositions [4] += new CellPosition (2, -1);
					cellPositions [5] += new CellPosition (1, 0);
					cellPositions [6] += new CellPosition (0, 1);
					cellPositions [7] += new CellPosition (-1, 2);

					if(!animation.isPlaying) {
						animation.Play("clip3");		
					}	
					orientation = Orientation.Right;
				}
				break;					
			case Orientation.Right:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (-2, -1);
					cellPositions [1] += new CellPosition (-1, 0);
					cellPositions [2] += new CellPosition (0, 1);
					cellPositions [3] += new CellPosition (1, 2);

					cellPositions [4] += new CellPosition (-1, -2);
					cellPositions [5] += new CellPosition (0, -1);
					cellPositions [6] += new CellPosition (1, 0);
					cellPositions [7] += new CellPosition (2, 1);

					if(!animation.isPlaying) {
						animation.Play("clip4");		
					}	
					orientation = Orientation.Down;
				}
				break;
			}
			break;		
		case FigureType.MediumTriangle:
			
			switch(orientation)
			{
			case Orientation.Down:
				if(!animation.isPlaying) 
				{
					// From the Down layout (0, 0), (0, 1), (1, 0), (1, 1), these offsets give (0,
					// 1), (1, 1), (0, 0), (1, 0). The square of cells stays the same but the
					// indices cycle, so index 0, which snapping anchors on, moves to another
					// corner.
					cellPositions [0] += new CellPosition (0, 1);
					cellPositions [1] += new CellPosition (1,0);
					cellPositions [2] += new CellPosition (-1, 0);
					cellPositions [3] += new CellPosition (0, -1);
					
					// Turns the transform a quarter turn about the negative z axis in the same
					// step as the cell change, so the pose and the cells advance together. The
					// same turn is applied in all four cases of this type.
					transform.Rotate(-Vector3.forward,90);

					animation.Play("clip1");
					
					
					orientation = Orientation.Left;
				}
				break;					
			case Orientation.Left:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (1, 0);
					cellPositions [1] += new CellPosition (0, -1);
					cellPositions [2] += new CellPosition (0, 1);
					cellPositions [3] += new CellPosition (-1, 0);

					transform.Rotate(-Vector3.forward,90);

					animation.Play("clip2");

					orientation = Orientation.Up;
				}	
				break;					
			case Orientation.Up:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (0, -1);
					cellPositions [1] += new CellPosition (-1,0);
					cellPositions [2] += new CellPosition (1, 0);
					cellPositions [3] += new CellPosition (0, 1);

					transform.Rotate(-Vector3.forward,90);

					animation.Play("clip3");


					orientation = Orientation.Right;
				}
				break;					
			case Orientation.Right:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (-1, 0);
					cellPositions [1] += new CellPosition (0, 1);
					cellPositions [2] += new CellPosition (0, -1);
					cellPositions [3] += new CellPosition (1, 0);

					transform.Rotate(-Vector3.forward,90);
					
					animation.Play("clip4");


					orientation = Orientation.Down;
				}
				break;
			}
			break;		
		case FigureType.SmallTriangle:

			switch(orientation)
			{
			case Orientation.Down:
				if(!animation.isPlaying) 
				{
					// From (0, 0), (0, 1), the pair becomes (-1, 0), (0, 0): cell 0 moves, and
					// cell 1 lands on the old cell 0.
					cellPositions [0] += new CellPosition (-1, 0);
					cellPositions [1] += new CellPosition (0, -1);

					
					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip1");
					
					
					orientation = Orientation.Left;
				}
				break;					
			case Orientation.Left:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (0, 1);
					cellPositions [1] += new CellPosition (-1, 0);

					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip2");
					
					orientation = Orientation.Up;
				}	
				break;					
			case Orientation.Up:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (1, 0);
					cellPositions [1] += new CellPosition (0, 1);

					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip3");
					
					
					orientation = Orientation.Right;
				}
				break;					
			case Orientation.Right:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (0, -1);
					cellPositions [1] += new CellPosition (1, 0);

					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip4");
					
					
					orientation = Orientation.Down;
				}
				break;
			}
			break;		
		case FigureType.Diamond:
			
			switch(orientation)
			{
			case Orientation.Down:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (0, 1);
					cellPositions [1] += new CellPosition (1, 0);
					cellPositions [2] += new CellPosition (-1, 0);
					cellPositions [3] += new CellPosition (0, -1);
					
					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip1");
					
					
					orientation = Orientation.Left;
				}
				break;					
			case Orientation.Left:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (1, 0);
					cellPositions [1] += new CellPosition (0, -1);
					cellPositions [2] += new CellPosition (0, 1);
					cellPositions [3] += new CellPosition (-1, 0);

					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip2");
					
					orientation = Orientation.Up;
				}	
				break;					
			case Orientation.Up:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (0, -1);
					cellPositions [1] += new CellPosition (-1, 0);
					cellPositions [2] += new CellPosition (1, 0);
					cellPositions [3] += new CellPosition (0, 1);

					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip3");
					
					
					orientation = Orientation.Right;
				}
				break;					
			case Orientation.Right:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (-1, 0);
					cellPositions [1] += new CellPosition (0, 1);
					cellPositions [2] += new CellPosition (0, -1);
					cellPositions [3] += new CellPosition (1, 0);

					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip4");
					
					
					orientation = Orientation.Down;
				}
				break;
			}
			break;		
		case FigureType.Parallelogram:
			
			switch(orientation)
			{
			case Orientation.Down:
				if(!animation.isPlaying) 
				{
					// The middle cell gets a zero offset, so it acts as the pivot. From (0, 0),
					// (0, 1), (0, 2), the Down step gives (-1, 1), (0, 1), (1, 1), turning the
					// line along one axis into a line along the other.
					cellPositions [0] += new CellPosition (-1, 1);
					cellPositions [1] += new CellPosition (0, 0);
					cellPositions [2] += new CellPosition (1, -1);
					
					
					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip1");
					
					
					orientation = Orientation.Left;
				}
				break;					
			case Orientation.Left:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (1, 1);
					cellPositions [1] += new CellPosition (0, 0);
					cellPositions [2] += new CellPosition (-1, -1);
					
					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip2");
					
					orientation = Orientation.Up;
				}	
				break;					
			case Orientation.Up:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (1, -1);
					cellPositions [1] += new CellPosition (0, 0);
					cellPositions [2] += new CellPosition (-1, 1);
					
					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip3");
					
					
					orientation = Orientation.Right;
				}
				break;					
			case Orientation.Right:
				if(!animation.isPlaying) 
				{
					cellPositions [0] += new CellPosition (-1, -1);
					cellPositions [1] += new CellPosition (0, 0);
					cellPositions [2] += new CellPosition (1, 1);
					
					transform.Rotate(-Vector3.forward,90);
					animation.Play("clip4");
					
					
					orientation = Orientation.Down;
				}
				break;
			}
			break;		
		}
	}





	/// <summary>
	/// Click state shared by OnMouseDown, Update and OnMouseUp. clickStarted gates the timer in
	/// Update, and clickTimer holds the seconds since the press.
	/// </summary>
	private bool clickStarted = false;
	private float clickTimer = 0;
	/// <summary>
	/// A release counts as a click only within this many seconds of the press and less than
	/// mouseClickDistance screen pixels from where the press began. Any other release after a press
	/// is handled as a drag.
	/// </summary>
	public float clickTime = 0.2f;
	
	public float mouseClickDistance = 10;
	/// <summary>
	/// Set on every press and cleared by a drag release. OnMouseDrag moves the piece only while it
	/// is true.
	/// </summary>
	private bool dragStarted = false;

	private Vector2 mouseClickStartPos;
	private Vector2 mouseClickEndPos;


	/// <summary>
	/// Records both the click start (timer reset, screen position) and the drag start (world
	/// position) on every press, since whether the gesture was a click or a drag is only decided on
	/// release. Outside MiniGame mode nothing is recorded.
	/// </summary>
	public void OnMouseDown()
	{
		if(Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
		{
			clickStarted = true;
			clickTimer = 0;
			mouseClickStartPos = Input.mousePosition;

			dragStarted = true;
			startMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
	}	

	/// <summary>
	/// The world-space anchor of the drag. OnMouseDrag moves it forward on each call, so each
	/// offset is the movement since the previous call rather than the total since the press.
	/// </summary>
	private Vector3 startMousePosition;
	private Vector3 currentMousePosition;



	/// <summary>
	/// Moves the piece by the world-space distance the pointer travelled since the last call. z is
	/// zeroed so the piece keeps its depth, and ValidateMoving first drops any axis that would push
	/// the piece further past the grid limits.
	/// </summary>
	public void OnMouseDrag()
	{

		if(Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
		{
			if(dragStarted == true)
			{
				currentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

				Vector3 offset = currentMousePosition - startMousePosition;
				startMousePosition = currentMousePosition;

				offset = new Vector3(offset.x, offset.y, 0);

				ValidateMoving(ref offset);

				transform.position += offset;

			}
		}
	}

	/// <summary>
	/// Clamps the drag delta per axis using the cell under the piece's current position, before
	/// this delta is applied. Rows grow downward while world y grows upward, so a positive offset.y
	/// is blocked below row 1 and a negative one above row 8. Columns are held between 2 and 12 the
	/// same way. For example, at column 1 a delta of (-0.3, 0.2) becomes (0, 0.2), so the piece can
	/// still slide vertically.
	/// </summary>
	private void ValidateMoving(ref Vector3 offset)
	{
		CellPosition goalPos = manager.ConvertWorldPointToCellPoint(transform.position);

		if(goalPos.column < 2 && offset.x < 0)
			offset.x = 0;

		if(goalPos.column > 12 && offset.x > 0)
			offset.x = 0;

		if(goalPos.row < 1 && offset.y > 0)
			offset.y = 0;

		if(goalPos.row > 8 && offset.y < 0)
			offset.y = 0;
	}


	/// <summary>
	/// A release that is both quick and short calls Rotate and skips snapping. A quick release that
	/// moved mouseClickDistance or more falls through, and any release after a drag snaps through
	/// SetInPosition. The win check runs after either path, so a rotation or a snap can complete
	/// the puzzle; actionWhenWin is called only when it is set.
	/// </summary>
	public void OnMouseUp()
	{

		
		if(Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
		{
			bool setChecked = false;
			
			if(clickStarted == true)
			{
				clickStarted = false;
				if(clickTimer < clickTime) 
				{
					mouseClickEndPos = Input.mousePosition;
					Vector2 d = mouseClickEndPos - mouseClickStartPos;
					clickTimer = 0;

					if(d.magnitude < mouseClickDistance)
					{
						Rotate ();
						setChecked = true;
					}


				}
			}

			if(dragStarted == true && setChecked == false)
			{

				dragStarted = false;
				SetInPosition();
			}

			if(manager.IsWin())
			{
				if(manager.actionWhenWin != null)
				{
					manager.actionWhenWin();
				}
			}
		}
	}

	/// <summary>
	/// Counts seconds only between press and release. OnMouseDown resets the counter, so each click
	/// is timed from zero.
	/// </summary>
	public void Update()
	{
		if(clickStarted == true)
			clickTimer += Time.deltaTime;
	}

	/// <summary>
	/// Logs all cells on one line as row, column pairs ending in a bar. For example, cells at row
	/// 0, columns 0 and 1, print as "0, 0|0, 1|".
	/// </summary>
	public void PrintCells(List<CellPosition> cells)
	{
		string text = string.Empty;
		foreach(CellPosition cell in cells)
		{
			text += string.Format ("{0}, {1}|", cell.row, cell.column);
		}

		print (text);
	}

	/// <summary>
	/// Moves the whole shape so that cell 0 lands on cellPosition: the difference from the current
	/// cell 0 is added to every cell, which keeps the shape and orientation intact. It then
	/// computes the world corner of that cell from manager.LUPoint and squareSize, adds a per-type,
	/// per-orientation offset, and glides the transform there while keeping its current z.
	/// </summary>
	public void SetInPosition(CellPosition cellPosition)
	{
		
		
		float x = 0;
		float y = 0;
		float z = 0;



		// The offset is taken once, before the loop changes cell 0, so every cell moves by the
		// same amount.
		CellPosition offset = cellPosition - cellPositions[0];
		
		for (int i = 0; i < cellPositions.Count; i++) {						
			cellPositions[i] += offset;

			cellPositions[i].Print();
		}
		
		
		// c is read after the shift, so tX and tY are the world corner of the target cell:
		// LUPoint.x + column * squareSize and LUPoint.y - row * squareSize, with rows going down
		// in y.
		Vector3 letUpPoint = manager.LUPoint;
		float squareSize = manager.squareSize;
		CellPosition c = cellPositions[0];
		float tX = x = letUpPoint.x + c.column * squareSize;
		float tY = letUpPoint.y - c.row * squareSize;


		// Each offset here is the inverse of the one in the matching first-point helper, so after
		// the glide GetFirstPointCenter returns the centre of cell 0. Example with LUPoint (0, 0),
		// squareSize 1, a large triangle facing Down and cell 0 at row 2, column 3: the target is
		// (5, -3). Its helper then gives (5 - 1.5, -3 + 0.5) = (3.5, -2.5), the centre of that
		// cell.
		switch (figureType)
		{
		case FigureType.LargeTriangle:
			switch (orientation)
			{
			case Orientation.Down:
				x = manager.LUPoint.x + cellPositions [0].column * manager.squareSize + 2 * manager.squareSize;
				y = manager.LUPoint.y - cellPositions [0].row * manager.squareSize - 1 * manager.squareSize;
				z = transform.position.z;
				break;
			case Orientation.Left:			
				x = manager.LUPoint.x + cellPositions [0].column * manager.squareSize;
				y = manager.LUPoint.y - cellPositions [0].row * manager.squareSize - 2 * manager.squareSize;
				z = transform.position.z;
				break;
			case Orientation.Up:	
				x = manager.LUPoint.x + cellPositions [0].column * manager.squareSize - manager.squareSize;
				y = manager.LUPoint.y - cellPositions [0].row * manager.squareSize;
				z = transform.position.z;
				break;
			case Orientation.Right:
				x = manager.LUPoint.x + cellPositions [0].column * manager.squareSize + manager.squareSize;
				y = manager.LUPoint.y - cellPositions [0].row * manager.squareSize + manager.squareSize;
				z = transform.position.z;
				break;

				}
			break;		
		case FigureType.MediumTriangle:
			switch (orientation)
			{
			case Orientation.Down:
				x = letUpPoint.x + c.column * squareSize + squareSize;
				y = letUpPoint.y - c.row * squareSize - 1 * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Left:			
				x = letUpPoint.x + c.column * squareSize;
				y = letUpPoint.y - c.row * squareSize - 1 * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Up:	
				x = letUpPoint.x + c.column * squareSize;
				y = letUpPoint.y - c.row * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Right:
				x = letUpPoint.x + c.column * squareSize + squareSize;
				y = letUpPoint.y - c.row * squareSize;
				z = transform.position.z;
				break;
				
			}
			break;		
		case FigureType.SmallTriangle:
			switch (orientation)
			{
			case Orientation.Down:
				x = tX + squareSize;
				y = tY - squareSize / 2f;
				z = transform.position.z;
				break;
			case Orientation.Left:			
				x = tX + squareSize / 2f;
				y = tY - squareSize;
				z = transform.position.z;
				break;
			case Orientation.Up:	
				x = tX;
				y = tY - squareSize / 2f;
				z = transform.position.z;
				break;
			case Orientation.Right:
				x = tX + squareSize / 2f;
				y = tY;
				z = transform.position.z;
				break;
			}
			break;		
		case FigureType.Diamond:
			switch (orientation)
			{
			case Orientation.Down:
				x = letUpPoint.x + c.column * squareSize + squareSize;
				y = letUpPoint.y - c.row * squareSize - 1 * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Left:			
				x = letUpPoint.x + c.column * squareSize;
				y = letUpPoint.y - c.row * squareSize - 1 * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Up:	
				x = letUpPoint.x + c.column * squareSize;
				y = letUpPoint.y - c.row * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Right:
				x = letUpPoint.x + c.column * squareSize + squareSize;
				y = letUpPoint.y - c.row * squareSize;
				z = transform.position.z;
				break;
			}
			break;		
		case FigureType.Parallelogram:
			switch (orientation)
			{
			case Orientation.Down:
				x = tX + 1.5f * squareSize;
				y = tY - 0.5f * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Left:			
				x = tX + 0.5f * squareSize;
				y = tY - 1.5f * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Up:	
				x = tX - 0.5f * squareSize;
				y = tY - 0.5f * squareSize;
				z = transform.position.z;
				break;
			case Orientation.Right:
				x = tX + 0.5f * squareSize;
				y = tY + 1.5f * squareSize - squareSize;
				z = transform.position.z;
				break;
			}
			break;		
		}


		// Stopping earlier coroutines first keeps an unfinished glide from competing with the new
		// one when the piece is snapped again quickly.
		StopAllCoroutines();
		StartCoroutine (SmoothInPosition(transform.position , new Vector3(x, y, z)));
	}

	/// <summary>
	/// Moves from start to end over about a quarter of a second, since t grows by four times the
	/// frame time each frame. The last step can push t past 1, but Vector3.Lerp clamps t, so the
	/// piece finishes exactly on end.
	/// </summary>
	IEnumerator SmoothInPosition(Vector3 start, Vector3 end)
	{
		float t = 0;

		while(t < 1)
		{
			t += 4 * Time.deltaTime;
			
			transform.position = Vector3.Lerp(start, end, t);
			
			yield return new WaitForEndOfFrame();
		}

	}

	/// <summary>
	/// Finds the grid cell under the centre of cell 0, derived from the transform position and
	/// orientation, and snaps the shape so that cell 0 sits there. The other cells follow through
	/// the shared offset.
	/// </summary>
	public void SetInPosition()
	{

		Vector3 firstPointCenter = GetFirstPointCenter ();
		CellPosition goalPos = manager.ConvertWorldPointToCellPoint (firstPointCenter);

		SetInPosition (goalPos);
	}


	/// <summary>
	/// Reads the singleton on every access. Every grid conversion, the limits and the win check in
	/// this class go through it.
	/// </summary>
	public FiguresMiniGameManager manager{ get {return FiguresMiniGameManager.Instance;} }

	/// <summary>
	/// Returns the world centre of cell 0 implied by the current transform position and
	/// orientation, using the helper for the figure type. A type with no case yields Vector3.zero.
	/// </summary>
	public Vector3 GetFirstPointCenter()
	{
		switch( figureType )
		{
		case FigureType.LargeTriangle:
			return GetLargeTriangleFirstPointCenter();			
		case FigureType.MediumTriangle:
			return GetMediumTriangleFirstPointCenter();			
		case FigureType.SmallTriangle:
			return GetSmallTriangleFirstPointCenter();			
		case FigureType.Diamond:
			return GetDiamondFirstPointCenter();			
		case FigureType.Parallelogram:
			return GetParallelogramFirstPointCenter();			
		default:
			return Vector3.zero;
		}
	}

	/// <summary>
	/// The one-square correction turns with the orientation: left when Down, up when Left, right
	/// when Up and down when Right. It undoes the one-and-a-half and half-square shifts that
	/// SetInPosition adds for this shape.
	/// </summary>
	private Vector3 GetParallelogramFirstPointCenter()
	{
		float squareSize = manager.squareSize;

		float x = transform.position.x;
		float y = transform.position.y;
		float z = transform.position.z;

		
		switch (orientation)
		{
		case Orientation.Down:
			return new Vector3(x - 1 * squareSize, y, z);
		case Orientation.Left:			
			return new Vector3(x, y + 1 * squareSize, z);
		case Orientation.Up:	
			return new Vector3(x + 1 * squareSize, y, z);
		case Orientation.Right:
			return new Vector3(x, y - 1 * squareSize, z);
		}


		return Vector3.zero;
	}

	/// <summary>
	/// Uses the same offsets as the medium triangle helper: half a square on each axis, with the
	/// diagonal direction turning with each orientation. Vector3.zero is returned only if
	/// orientation holds none of the four named values.
	/// </summary>
	private Vector3 GetDiamondFirstPointCenter()
	{
		float squareSize = manager.squareSize;
		float x = transform.position.x;
		float y = transform.position.y;
		float z = transform.position.z;
		
		switch (orientation)
		{
		case Orientation.Down:
			return new Vector3(x - 0.5f * squareSize, y + 0.5f * squareSize, z);
		case Orientation.Left:			
			return new Vector3(x + 0.5f * squareSize, y + 0.5f * squareSize, z);
		case Orientation.Up:	
			return new Vector3(x + 0.5f * squareSize, y - 0.5f * squareSize, z);
		case Orientation.Right:
			return new Vector3(x - 0.5f * squareSize, y - 0.5f * squareSize, z);
		}
	
		return Vector3.zero;
	}

	/// <summary>
	/// SetInPosition places a small triangle half a square from cell 0's centre along a single
	/// axis, so only one coordinate is corrected here.
	/// </summary>
	private Vector3 GetSmallTriangleFirstPointCenter()
	{
		float squareSize = manager.squareSize;
		
		float x = transform.position.x;
		float y = transform.position.y;
		float z = transform.position.z;
		
		switch (orientation)
		{
		case Orientation.Down:
			return new Vector3(x - 0.5f * squareSize, y, z);
		case Orientation.Left:			
			return new Vector3(x, y + 0.5f * squareSize, z);
		case Orientation.Up:	
			return new Vector3(x + 0.5f * squareSize, y, z);
		case Orientation.Right:
			return new Vector3(x, y - 0.5f * squareSize, z);
		}
		
		return Vector3.zero;	
	}

	private Vector3 GetMediumTriangleFirstPointCenter()
	{
		float squareSize = manager.squareSize;
		
		float x = transform.position.x;
		float y = transform.position.y;
		float z = transform.position.z;
		
		switch (orientation)
		{
		case Orientation.Down:
			return new Vector3(x - 0.5f * squareSize, y + 0.5f * squareSize, z);
		case Orientation.Left:			
			return new Vector3(x + 0.5f * squareSize, y + 0.5f * squareSize, z);
		case Orientation.Up:	
			return new Vector3(x + 0.5f * squareSize, y - 0.5f * squareSize, z);
		case Orientation.Right:
			return new Vector3(x - 0.5f * squareSize, y - 0.5f * squareSize, z);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Undoes the largest shifts, one and a half squares on one axis and half a square on the
	/// other. For Down, a piece at (5, -3) with squareSize 1 maps to (3.5, -2.5).
	/// </summary>
	private Vector3 GetLargeTriangleFirstPointCenter()
	{
		float squareSize = manager.squareSize;
		
		float x = transform.position.x;
		float y = transform.position.y;
		float z = transform.position.z;

		
		switch (orientation)
		{
		case Orientation.Down:
			return new Vector3(x - 1.5f * squareSize, y + 0.5f * squareSize, z);
		case Orientation.Left:			
			return new Vector3(x + 0.5f * squareSize, y + 1.5f * squareSize, z);
		case Orientation.Up:	
			return new Vector3(x + 1.5f * squareSize, y - 0.5f * squareSize, z);
		case Orientation.Right:
			return new Vector3(x - 0.5f * squareSize, y - 1.5f * squareSize, z);
		}
		
		
		return Vector3.zero;

	}

	/// <summary>
	/// Outlines in red, at z = -10, the one-cell square around the point that the snap uses as its
	/// reference, so the cell chosen on release can be seen in the editor. It reads manager, so
	/// FiguresMiniGameManager.Instance must be available whenever gizmos are drawn.
	/// </summary>
	public void OnDrawGizmos()
	{
		Vector3 figureCenter = GetFirstPointCenter();

			float xMin = figureCenter.x - manager.squareSize / 2f;
			float xMax = figureCenter.x + manager.squareSize / 2f;
			
			float yMin = figureCenter.y - manager.squareSize / 2f;
			float yMax = figureCenter.y + manager.squareSize / 2f;
			
			Gizmos.color = Color.red;
			
			Gizmos.DrawLine(new Vector3(xMin, yMin,-10), new Vector3(xMin, yMax, -10));
			Gizmos.DrawLine(new Vector3(xMax, yMin, -10), new Vector3(xMax, yMax, -10));
			
			Gizmos.DrawLine(new Vector3(xMin, yMax, -10), new Vector3(xMax, yMax, -10));
			Gizmos.DrawLine(new Vector3(xMin, yMin, -10), new Vector3(xMax, yMin, -10));

	}

	/// <summary>
	/// Outlines cell cp in a colour chosen by figure type. point1 is the world point the manager
	/// returns for the cell, and the other three corners lie one squareSize to the right, downward,
	/// or both. point2, point3 and point4 are also 10 units lower in z than point1.
	/// </summary>
	public void DrawCell(CellPosition cp)
	{
		Vector3 point1 = manager.CellPositionToWorldPoint(cp);
		
		Vector3 point2 = point1 + new Vector3(manager.squareSize, 0, -10);
		Vector3 point3 = point1 - new Vector3(0, manager.squareSize, 10);
		Vector3 point4 = point1 + new Vector3(manager.squareSize, -manager.squareSize, -10);


		UnityEngine.Color onGizmo = UnityEngine.Color.white;
		switch(figureType)
		{
		case FigureType.LargeTriangle:
			onGizmo = UnityEngine.Color.black;			
			break;			
		case FigureType.MediumTriangle:
			onGizmo = UnityEngine.Color.blue;			
			break;		
		case FigureType.SmallTriangle:
			onGizmo = UnityEngine.Color.cyan;			
			break;			
		case FigureType.Parallelogram:
			onGizmo = UnityEngine.Color.magenta;			
			break;			
		case FigureType.Diamond:
			onGizmo = UnityEngine.Color.white;			
			break;
		}
		Gizmos.color = onGizmo;
		Gizmos.DrawLine(point1, point2);
		Gizmos.DrawLine(point3, point4);
		
		Gizmos.DrawLine(point1, point3);
		Gizmos.DrawLine(point2, point4);
	}
}

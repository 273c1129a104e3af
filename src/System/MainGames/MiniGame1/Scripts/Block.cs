using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Collider is needed for Unity to send the OnMouse events.
/// </summary>
[RequireComponent(typeof(Collider))]
public class Block:MonoBehaviour
{
	public enum Orientation
	{
		Horizontal,
		Vertical
	}

	//
	// Variables
	//
	public Block.Orientation orientation;
	/// <summary>
	/// The number cells.
	/// </summary>
	public int numberCells=3;
	/// <summary>
	/// The block row.
	/// </summary>
	public int blockRow;
	/// <summary>
	/// The block column.
	/// </summary>
	public int blockColumn;

	/// <summary>
	/// Only an especial block may slide into manager.outPosition, and doing so triggers the win.
	/// </summary>
	public bool especial;

	/// <summary>
	/// The start position of the mouse when start to dragg.
	/// </summary>
	private Vector3 startMousePosition;
	/// <summary>
	/// Contains the current mouse position.
	/// </summary>
	private Vector3 currentMousePosition;
	/// <summary>
	/// The end position of the mouse when start to drop.
	/// </summary>
	private Vector3 endMousePosition;
	/// <summary>
	/// Contains all of the components of dif vector.
	/// </summary>
	private Vector3 offset;
	/// <summary>
	/// True if this block is moving.
	/// </summary>
	private bool thisIsMoving;

	private Color oldColor;

	//
	// Properties
	//
	BlockMiniGameManager manager
	{
		get{return BlockMiniGameManager.Instance;}
	}

	/// <summary>
	/// A new list is built on each call, one entry per covered cell. For example, 3 horizontal
	/// cells at (2,1) give (2,1), (2,2), (2,3). Vertical blocks extend downward.
	/// </summary>
	public List<CellPosition> CellPositions
	{
		get{
			List<CellPosition> cposition=new List<CellPosition>();
			switch (orientation) {
			case Orientation.Horizontal:
				for (int i=0;i<numberCells;i++) {
					cposition.Add(new CellPosition(blockRow,blockColumn+i));
				}
				return cposition;
			case Orientation.Vertical:
				for (int i=0;i<numberCells;i++) {
					cposition.Add(new CellPosition(blockRow+i,blockColumn));
				}
				return cposition;
			}
			return cposition;
		}
	}

	public Vector3 FirstPointHorizontal
	{
		get{
			// The transform sits at the block's centre; this returns the centre of the leftmost
			// cell. With blockSize 50, 3 cells and centre x 200: 200 - 75 + 25 = 150.
			float x=transform.localPosition.x-numberCells*manager.blockSize/2+manager.blockSize/2;
			float y=transform.localPosition.y;
			float z=transform.localPosition.z;
			return new Vector3(x,y,z);
		}
	}


	public Vector3 FirstPointVertical
	{
		get{
			float x=transform.localPosition.x;
			// This returns the centre of the topmost cell: centre.y + n*size/2 - size/2.
			float y=transform.localPosition.y+manager.blockSize*numberCells/2-manager.blockSize/2;
			float z=transform.localPosition.z;
			return new Vector3(x,y,z);
		}
	}

	//
	// Methods
	//
	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	public void OnMouseDown()
	{
		// manager.isMoving is shared, so only one block can be dragged at a time.
		if (!thisIsMoving && !manager.isMoving)
		{
			thisIsMoving=manager.isMoving=true;
			startMousePosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
	}

	/// <summary>
	/// Raises the mouse drag event.
	/// </summary>
	public void OnMouseDrag()
	{
		if (thisIsMoving && manager.isMoving) {

						currentMousePosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);
						offset=currentMousePosition-startMousePosition;
						// The start point is re-based every frame, so offset is the per-frame
						// mouse delta.
						startMousePosition=currentMousePosition;
						switch (orientation) {
						case Orientation.Horizontal:
								// Blocks move only along their own axis. A zero delta counts as
								// right or up.
								if (offset.x >= 0) {
										MoveRight (Mathf.Abs (offset.x));
								} else {
										MoveLeft (Mathf.Abs (offset.x));
								}
								break;
						case Orientation.Vertical:
								if (offset.y >= 0) {
										MoveUp (Mathf.Abs (offset.y));
								} else {
										MoveDown (Mathf.Abs (offset.y));
								}
								break;
						}
				}
	}
	
	/// <summary>
	/// Moves the down.
	/// </summary>
	/// <param name="dy">Dy</param>
	void MoveDown(float dy)
	{
		// Limits one frame's step to half a block, so the edge probe advances at most that far per
		// frame.
		dy=Mathf.Min(dy,manager.blockSize/2);
		float x,y,z;
		x=transform.position.x;
		// The probe point lies just past the block's bottom edge, by the step size.
		y=transform.position.y-numberCells*manager.blockSize/2-dy;
		z=transform.position.z;
		Vector3 wfirstPoint=new Vector3(x,y,z);
		//detect if the first point was in invalid poistion
		if (manager.WorldPointInInvalidBlocks(this,wfirstPoint))
		{
			//not move
			Vector3 wFirstpoint=FirstPointVertical;
			// When blocked, the block snaps to the cell under its current top cell instead of
			// moving.
			CellPosition cposition=manager.WorldPointToCellPosition(wFirstpoint);
			SetInPosition(cposition);
		}
		else
		{
		//move
		transform.localPosition+=Vector3.up*(-dy);
		}
	}

	/// <summary>
	/// Moves the up.
	/// </summary>
	/// <param name="dy">Dy.</param>
	void MoveUp(float dy)
	{
		dy=Mathf.Min(dy,manager.blockSize/2);
		float x,y,z;
		x=transform.position.x;
		y=transform.position.y+numberCells*manager.blockSize/2+dy;
		z=transform.position.z;
		Vector3 wfirstPoint=new Vector3(x,y,z);
		//detect if the first point was in invalid poistion
		if (manager.WorldPointInInvalidBlocks(this,wfirstPoint))
		{
			//not move
			Vector3 wFirstpoint=FirstPointVertical;
			CellPosition cposition=manager.WorldPointToCellPosition(wFirstpoint);
			SetInPosition(cposition);
		}
		else
		{
			//move
			transform.localPosition+=Vector3.up*dy;
		}
	}

	/// <summary>
	/// Moves the left.
	/// </summary>
	/// <param name="dx">The x coordinate.</param>
	void MoveLeft(float dx)
	{
		dx=Mathf.Min(dx,manager.blockSize/2);
		float x,y,z;
		x=transform.position.x-numberCells*manager.blockSize/2-dx;
		y=transform.position.y;
		z=transform.position.z;
		Vector3 wfirstPoint=new Vector3(x,y,z);
		// The probe's cell is computed before the check so the especial exit can compare it with
		// outPosition.
		CellPosition wfpToCpost=manager.WorldPointToCellPosition(wfirstPoint);
		//detect if the first point was in invalid poistion
		if (!manager.WorldPointInInvalidBlocks(this,wfirstPoint))
		{
			//move
			transform.localPosition+=Vector3.right*(-dx);
		}
		else  if (especial && (wfpToCpost==manager.outPosition))
		{
			transform.localPosition+=Vector3.right*(-dx);
			// Win is called on every drag step that keeps the block in the exit cell, not just
			// once.
			ValidateEnd();
		}
		else
		{
			//not move
			Vector3 wFirstpoint=FirstPointHorizontal;
			CellPosition cposition=manager.WorldPointToCellPosition(wFirstpoint);
			SetInPosition(cposition);
		}
	}

	/// <summary>
	/// Moves the right.
	/// </summary>
	/// <param name="dx">Dx.</param>
	void MoveRight(float dx)
	{
		dx=Mathf.Min(dx,manager.blockSize/2);
		float x,y,z;
		x=transform.position.x+numberCells*manager.blockSize/2+dx;
		y=transform.position.y;
		z=transform.position.z;
		Vector3 wfirstPoint=new Vector3(x,y,z);
		CellPosition wfpToCpost=manager.WorldPointToCellPosition(wfirstPoint);
		//detect if the first point was in invalid poistion
		if (!manager.WorldPointInInvalidBlocks(this,wfirstPoint))
		{
			//move
			transform.localPosition+=Vector3.right*dx;
		}
		else  if (especial && (wfpToCpost==manager.outPosition))
		{
			transform.localPosition+=Vector3.right*(dx);
			ValidateEnd();
		}
		else
		{
			//not move
			Vector3 wFirstpoint=FirstPointHorizontal;
			CellPosition cposition=manager.WorldPointToCellPosition(wFirstpoint);
			SetInPosition(cposition);
		}
	}

	void ValidateEnd()
	{
		manager.Win();
	}

	/// <summary>
	/// Raises the mouse up event.
	/// </summary>
	public void OnMouseUp()
	{
		if (thisIsMoving && manager.isMoving)
		{
			//get the first block position
			Vector3 firstPoint=Vector3.zero;
			switch (orientation) {
			case Orientation.Horizontal:
				firstPoint=FirstPointHorizontal;
				break;
			case Orientation.Vertical:
				firstPoint=FirstPointVertical;
				break;
			}
			CellPosition position=manager.WorldPointToCellPosition(firstPoint);
			// The flags are cleared before snapping. The snap loop stops as soon as any block
			// starts a drag.
			thisIsMoving=manager.isMoving=false;
			//snap
			StartCoroutine(SmoothSetInPosition(position));
		}
	}

	/// <summary>
	/// Sets the block in cell position.
	/// Use this methods when you need a snap to a cell position.
	/// </summary>
	/// <param name="cellPosition">Cell position.</param>
	public void SetInPosition(CellPosition cellPosition)
	{
		//switch the orientation to determio the corrects values of x and y;
		float x=0;
		float y=0;
		float z=0;
		switch (orientation) {
		case Orientation.Horizontal:
			// The x value is the centre of the block's span. With LUPoint (0,0), blockSize 50 and
			// 3 cells at (1,2): x = 100 + 75 = 175 and y = -50 - 25 = -75.
			x=manager.LUPoint.x+cellPosition.column*manager.blockSize+numberCells*manager.blockSize/2;
			y=manager.LUPoint.y-cellPosition.row*manager.blockSize-manager.blockSize/2;
			z=transform.localPosition.z;
			break;
		case Orientation.Vertical:
			x=manager.LUPoint.x+cellPosition.column*manager.blockSize+manager.blockSize/2;
			y=manager.LUPoint.y-cellPosition.row*manager.blockSize-numberCells*manager.blockSize/2;
			z=transform.localPosition.z;
			break;
		}
		transform.localPosition=new Vector3(x,y,z);
		// The stored cell is updated so CellPositions matches the snapped spot.
		blockRow=cellPosition.row;
		blockColumn=cellPosition.column;
	}

	/// <summary>
	/// Smoothes the set block in cell position.
	/// Use this methods when you need a smooth to a cell position.
	/// </summary>
	/// <returns>The ienumerator.</returns>
	/// <param name="cellPosition">Cell position.</param>
	public IEnumerator SmoothSetInPosition(CellPosition cellPosition)
	{
		Vector3 lp=transform.localPosition;
		//switch the orientation to determio the corrects values of x and y;
		float x=0;
		float y=0;
		float z=0;
		switch (orientation) {
		case Orientation.Horizontal:
			x=manager.LUPoint.x+cellPosition.column*manager.blockSize+numberCells*manager.blockSize/2;
			y=manager.LUPoint.y-cellPosition.row*manager.blockSize-manager.blockSize/2;
			z=transform.localPosition.z;
			break;
		case Orientation.Vertical:
			x=manager.LUPoint.x+cellPosition.column*manager.blockSize+manager.blockSize/2;
			y=manager.LUPoint.y-cellPosition.row*manager.blockSize-numberCells*manager.blockSize/2;
			z=transform.localPosition.z;
			break;
		}
		Vector3 finalVector=new Vector3(x,y,z);
		float time=0;
		float lastTime=Time.time;
		while (!manager.isMoving && time<0.2f && !thisIsMoving)
		{
			// The factor 1+5*(time-0.2) rises linearly from 0 at time 0 to 1 at 0.2 s. Lerp clamps
			// it, so the slide lasts 0.2 s.
			transform.localPosition=Vector3.Lerp(lp,finalVector,1+5*(time-0.2f));
			
			yield return new WaitForSeconds(0.001f);
			time+=Time.time-lastTime;
			lastTime=Time.time;
		}
		// The exact final snap always runs, even if the loop ended early, and it also sets
		// blockRow and blockColumn.
		SetInPosition(cellPosition);
	}

	/// <summary>
	/// Sets the in position using cell indexes.
	/// Use this methods when you need a snap to a cell position.
	/// </summary>
	/// <param name="row">Row.</param>
	/// <param name="col">Col.</param>
	public void SetInPosition(int row,int col)
	{
		SetInPosition(new CellPosition(row,col));
	}
	/// <summary>
	/// Sets the in position using selfs cell position.
	/// Use this methods when you need a snap to a cell position.
	/// </summary>
	public void SetInPosition()
	{
		SetInPosition(blockRow,blockColumn);
	}

	public void OnMouseEnter()
	{
		// On hover red and green are cleared and blue is raised by 0.2. The previous colour is
		// kept for OnMouseExit.
		oldColor=GetComponent<Sprite>().color;
		GetComponent<Sprite>().SetColor(new Color(0,0,oldColor.b+0.2f));
	}

	public void OnMouseExit()
	{
		GetComponent<Sprite>().SetColor(oldColor);
	}
}

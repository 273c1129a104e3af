/*
 * Lets the player drag one block across a grid in the door mini-game while keeping the manager's
 * Filled/Empty grid in step. A press records the pointer in world space. Each drag frame takes the
 * pointer's change since the previous frame and locks an axis toward an empty neighbour inside the
 * board. It then slides the block by that change if its leading edge stays over an empty cell, and
 * snaps it once its centre reaches that neighbour. Release snaps the block to the cell under its
 * centre, moves the Filled mark there and asks the manager to check for a win.
 */
using UnityEngine;
using System.Collections;

public class DoorMovableObject : MonoBehaviour {
	
	/// <summary>
	/// Rows grow downward: GetDirection looks at row - 1 for upward drags, and SetToPosition
	/// subtracts row * cellWidth from Y.
	/// </summary>
	public int row;
	public int column;
	
	public enum ObjectType{
		First,Second,Third
	}
	
	public ObjectType objectType;
	public int finalRow;
	
	public DoorMiniGameManager manager{
		get{
			return DoorMiniGameManager.Instance;
		}
	}
	Vector3 startMousePos;
	Vector3 currentMousePos;
	bool dragStarted = false;
	public void OnMouseDown(){
		
		
		if(Globals.gm() != GameMode.MiniGame)
			return;
		
		startMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		dragStarted = true;
	}
	
	public enum Direction{
		Horizontal,Vertical,None
	}
	/// <summary>
	/// Stays locked until SetToNone snaps into a neighbour or the mouse is released, so a slide
	/// keeps to one axis.
	/// </summary>
	Direction currentDirection = Direction.None;
	public void OnMouseDrag(){
		if(Globals.gm() != GameMode.MiniGame)
			return;
		
		if(dragStarted){
			
			currentMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			Vector3 offset = currentMousePos - startMousePos;
			// Moving the reference point every frame makes offset a per-frame delta, so the move
			// methods add small steps rather than the whole distance since the press.
			startMousePos = currentMousePos;
			
			// Only a frame with no axis chosen picks one; a zero or blocked offset leaves None,
			// and the next frame tries again.
			if(currentDirection == Direction.None)
				currentDirection = GetDirection(offset);
			
			switch(currentDirection){
				
				
			case Direction.Horizontal:	
				MoveHorizontal(offset);
				break;
				
				
			case Direction.Vertical:
				MoveVertical(offset);
				break;
				
				
			case Direction.None:
				break;
				
			}
			
			SetToNone(offset,currentDirection);
				
		}
		
	}
	
	//choose de direction depending of box position and offset, considering if we are moving outside the board
	public Direction GetDirection(Vector3 offset){
		
		
		if(offset.x == 0 && offset.y == 0)
			return Direction.None;
		
		
		
		// The larger absolute component wins, and a tie falls to the vertical branch. For example,
		// offset (3, -1) is horizontal; moving right, it returns Horizontal only if column + 1 <
		// numCols and positions[row, column + 1] is Empty.
		if(Mathf.Abs(offset.x) > Mathf.Abs(offset.y)){
			
			
			if(offset.x > 0){
				
				if((column + 1) < manager.numCols){
				
					if(manager.positions[row,column + 1].mode == CellPosition.PositionMode.Empty )
						return Direction.Horizontal;
					else
						return Direction.None;
				}else{
					return Direction.None;
				}
			}
			else if(offset.x < 0){
				
				if((column - 1) >= 0){
				
					if(manager.positions[row,column - 1].mode == CellPosition.PositionMode.Empty)
						return Direction.Horizontal;
					else
						return Direction.None;
					
				}else{
					return Direction.None;
				}
			}else
				return Direction.None;
		}
		else{
			
			// Positive y is upward, which is row - 1 on this grid.
			if(offset.y > 0){
				if((row - 1) >= 0 ){
				
					if(manager.positions[row-1,column].mode == CellPosition.PositionMode.Empty)
						return Direction.Vertical;
					else
						return Direction.None;
				}else{
					return Direction.None;
				}
			}else if(offset.y < 0){
				if((row + 1) < manager.numRows){
				
					if(manager.positions[row + 1,column].mode == CellPosition.PositionMode.Empty)
						return Direction.Vertical;
					else
						return Direction.None;
				}else{
					return Direction.None;
				}
			}else
				return Direction.None;
		}		
	}
	
	
	//move the the box hoerizontally
	public void MoveHorizontal(Vector3 offset){
		
		//moving right
		if(offset.x > 0){
			
			
			// localPosition is the block's top-left corner, so this probe is the block's right
			// edge after the step, taken at mid-height. The step is applied only if that point
			// falls in an Empty cell inside the board; otherwise the block stays put this frame.
			float X = transform.localPosition.x + manager.cellWidth + offset.x;
			float Y = transform.localPosition.y - manager.cellWidth / 2;
			
			CellPosition cp = manager.PointToCell(new Vector3(X,Y,0));
			
			//inside of the board
			if(cp.row >= 0 && cp.column >= 0 &&  cp.row < manager.numRows && cp.column < manager.numCols ){
				if(manager.positions[cp.row,cp.column].mode == CellPosition.PositionMode.Empty)
					transform.localPosition  += Vector3.right * offset.x;	
			}
			
			
			//moving left
		}else if(offset.x < 0){
			float X = transform.localPosition.x + offset.x;
			float Y = transform.localPosition.y - manager.cellWidth / 2;
			
			CellPosition cp = manager.PointToCell(new Vector3(X,Y,0));
			//inside of the board
			if(cp.row >= 0 && cp.column >= 0 && cp.row < manager.numRows && cp.column < manager.numCols ){
				if(manager.positions[cp.row,cp.column].mode == CellPosition.PositionMode.Empty)
					transform.localPosition  += Vector3.right * offset.x;
			}
			
		}
	}
	
	
	//move the the box vertically
	public void MoveVertical(Vector3 offset){
		if(offset.y > 0){
			
			
			// Vertical probes sit at the horizontal centre: the top edge after the step when
			// moving up, the bottom edge (y - cellWidth + offset.y) when moving down.
			float X = transform.localPosition.x + manager.cellWidth / 2;
			float Y = transform.localPosition.y + offset.y;
			
			CellPosition cp = manager.PointToCell(new Vector3(X,Y,0));
			
			
			//inside of the board
			if(cp.row >= 0 && cp.column >= 0 &&  cp.row < manager.numRows && cp.column < manager.numCols ){
				if(manager.positions[cp.row,cp.column].mode == CellPosition.PositionMode.Empty)
					transform.localPosition  += Vector3.up * offset.y;	
			}
			
		}else if(offset.y < 0){
			
			float X = transform.localPosition.x + manager.cellWidth / 2;
			float Y = transform.localPosition.y - manager.cellWidth + offset.y;
			
			CellPosition cp = manager.PointToCell(new Vector3(X,Y,0));
			
			
			//inside of the board
			if(cp.row >= 0 && cp.column >= 0 && cp.row < manager.numRows && cp.column < manager.numCols ){
				if(manager.positions[cp.row,cp.column].mode == CellPosition.PositionMode.Empty)
					transform.localPosition  += Vector3.up * offset.y;
			}
		}
	}
	
	public void OnMouseUp(){
		
		
		if(Globals.gm() != GameMode.MiniGame)
			return;
		
		
		if(dragStarted){
			// The block's centre picks the cell, so a partly slid block settles in whichever cell
			// holds its centre.
			float X = transform.localPosition.x + manager.cellWidth / 2;
			float Y = transform.localPosition.y - manager.cellWidth / 2;
			
			CellPosition cp = manager.PointToCell(new Vector3(X,Y,0));
			
			if(row != cp.row || column != cp.column){
				if(SoundController.Instance)
					SoundController.Instance.PlaySound(manager.slideSound);
			}
			
			SetToPosition(cp);
			
			// Clearing before filling matters: when the cell is unchanged, both lines hit the same
			// entry, and the reverse order would leave it Empty.
			manager.positions[this.row,this.column].mode = CellPosition.PositionMode.Empty;
			this.row = cp.row;
			this.column = cp.column;
			manager.positions[this.row,this.column].mode = CellPosition.PositionMode.Filled;
			
			currentDirection = Direction.None;
			
			manager.ValidateToWin();
		}
	}
	
	
	public void SetToPosition(CellPosition cp){
		// Converts a cell to the block's top-left position. For example, with startLocalPoint (0,
		// 0) and cellWidth 100, row 1, column 2 gives X = 200, Y = -100; z is kept.
		float X = manager.startLocalPoint.x + cp.column * manager.cellWidth;
		float Y = manager.startLocalPoint.y - cp.row * manager.cellWidth;
		// Cancels any unfinished snap so two coroutines don't move the block at once.
		StopAllCoroutines();
		StartCoroutine(SmoothToPosition(transform.localPosition,new Vector3(X,Y,transform.localPosition.z)));
	}
	
	IEnumerator SmoothToPosition(Vector3 start,Vector3 end){
		float t = 0;
		Vector3 pos;
		
		// t advances 0.1 per step, and each step resumes no sooner than the next frame. The final
		// assignment pins the block exactly on end however the float sum of t lands.
		while(t < 1f){
			t+=.1f;
			pos = Vector3.Lerp(start,end,t);
			yield return new WaitForSeconds(0.0005f);
			transform.localPosition = pos;
		}
		
		transform.localPosition = end;
	}
	
	//set depending off the Direction position relative to the mouse
	public void SetToNone(Vector3 offset,Direction direction){
		switch(direction){
			
		case Direction.Horizontal:

			if(offset.x > 0){
				CellPosition cp1 = manager.PointToCell(new Vector3(transform.localPosition.x + manager.cellWidth/2 , transform.localPosition.y - manager.cellWidth / 2,transform.localPosition.z));
				
				if(cp1.row == row && cp1.column == column + 1){
					SetToPosition(cp1);
					currentDirection = Direction.None;
				}
				
			}else if(offset.x < 0){
				CellPosition cp1 = manager.PointToCell(new Vector3(transform.localPosition.x + manager.cellWidth/2 ,transform.localPosition.y - manager.cellWidth / 2,transform.localPosition.z));
				
				if(cp1.row == row && cp1.column == column - 1){
					SetToPosition(cp1);
					currentDirection = Direction.None;
				}
				
			}
			
			break;
			
			
		case Direction.Vertical:
			
			if(offset.y > 0){
				CellPosition cp1 = manager.PointToCell(new Vector3(transform.localPosition.x + manager.cellWidth/2 , transform.localPosition.y - manager.cellWidth / 2,transform.localPosition.z));
				
				if(cp1.row == row - 1  && cp1.column == column){
					SetToPosition(cp1);
					currentDirection = Direction.None;
				}
				
			}else if(offset.y < 0){
				CellPosition cp1 = manager.PointToCell(new Vector3(transform.localPosition.x + manager.cellWidth/2 , transform.localPosition.y - manager.cellWidth / 2,transform.localPosition.z));
				
				if(cp1.row == row + 1  && cp1.column == column ){
					SetToPosition(cp1);
					currentDirection = Direction.None;
				}
				
			}
			
			break;
		}
	}
}

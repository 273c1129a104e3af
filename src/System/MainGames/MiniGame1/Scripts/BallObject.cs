using System.Collections;
using UnityEngine;

/// <summary>
/// Ball object.
/// </summary>
public class BallObject:MonoBehaviour
{
	/// <summary>
	/// The pointer.
	/// </summary>
	public BallPointer ballPointer;

	/// <summary>
	/// The start row.
	/// </summary>
	public int startRow=1;
	/// <summary>
	/// The start column.
	/// </summary>
	public int startColumn=1;

	/// <summary>
	/// The final row.
	/// </summary>
	public int finalRow;
	/// <summary>
	/// The final column.
	/// </summary>
	public int finalColumn=2;

	/// <summary>
	/// The crow.
	/// </summary>
	public int crow;
	/// <summary>
	/// The current column.
	/// </summary>
	public int ccol;

	//minigame
	/// <summary>
	/// The BallMiniGameManager manager
	/// </summary>
	public BallMiniGameManager manager
	{
		// The manager is looked up through Instance on every access.
		get{return BallMiniGameManager.Instance;}
	}
	
	/// <summary>
	/// set in true when the ball is in final lockotaion
	/// </summary>
	public bool isWinned;
	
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
	/// shows if the graphic pointer was show
	/// </summary>
	private bool poinetrEnabled;

	/// <summary>
	/// The oldr.
	/// </summary>
	int oldr=0;
	/// <summary>
	/// The oldc.
	/// </summary>
	int oldc=0;


	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	public void OnMouseDown()
	{
		
	}
	
	/// <summary>
	/// Raises the mouse up event.
	/// </summary>
	public void OnMouseUp()
	{
		if (Globals.Instance.GetH2GameMode()==GameMode.MiniGame) {
			// A release only counts if an earlier drag passed the threshold and showed the
			// pointer.
			if (poinetrEnabled) {
				//get current mouse posistion
				Vector3 mworldPosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector2 mposition=new Vector2(mworldPosition.x,mworldPosition.y);
				//get the current ball position (need to adjust to the center)
				Vector2 cposition=new Vector2(transform.position.x+manager.cellSize/2,transform.position.y-manager.cellSize/2);
				//diference
				Vector2 dif=mposition-cposition;
				// Moving needs more than half a cell (25 for cellSize 50). Showing the pointer
				// needed only 20, so a release between 20 and 25 hides the pointer without moving.
				if (dif.magnitude>manager.cellSize/2) {
					//apply movement changes
					Move();
				}
				
				poinetrEnabled=false;
				
				
				ballPointer.Hide();
			}
		}
	}

	/// <summary>
	/// Move the ball in to direction defined by ballPointer, usig the manager class.
	/// </summary>
	void Move()
	{
		// A ball that has reached its goal never moves again. The sound plays before we know
		// whether the move is possible.
		if (!isWinned) {
			if (SoundController.Instance)
			SoundController.Instance.PlaySound(manager.slideSound);
			//get a free cell positionin the postion defined by pointer;
			CellPosition nextPosition=manager.GetFreePositionInDirection(this,crow,ccol,ballPointer.currentDirection);
			if (nextPosition.row==-1 && nextPosition.column==-1)
				return;
			// Free the old cell before occupying the new one. When the result is the same cell, it
			// then ends up occupied again rather than freed.
			manager.positions[crow,ccol].isFree=true;
			manager.positions[nextPosition.row,nextPosition.column].isFree=false;
			oldr=crow;
			oldc=ccol;
			crow=nextPosition.row;
			ccol=nextPosition.column;
			//win
			if (crow==finalRow && ccol==finalColumn) {
				StartCoroutine(AnimateInPosition(crow,ccol,true));
			}
			else if (oldr!=crow || oldc!=ccol)
			{
				StartCoroutine(AnimateInPosition(crow,ccol,false));
			}
		}
	}

	/// <summary>
	/// Animates the in position.
	/// </summary>
	/// <returns>The in position.</returns>
	/// <param name="r">Row.</param>
	/// <param name="c">Column.</param>
	IEnumerator AnimateInPosition(int r,int c,bool isWin)
	{
		//clean the animation
		AnimationClip oldClip=animation.GetClip(name+"_move");
		if (oldClip)
		{
			animation.RemoveClip(oldClip);
		}

		//set the positions to animate
		Vector2 end=CellToPoint(r,c);
		float time=GetAnimationTime();
		AnimationCurve xcurve=AnimationCurve.Linear(0,transform.localPosition.x,time,end.x);
		AnimationCurve ycurve=AnimationCurve.Linear(0,transform.localPosition.y,time,end.y);
		// z is held constant; only x and y travel.
		AnimationCurve zcurve=AnimationCurve.Linear(0,transform.localPosition.z,time,transform.localPosition.z);
		AnimationClip clip=new AnimationClip();
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.x",xcurve);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.y",ycurve);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.z",zcurve);
		animation.AddClip(clip,name+"_move");
		animation.Play(name+"_move");
		// isWinned is set, and the win checked, only after the slide animation has finished
		// playing.
		yield return new WaitForSeconds(animation.GetClip(name+"_move").length);
		if (isWin) {
			
			print("you win ");
			isWinned=true;
			//validate for all winned
			manager.Validate();
		}
	}

	/// <summary>
	/// Gets the animation time.
	/// </summary>
	/// <returns>The animation time.</returns>
	public float GetAnimationTime()
	{
		float time=0;
		switch (ballPointer.currentDirection) {
		case BallPointer.Direction.Down:
			// 0.05 s per cell travelled, so 3 cells take 0.15 s. A zero distance becomes 0.001 so
			// the clip has a nonzero length. Move must update oldr/crow before this is read.
			time=0.05f*Mathf.Abs(oldr-crow);
				if (time==0) time=0.001f;
			return time;
		case BallPointer.Direction.Left:
			time=0.05f*Mathf.Abs(oldc-ccol);
				if (time==0) time=0.001f;
			return time;
		case BallPointer.Direction.Up:
			time=0.05f*Mathf.Abs(oldr-crow);
				if (time==0) time=0.001f;
			return time;
		case BallPointer.Direction.Right:
			time=0.05f*Mathf.Abs(oldc-ccol);
				if (time==0) time=0.001f;
			return time;
		}
		return 0.2f;
	}

	/// <summary>
	/// Raises the mouse drag event.
	/// </summary>
	public void OnMouseDrag()
	{
		if (Globals.Instance.GetH2GameMode()==GameMode.MiniGame) {
			if (!poinetrEnabled) {
			//mouse posistion
			Vector3 mworldPosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 mposition=new Vector2(mworldPosition.x,mworldPosition.y);
			//get the current ball position (need to adjust to the center)
			Vector2 cposition=new Vector2(transform.position.x+manager.cellSize/2,transform.position.y-manager.cellSize/2);
			//diference
			Vector2 dif=mposition-cposition;
			// The threshold is 5 units under half a cell, e.g. 20 for cellSize 50.
			if (dif.magnitude>manager.cellSize/2-5)
				{
				//set the pointer enables
				poinetrEnabled=true;
				ballPointer.Show();
				}
			}
		}
	}

	/// <summary>
	/// Inits the game.
	/// </summary>
	public void Init()
	{
		ballPointer.Hide();
	}
	
 
	/// <summary>
	/// Sets the in position.
	/// </summary>
	public void SetInPositionOnStart()
	{
		// Cell to local position: x grows with column and y drops with row. With start (0,0) and
		// cellSize 50, row 2 col 3 gives (150, -100). This must match CellToPoint.
		float x=manager.localStartPoint.x+startColumn*manager.cellSize;
		float y=manager.localStartPoint.y-startRow*manager.cellSize;
		float z=transform.localPosition.z;
		transform.localPosition=new Vector3(x,y,z);
		// The logical cell is reset here too, but isWinned is not; the manager clears it.
		crow=startRow;
		ccol=startColumn;
	}

	/// <summary>
	/// Cells to point.
	/// </summary>
	/// <returns>The to point.</returns>
	/// <param name="row">Row.</param>
	/// <param name="col">Col.</param>
	public Vector2 CellToPoint(int row,int col)
	{
		float x=manager.localStartPoint.x+col*manager.cellSize;
		float y=manager.localStartPoint.y-row*manager.cellSize;
		return new Vector2(x,y);
	}

}

using System;
using UnityEngine;

/// <summary>
/// Sliding-ball puzzle on a square grid. Each ball slides in one direction until it hits an
/// occupied cell. positions[row, col] records which cells are free; rows grow downward and columns
/// grow to the right.
/// </summary>
public class BallMiniGameManager : MonoBehaviour
{
	public enum GameLevel
	{
		Level1,
		Level2
	}
	/// <summary>
	/// The size of one cells.
	/// </summary>
	public float cellSize=50;

	/// <summary>
	/// The local start point.
	/// </summary>
	public Vector3 localStartPoint=Vector2.zero;
	
	//
	// Variables
	//
	private static BallMiniGameManager _manager;
	
	/// <summary>
	/// The balls.
	/// </summary>
	public BallObject[] balls;
	/// <summary>
	/// The positions.
	/// </summary>
	public CellPosition[,] positions;

	/// <summary>
	/// The size of the grid.
	/// </summary>
	public int gridSize=6;

	/// <summary>
	/// The slide sound.
	/// </summary>
	public AudioClip slideSound;

	/// <summary>
	/// The action when game win.
	/// </summary>
	public H2Action actionWhenWin;

	/// <summary>
	/// The a <see cref="GameLevel"/> object, use this to set the game you want to play.
	/// </summary>
	public GameLevel gameLevel=GameLevel.Level1;
	
	//
	// Properties
	//
	/// <summary>
	/// Gets the current BallMiniGameManager instance, you only have one BallMiniGameManager in scene, 
	/// so your can get an instance to this class in any script, just need to use <c>BallMiniGameManager.Instance</c>
	/// </summary>
	/// <value>The current BallMiniGameManager instance</value>
	/// <example>
	/// This sample shows how to get the current BallMiniGameManager instance.
	/// <code>
	/// class Example
	/// {
	/// 	BallMiniGameManager manager;		
	/// 	void Start()
	///  	{
	/// 		manager=BallMiniGameManager.Instance;
	///  	}
	/// }
	/// </code>
	/// </example>
	public static BallMiniGameManager Instance {
		get {
			// Unity's object bool check is also false for a destroyed manager, so a stale
			// reference triggers a new scene search. The getter returns null if no manager exists.
			if (!_manager)
				_manager=FindObjectOfType(typeof(BallMiniGameManager)) as BallMiniGameManager;
			return _manager;
		}
	} 
	
	//
	// Methods
	//
	/// <summary>
	/// Inits the Game.
	/// </summary>
	public void Init()
	{
		_manager=FindObjectOfType(typeof(BallMiniGameManager)) as BallMiniGameManager;		
		//first, need to create the postions charts
		switch (gameLevel) {
		case GameLevel.Level1:
		// Level1 always forces a 6x6 grid and ignores the inspector gridSize. Level2 uses whatever
		// gridSize is set.
		gridSize=6;
		positions=new CellPosition[6,6];
		//first row
		positions[0,0]=new CellPosition(0,0,false);
		// Level1 layout: the outer ring is blocked, and the inner 4x4 is free except cell (4,1).
		positions[0,1]=new CellPosition(0,1,false);
		positions[0,2]=new CellPosition(0,2,false);
		positions[0,3]=new CellPosition(0,3,false);
		positions[0,4]=new CellPosition(0,4,false);
		positions[0,5]=new CellPosition(0,5,false);
		//second row
		positions[1,0]=new CellPosition(1,0,false);
		positions[1,1]=new CellPosition(1,1,true);
		positions[1,2]=new CellPosition(1,2,true);
		positions[1,3]=new CellPosition(1,3,true);
		positions[1,4]=new CellPosition(1,4,true);
		positions[1,5]=new CellPosition(1,5,false);
		//third row
		positions[2,0]=new CellPosition(2,0,false);
		positions[2,1]=new CellPosition(2,1,true);
		positions[2,2]=new CellPosition(2,2,true);
		positions[2,3]=new CellPosition(2,3,true);
		positions[2,4]=new CellPosition(2,4,true);
		positions[2,5]=new CellPosition(2,5,false);
		//fourth row
		positions[3,0]=new CellPosition(3,0,false);
		positions[3,1]=new CellPosition(3,1,true);
		positions[3,2]=new CellPosition(3,2,true);
		positions[3,3]=new CellPosition(3,3,true);
		positions[3,4]=new CellPosition(3,4,true);
		positions[3,5]=new CellPosition(3,5,false);
		//fifth row
		positions[4,0]=new CellPosition(4,0,false);
		positions[4,1]=new CellPosition(4,1,false);
		positions[4,2]=new CellPosition(4,2,true);
		positions[4,3]=new CellPosition(4,3,true);
		positions[4,4]=new CellPosition(4,4,true);
		positions[4,5]=new CellPosition(4,5,false);
		//six row
		positions[5,0]=new CellPosition(5,0,false);
		positions[5,1]=new CellPosition(5,1,false);
		positions[5,2]=new CellPosition(5,2,false);
		positions[5,3]=new CellPosition(5,3,false);
		positions[5,4]=new CellPosition(5,4,false);
		positions[5,5]=new CellPosition(5,5,false);
		//second, set the balls to start position
		for (int i=0;i<balls.Length;i++) {
			balls[i].SetInPositionOnStart();
		}
		//tird, occupate the balls start positions in position chart
		for (int i=0;i<balls.Length;i++) {
			// Start cells are marked occupied only after the layout is built, so the layout cannot
			// overwrite them. A start row or column outside the grid throws.
			positions[balls[i].startRow,balls[i].startColumn].isFree=false;
		}
			break;
		case GameLevel.Level2:
		// Level2 hard-codes indices up to 4 below, so gridSize must be at least 5 or these
		// assignments throw.
		positions=new CellPosition[gridSize,gridSize];
		//all of the  are free
		for (int i=0;i<gridSize;i++) {
			for (int j=0;j<gridSize;j++) {
				positions[i,j]=new CellPosition(i,j,true);
			}
		}
		//setting the border occupated
		for (int i=0;i<gridSize;i++) {
			positions[0,i].isFree=false;//tops
			positions[gridSize-1,i].isFree=false;//botoom
			positions[i,0].isFree=false;//left
			positions[i,gridSize-1].isFree=false;//right
		}
		//setting inner occupated
		//tops
		positions[1,1].isFree=false;
		positions[1,2].isFree=false;
		positions[1,3].isFree=false;
		positions[1,4].isFree=false;
		
		//right
		positions[2,1].isFree=false;
		positions[2,2].isFree=false;
		positions[2,3].isFree=false;
		positions[3,1].isFree=false;
		positions[3,2].isFree=false;
		positions[4,1].isFree=false;
			
		//put the nall in its location
		for (int i=0;i<balls.Length;i++) {
			balls[i].SetInPositionOnStart();
			// In Level2 each ball's pointer object is also switched off here, after the ball has
			// been placed.
			balls[i].ballPointer.gameObject.SetActiveRecursively(false);
		}
		//occupate nall position
		for (int i=0;i<balls.Length;i++) {
			positions[balls[i].startRow,balls[i].startColumn].isFree=false;
		}
		break;
		}
		//inicialize each the ball
		for (int i=0;i<balls.Length;i++) {
			balls[i].Init();
			balls[i].isWinned=false;
		}
		//get if there are a timer
		H2ButtonTimer timer=GetComponentInChildren<H2ButtonTimer>();
		if (timer) {
			// When the timer expires it runs the same action as a real win.
			timer.actionWhenTimePassed=delegate {
				if (actionWhenWin!=null)
					actionWhenWin();
			};
			timer.StartTimer();
		}
		//get if there are a reset button
		GameObject reset=GameObject.Find("reset_mg");
		if (reset) {
			UIButton button=reset.GetComponent<UIButton>();
			if (button) {
				// Reset re-runs Init. That rebuilds positions from scratch and returns every ball
				// to its start cell.
				button.SetValueChangedDelegate(delegate(IUIObject obj) {
					Init();
				});
			}
		}
	}
	
	public void Awake()
	{
	}
	
	/// <summary>
	/// Gets the position of the free cell in direction specified.
	/// </summary>
	/// <returns>The cell position.</returns>
	/// <param name="bo">Ball</param>
	/// <param name="currentRow">Current row.</param>
	/// <param name="currentColumn">Current column.</param>
	/// <param name="direction">Direction.</param>
	public CellPosition GetFreePositionInDirection(BallObject bo,int currentRow,int currentColumn,BallPointer.Direction direction)
	{
		// Scans outward from the neighbour cell to the first occupied cell and returns the cell
		// just before it. If that blocker is this ball's final cell, the ball may enter it.
		// Example: a ball at (2,1) moving Right with column 5 occupied returns (2,4). An occupied
		// neighbour returns the ball's own cell.
		switch (direction) {
		case BallPointer.Direction.Left:
			for (int i=currentColumn-1;i>=0;i--) {
				if (!positions[currentRow,i].isFree)
				{
					if (bo.finalRow==currentRow && bo.finalColumn==i)
						return new CellPosition(currentRow,i);
					else
						return new CellPosition(currentRow,i+1);
				}
			}
			// (-1,-1) means the scan reached the edge with no blocker. The caller treats it as no
			// move.
			return new CellPosition(-1,-1);
		case BallPointer.Direction.Right:
			for (int i=currentColumn+1;i<gridSize;i++) {
				if (!positions[currentRow,i].isFree)
				{
					if (bo.finalRow==currentRow && bo.finalColumn==i)
						return new CellPosition(currentRow,i);
					else
						return new CellPosition(currentRow,i-1);
				}
			}
			return new CellPosition(-1,-1);
		case BallPointer.Direction.Up:
			for (int i=currentRow-1;i>=0;i--) {
				if (!positions[i,currentColumn].isFree)
				{
					if (bo.finalRow==i && bo.finalColumn==currentColumn)
						return new CellPosition(i,currentColumn);
					else
						return new CellPosition(i+1,currentColumn);
				}
			}
			return new CellPosition(-1,-1);
		case BallPointer.Direction.Down:
			for (int i=currentRow+1;i<gridSize;i++) {
				if (!positions[i,currentColumn].isFree)
				{
					if (bo.finalRow==i && bo.finalColumn==currentColumn)
						return new CellPosition(i,currentColumn);
					else
						return new CellPosition(i-1,currentColumn);
				}
			}
			return new CellPosition(-1,-1);
		}
		return new CellPosition(-1,-1);
	}
	/// <summary>
	/// Validates the win.
	/// </summary>
	public void Validate()
	{
		// With an empty balls array this stays true, so the win fires at once.
		bool allAreWinned=true;
		for (int i=0;i<balls.Length;i++) {
			if (!balls[i].isWinned)
			{
				allAreWinned=false;
				break;
			}
		}
		//win
		if (allAreWinned)
		{
			if (actionWhenWin!=null)
				actionWhenWin();
		}
	}
	
	public void Update ()
	{	
		//A
		if (Input.GetKeyUp(KeyCode.A))
		{
			// Pressing A prints the occupancy grid row by row to the console.
			string str=string.Empty;
			for (int row=0;row<gridSize;row++) {
				for (int col=0;col<gridSize;col++) {
					str+=positions[row,col].str()+"  ";
				}
				str+=Environment.NewLine;
			}
			print(str);
		}
	}

	/// <summary>
	/// Raises the draw gizmos event.
	/// </summary>
	public void OnDrawGizmos()
	{
		Vector3 wlocalStart=transform.TransformPoint(localStartPoint);
		// The gizmo is drawn at a fixed z of -30 with radius 4 to mark the grid origin.
		wlocalStart=new Vector3(wlocalStart.x,wlocalStart.y,-30);
		Gizmos.color=Color.cyan;
		Gizmos.DrawSphere(wlocalStart,4);
	}
	
}

/*
 * Runs a grid puzzle of sliding pieces. Init builds a 5x5 cell grid, fixes six static cells, marks
 * the cells the pieces occupy and snaps each piece onto its cell. It also starts a child timer
 * that runs the win action when it fires. PointToCell and CellToPoint convert between local points
 * and cells, with rows growing downward from startLocalPoint. ValidateToWin runs the win action
 * once every piece sits on its final row.
 */
using UnityEngine;

public class DoorMiniGameManager : MonoBehaviour {
	
	public float cellWidth = 80;
	public Vector3 startLocalPoint;
	
	public int numRows = 5;
	public int numCols = 5;
	
	public enum GameLevel{
		Level1,
	}
	
	public CellPosition[,] positions;
	public DoorMovableObject[] doorObjects;
	
			
	public GameLevel gameLevel;
	
	private static DoorMiniGameManager _instance;
	
	
	public H2Action actionWhenWin;
	
	
	public AudioClip slideSound;
	
	public void Awake(){
	}
	
	public void Init(){
		
		switch(gameLevel){
		case GameLevel.Level1:
			
			
			_instance = FindObjectOfType(typeof(DoorMiniGameManager)) as DoorMiniGameManager;
			// The grid is fixed at 5 by 5 whatever numRows and numCols hold.
			positions = new CellPosition[5,5];
			
			
			//Initialize positions
			for(int i=0;i< 5;i++){
				for(int j=0;j< 5;j++){
					positions[i,j] = new CellPosition(i,j);
				}
			}
			
			
			//Initialize static
			positions[1,0].mode = CellPosition.PositionMode.Static;
			positions[1,2].mode = CellPosition.PositionMode.Static;
			positions[1,4].mode = CellPosition.PositionMode.Static;
			positions[3,0].mode = CellPosition.PositionMode.Static;
			positions[3,2].mode = CellPosition.PositionMode.Static;
			positions[3,4].mode = CellPosition.PositionMode.Static;
			
			//Initialize filled
			for(int i=0;i< doorObjects.Length; i++){
				// Each piece's row and column must lie in 0..4 or this throws
				// IndexOutOfRangeException. A piece on a static cell turns that cell Filled.
				positions[doorObjects[i].row,doorObjects[i].column].mode = CellPosition.PositionMode.Filled;
			}
			
			
			//Initialize gameobjects position
			for(int k=0;k< doorObjects.Length;k++){
				doorObjects[k].SetToPosition(new CellPosition(doorObjects[k].row,doorObjects[k].column));
			}
			
			break;
			
		}
		
		H2ButtonTimer btnTimer = GetComponentInChildren<H2ButtonTimer>();
		if(btnTimer){
			// The lambda reads actionWhenWin when the timer fires, so an action assigned after
			// Init still runs.
			btnTimer.actionWhenTimePassed = new H2Action(()=>{
				if(actionWhenWin != null)
					actionWhenWin();
			});
			btnTimer.StartTimer();
		}	
	}
	
	public CellPosition PointToCell(Vector3 point){
		
		int row = 0;
		int col = 0;
		
		// Scans columns -10..99; a point outside them keeps column 0. Example: startLocalPoint.x
		// 0, cellWidth 80, point.x 170 gives column 2, since 160 <= 170 < 240.
		for(int i =-10;i<100;i++){
			if((point.x >= startLocalPoint.x + i * cellWidth) && (point.x < startLocalPoint.x + cellWidth * (i + 1))){
				col = i;
				break;
			}
		}
		
		for(int i =-10;i<100;i++){
			// Y falls as row rises: startLocalPoint.y 0, point.y -100 gives row 1, since -160 <=
			// -100 < -80.
			if((point.y >= startLocalPoint.y - (i + 1) * cellWidth) && (point.y < startLocalPoint.y - (i * cellWidth))){
				row = i;
				break;
			}
		}
		
		return new CellPosition(row,col);
		
	}
	
	public Vector3 CellToPoint(CellPosition cp){
		// Returns the cell's top-left corner, the bound PointToCell tests: row 1, column 2, width
		// 80 gives (160, -80).
		float X = startLocalPoint.x + cp.column * cellWidth;
		float Y = startLocalPoint.y - cp.row * cellWidth;
		float Z = startLocalPoint.z;

		return new Vector3(X,Y,Z);
	}
	
	public static DoorMiniGameManager Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(DoorMiniGameManager)) as DoorMiniGameManager;
			}
			return _instance;
		}
	}
	

	public void ValidateToWin(){
		int testCont = 0;
		for(int i=0;i<doorObjects.Length;i++){
            switch (doorObjects[i].objectType)
            {
                case DoorMovableObject.ObjectType.First:
                    // All three types test only the row; columns are ignored.
                    if (doorObjects[i].row == doorObjects[i].finalRow)
                        testCont++;
                    break;


                case DoorMovableObject.ObjectType.Second:
                    if (doorObjects[i].row == doorObjects[i].finalRow)
                        testCont++;
                    break;


                case DoorMovableObject.ObjectType.Third:
                    if (doorObjects[i].row == doorObjects[i].finalRow)
                        testCont++;
                    break;
            }
		}
            // With no pieces, 0 equals 0 and this branch runs.
            if (testCont == doorObjects.Length)
            {
			    if(actionWhenWin != null){
				actionWhenWin();
                UnityEngine.MonoBehaviour.print("you win");
			}
			else{
                UnityEngine.MonoBehaviour.print("you win");
			}
		}
	}
	
	public void OnDrawGizmos(){
		Gizmos.color = Color.red;
		// Marks the grid origin in world space with a sphere of radius 5.
		Gizmos.DrawSphere(transform.TransformPoint(startLocalPoint),5);
	}
	
	
}

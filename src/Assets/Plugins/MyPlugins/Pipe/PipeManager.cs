/*
 * Runs a pipe puzzle on a grid of cwidth-wide cells whose top-left corner is lu in local
 * coordinates, with rows growing downward. PipeObject pieces call UpdateWater and ControlKrans
 * after each move. UpdateWater walks connected pipes from the piece at row 1, column 5 and
 * switches water effects on or off. When every pipe lies on that path and the end piece opens
 * downward, it hides the pipe emitters and invokes actionWhenWin, which a child H2ButtonTimer also
 * invokes when its time runs out.
 */
using UnityEngine;
using System.Collections.Generic;
[AddComponentMenu("H2/MG/Pipe Manager")]
public class PipeManager : MonoBehaviour {
	//левый угол
	public Vector2 lu;
	/// <summary>
	/// Side length of one grid cell, used both to place pieces and to map positions back to cells.
	/// </summary>
	public float cwidth = 70f;
	
	public int startRow = 1;
	public int startColumn = 5;
	
	public int endRow = 3;
	public int endColumn = 1;
	
	public PipeObject[] pipes;
	
	public GameObject kranA;
	public GameObject kranB;
	
	public ParticleEmitter kranAParticles;
	
	private static PipeManager _instance;
	
	public bool INPOSS = false;
	
	public H2Action actionWhenWin;
	
	/// <summary>
	/// Index values of the pipes reached by the last CalculatePath walk, rebuilt on each
	/// UpdateWater call.
	/// </summary>
	private List<int> pathIndices;
	
	public void Initialize ()
	{
		_instance = FindObjectOfType(typeof(PipeManager)) as PipeManager;
		
		// The two tap pieces sit at row 0, column 5 and at row 4, column 1, the cells PipeObject
		// refuses as drop targets.
		SetInPosition(kranA.gameObject, 0, 5);
		SetInPosition(kranB.gameObject, 4, 1);
		
		H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
		if (timer)
		{
			timer.actionWhenTimePassed = delegate
			{
				if (actionWhenWin != null)
				{
					actionWhenWin();
				}
			};
			timer.StartTimer();
		}
		
		// Hides every child emitter, then shows only the first tap's water, so no pipe starts with
		// water visible.
		ParticleEmitter[] emList = GetComponentsInChildren<ParticleEmitter>();
		for (int i = 0; i < emList.Length; i++)
		{
			emList[i].gameObject.SetActiveRecursively(false);
		}
		kranAParticles.gameObject.SetActiveRecursively(true);
	}
	
	public void SetInPosition(GameObject go, int row, int col)
	{
		Vector2 target = Indices2Position(row, col);
		go.transform.localPosition = new Vector3(target.x, target.y, go.transform.localPosition.z);
	}
	
	public static PipeManager Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(PipeManager)) as PipeManager;
			}
			return _instance;
		}
	}
	
	public Vector2 Indices2Position(int row, int col)
	{
		// Columns move right and rows move down: with lu (0,0) and cwidth 70, row 1, column 5 maps
		// to (350, -70).
		float xpos = lu.x + col * cwidth;
		float ypos = lu.y - row * cwidth;
		return new Vector2(xpos, ypos);
	}
	
	/// <summary>
	/// Рассчитывает индексы по позиции.
	/// </summary>
	/// <param name='pos'>
	/// Позиция в локальных координатах менеджера.
	/// </param>
	public void Position2Indices(Vector3 pos, out int r, out int c)
	{
		// Scans columns and rows from -20 to 19 for the cell whose half-open span holds the point;
		// a point beyond that range leaves the index at 0.
		r = c = 0;
		for (int col = -20; col < 20; col++)
		{
			float x1 = lu.x + col * cwidth;
			float x2 = lu.x + (col + 1) * cwidth;
			if (pos.x >= x1 && pos.x < x2)
			{
				c = col;
				break;
			}
		}
		
		for (int row = -20; row < 20; row++)
		{
			float y2 = lu.y - (row + 1) * cwidth;
			float y1 = lu.y - row * cwidth;
			if (pos.y >= y2 && pos.y < y1)
			{
				r = row;
				break;
			}
		}
	}
	
	public PipeObject GetPipeObject(int r, int c)
	{
		// Linear search over pipes; returns the first piece at the cell, or null when the cell is
		// empty.
		for (int i = 0; i < pipes.Length; i++)
		{
			if (pipes[i].row == r && pipes[i].column == c)
			{
				return pipes[i];
			}
		}
		return null;
	}
	
	public void UpdateWater()
	{
		pathIndices = new List<int>();
		
		// Water flows only when the piece at row 1, column 5 is present, is not a stub and opens
		// upward toward the first tap; otherwise every pipe's water is turned off.
		PipeObject startOb = GetPipeObject(1, 5);
		if (startOb)
		{
			if (startOb.pipeType != PipeObject.PipeObjectType.Stub_Pipe &&
				startOb.HasDirection(PipeObject.PipeDirection.Up))
			{
				CalculatePath(startOb);
				
				//water disable for remainder objects
				List<PipeObject> rests = GetRemainderObjects();
				foreach (PipeObject ob in rests)
				{
					ob.EnableWater1(false);
				}
			}
			else
			{
				foreach (PipeObject ob in pipes)
				{
					ob.EnableWater1(false);
				}
			}
		}
		else
		{
			foreach (PipeObject ob in pipes)
			{
				ob.EnableWater1(false);
			}
		}
		
		// A walk that misses any pipe leaves INPOSS false, so the win check needs every piece
		// connected.
		bool inpos = true;
		for (int i = 0; i < pipes.Length; i++)
		{
			if (!pathIndices.Contains(pipes[i].index))
			{
				inpos = false;
				break;
			}
		}
		
		INPOSS = inpos;
		if (inpos)
		{
			this.pipes = this.GetComponentsInChildren<PipeObject>();
			
			PipeObject endOb = GetPipeObject(endRow, endColumn);
			if (endOb)
			{
				if (endOb.HasDirection(PipeObject.PipeDirection.Down))
				{
					for (int i = 0; i < pipes.Length; i++)
					{
						ParticleEmitter emitter = pipes[i].GetComponentInChildren<ParticleEmitter>();
						if (emitter)
						{
							emitter.gameObject.SetActiveRecursively(false);
						}
					}
					print("YOU WIN");
					if (actionWhenWin != null)
					{
						actionWhenWin();
					}
				}
				
			}
		}
	}
	
	public void CalculatePath (PipeObject obj)
	{
		// Records the index first, so the neighbour filter below excludes this piece.
		pathIndices.Add(obj.index);
		List<PipeObject> friends;
		List<PipeObject.PipeDirection> emptyDirs;
		friends = obj.GetFriends(out emptyDirs);
		
		PrintEmptyDirections(obj, emptyDirs);
		// Water is shown on pieces with an open end; a fully connected piece is turned off, and
		// the start cell is turned off when its one open end faces up or when it has no upward
		// end.
		if (emptyDirs.Count > 0)
		{
			if (obj.pipeType != PipeObject.PipeObjectType.Stub_Pipe)
			{
				if (emptyDirs.Count == 1 && obj.InPos(startRow, startColumn))
				{
					if (emptyDirs[0] == PipeObject.PipeDirection.Up)
					{
						obj.EnableWater1(false);
					}
				}
				else
				{
					if (obj.InPos(startRow, startColumn) && !obj.HasDirection(PipeObject.PipeDirection.Up))
					{
						obj.EnableWater1(false);
					}
					else
					{
						obj.EnableWater1(true);
					}
				}
			}
			
		}
		else
		{
			
			obj.EnableWater1(false);
		}
		
		
		
		List<PipeObject> unVisitedFriends = GetNotVisitedFriends(friends, pathIndices);
		if (unVisitedFriends.Count > 0)
		{
			for (int i = 0; i < unVisitedFriends.Count; i++)
			{
				CalculatePath(unVisitedFriends[i]);
			}
		}
	}
	
	private List<PipeObject> GetNotVisitedFriends(List<PipeObject> friends, List<int> visitedIndices)
	{
		List<PipeObject> rez = new List<PipeObject>();
		for (int i = 0; i < friends.Count; i++)
		{
			if (!visitedIndices.Contains(friends[i].index))
			{
				rez.Add(friends[i]);
			}
		}
		
		return rez;
	}
	
	private void PrintEmptyDirections(PipeObject obj, List<PipeObject.PipeDirection> eDirs)
	{
		string rez = string.Empty;
		foreach (PipeObject.PipeDirection dir in eDirs)
		{
			rez += dir.ToString() + ", ";
		}
		rez = obj.name + ": " + rez;
		print(rez);
	}
	
	private List<PipeObject> GetRemainderObjects()
	{
		List<PipeObject> rez = new List<PipeObject>();
		foreach (PipeObject ob in pipes)
		{
			if (!pathIndices.Contains(ob.index))
			{
				rez.Add(ob);
			}
		}
		return rez;
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Vector3 p0 = transform.TransformPoint(new Vector3(lu.x, lu.y, -5f));
		Gizmos.DrawSphere(p0, 5f);
		// Draws a 6 by 6 cell grid of 7 lines each way in the editor, starting at lu, with a red
		// sphere marking lu.
		int numberOfVLines = 7;
		int numberOfHLines = 7;
		float z = -5f;
		
		for (int i = 0; i < numberOfHLines; i++)
		{
			float x1 = lu.x;
			float y1 = lu.y - i * cwidth;
			
			float x2 = lu.x + 6f * cwidth;
			float y2 = lu.y - i * cwidth;
			Gizmos.DrawLine(transform.TransformPoint(new Vector3(x1, y1, z)), transform.TransformPoint(new Vector3(x2, y2, z)));
		}
		for (int j = 0; j < numberOfVLines; j++)
		{
			float x1 = lu.x + j * cwidth;
			float y1 = lu.y;
			
			float x2 = lu.x + j * cwidth;
			float y2 = lu.y - 6f * cwidth;
			Gizmos.DrawLine(transform.TransformPoint(new Vector3(x1, y1, z)), transform.TransformPoint(new Vector3(x2, y2, z)));
		}
	}
	
	public void ControlKrans()
	{
		// The first tap's particles show while the piece at row 1, column 5 is missing or lacks an
		// upward end, and hide once that piece has one.
		PipeObject ob = GetPipeObject(1, 5);
		ParticleEmitter pe = kranAParticles;
		if (ob)
		{
			if (ob.HasDirection(PipeObject.PipeDirection.Up))
			{
				pe.gameObject.SetActiveRecursively(false);
			}
			else
			{
				pe.gameObject.SetActiveRecursively(true);
				print(ob.name + " not have directon up");
			}
		}
		else
		{
			print("not found poa");
			pe.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void Start()
	{
		Initialize();
	}
	
	public PipeObject TPipe()
	{
		for (int i = 0; i < pipes.Length; i++)
		{
			if (pipes[i].pipeType == PipeObject.PipeObjectType.T_Pipe)
			{
				return pipes[i];
			}
		}
		return null;
	}
}

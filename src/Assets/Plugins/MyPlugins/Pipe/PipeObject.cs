/*
 * Makes one puzzle piece draggable in MiniGame mode and snaps it into a grid cell on release,
 * tweening it with a clip built at run time. After each snap it asks PipeManager to recompute
 * water and the tap, then adjusts the water of the T piece and of the start cell. GetFriends and
 * HasDirection describe how the piece's open ends meet its four neighbours, which the manager's
 * path walk relies on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[AddComponentMenu("H2/MG/Pipe Object")]
public class PipeObject : MonoBehaviour {
	public int row;
	public int column;
	
	public int index;
	
	public int[] frow;
	public int[] fcolumn;
	public enum PipeObjectType {LU_Pipe, Horizontal_Pipe, DR_Pipe, T_Pipe, Stub_Pipe, Vertical_Pipe};
	public PipeObjectType pipeType;
	public enum PipeDirection {Left, Up, Down, Right};
	public PipeDirection[] pipeDirections;
	
	/// <summary>
	/// True while a snap animation runs; PlaceInIndices ignores new placements until it clears.
	/// </summary>
	private bool _animated = false;
	
	/// <summary>
	/// Resting depth, which the snap restores so the piece leaves the shifted drag depth.
	/// </summary>
	private float _oldz = 0f;
	
	public ParticleEmitter water1; 	//вода, перетекающая справа налево
	
	public void OnEnable()
	{
		_oldz = this.transform.localPosition.z;
	}
	
	public PipeManager manager
	{
		get 
		{ 
			return PipeManager.Instance; 
		}
	}
	
	public void PlaceInIndices(int r, int c)
	{
		// Row and column are updated before the tween, so the water walk after it sees the new
		// cell.
		if (!_animated)
		{
			row = r;
			column = c;
			
			Vector2 pos = manager.Indices2Position(r, c);
			Vector3 pos3d = new Vector3(pos.x, pos.y, _oldz);
			StartCoroutine(AnimateInPosition(pos3d, 0.1f));
		}
	}
	
	private IEnumerator AnimateInPosition(Vector3 pos, float time)
	{
		_animated = true;
		// The per-piece clip name lets each snap replace the piece's previous clip instead of
		// piling up new ones.
		string clipName = this.name + "_clip";
		AnimationClip oldClip = this.animation.GetClip(clipName);
		if (oldClip)
		{
			this.animation.RemoveClip(oldClip);
		}
		
		AnimationCurve xcurve = AnimationCurve.EaseInOut(0f, this.transform.localPosition.x, time, pos.x);
		AnimationCurve ycurve = AnimationCurve.EaseInOut(0f, this.transform.localPosition.y, time, pos.y);
		AnimationCurve zcurve = AnimationCurve.EaseInOut(0f, this.transform.localPosition.z, time, pos.z);
		// Scale swells to 110% at the midpoint and returns, giving a small bounce over the tween.
		Keyframe[] scaleFrames = new Keyframe[]{
			new Keyframe(0f, this.transform.localScale.x),
			new Keyframe(time * 0.5f, this.transform.localScale.x * 1.1f),
			new Keyframe(time, this.transform.localScale.x)
		};
		AnimationCurve xscurve = new AnimationCurve(scaleFrames);
		AnimationCurve yscurve = new AnimationCurve(scaleFrames);
		AnimationCurve zscurve = new AnimationCurve(scaleFrames);
		
		AnimationClip clip = new AnimationClip();
		// The empty path targets the piece's own transform.
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
		
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xscurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", yscurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zscurve);
		this.animation.AddClip(clip, clipName);
		this.animation.Play(clipName);
		yield return new WaitForSeconds(this.animation.GetClip(clipName).length);
		_animated = false;
		
		// Order matters: UpdateWater sets the path, the water and INPOSS before the T piece and
		// start cell corrections read the water state.
		manager.UpdateWater();
		manager.ControlKrans();
		CorrectT();
		CorrectStartPipe();
		
		// After a second, if every pipe is on the path, turns off the water at row 3, column 1
		// when that piece opens downward and a win action is set.
		yield return new WaitForSeconds(1f);
		if (manager.INPOSS)
		{
			for (int i = 0; i < manager.pipes.Length; i++)
			{
				if (manager.pipes[i].row == 3 && manager.pipes[i].column == 1 &&
					manager.pipes[i].HasDirection(PipeDirection.Down))
				{
					if (manager.actionWhenWin != null)
					{
						manager.pipes[i].EnableWater1(false);
					}
				}
			}
		}
	}
	
	private Vector3 m_Start;
	private Vector3 m_Current;
	private bool m_Dragged = false;

	public void OnMouseDown ()
	{
		if (Globals.gm() == GameMode.MiniGame)
		{
			if (!m_Dragged)
			{
				m_Dragged = true;
				// Stores the cursor's world position so that each drag step moves the piece by the
				// cursor's change since the last step.
				m_Start = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				_oldz = this.transform.localPosition.z;
				// Moves the piece one unit lower on z while it is dragged; the snap restores
				// _oldz.
				this.transform.localPosition = new Vector3
				(
					this.transform.localPosition.x, 
					this.transform.localPosition.y, 
					this.transform.localPosition.z - 1f
				);
			}
		}
	}
	
	public void OnMouseDrag ()
	{
		if (Globals.gm() == GameMode.MiniGame)
		{
			if (m_Dragged)
			{
				m_Current = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector3 delta = m_Current - m_Start;
				m_Start = m_Current;
				// Only x and y follow the cursor, keeping the shifted depth.
				transform.localPosition += new Vector3(delta.x, delta.y, 0f);
			}
		}
	}
	
	public void OnMouseUp ()
	{
		if (Globals.gm() == GameMode.MiniGame)
		{
			if (m_Dragged)
			{
				m_Dragged = false;
				int _r, _c;
				GetCurrentIndices(out _r, out _c);
				
				// A drop inside the 5-row by 6-column board, other than on the two tap cells,
				// snaps to the new cell; any other drop returns the piece to its current row and
				// column.
				if ((_r >= 0 && _r < 5) && (_c >= 0 && _c < 6))
				{
					if (!IsKranCell(new CellPosition(_r, _c)))
					{
						PlaceInIndices(_r, _c);
					}
					else
					{
						PlaceInIndices(row, column);
					}
					
				}
				else
				{
					PlaceInIndices(row, column);
				}
				
			}
		}
	}
	
	private bool IsKranCell(CellPosition c)
	{
		if (c.row == 0 && c.column == 5)
		{
			return true;
		}
		if (c.row == 4 && c.column == 1)
		{
			return true;
		}
		return false;
	}
	
	private Vector3 GetStartAnimPosition()
	{
		SpriteBase root = GetComponent<SpriteBase>();
		
		// Uses the sprite's centre, half a width right and half a height down from its local
		// position; with width and height 70 at (100, -20) that is (135, -55).
		float xpos = this.transform.localPosition.x + root.width * 0.5f;
		float ypos = this.transform.localPosition.y - root.height * 0.5f;
		float zpos = this.transform.localPosition.z;
		
		return new Vector3(xpos, ypos, zpos);
	}
	
	private void GetCurrentIndices(out int r, out int c)
	{
		r = c = 0;
		Vector3 pos = GetStartAnimPosition();
		manager.Position2Indices(pos, out r, out c);
	}

	public List<PipeObject> GetFriends (out List<PipeObject.PipeDirection> emptyDirections)
	{
		// For each open end, a neighbour counts as connected only when it exists and opens back
		// toward this piece; otherwise that direction goes into emptyDirections. Up means row
		// minus one.
		emptyDirections = new List<PipeObject.PipeDirection>();
		List<PipeObject> friends = new List<PipeObject>();
		PipeObject ob_left = manager.GetPipeObject(row, column - 1);
		PipeObject ob_right = manager.GetPipeObject(row, column + 1);
		PipeObject ob_up = manager.GetPipeObject(row - 1, column);
		PipeObject ob_down = manager.GetPipeObject(row + 1, column);
		
		for (int i = 0; i < pipeDirections.Length; i++)
		{
			switch (pipeDirections[i])
			{
			case PipeDirection.Down:
				if (ob_down)
				{
					if (ob_down.HasDirection(PipeDirection.Up))
					{
						friends.Add(ob_down);
					}
					else
					{
						emptyDirections.Add(PipeDirection.Down);
					}
				}
				else
				{
					emptyDirections.Add(PipeDirection.Down);
				}
				break;
			case PipeDirection.Left:
				if (ob_left)
				{
					if (ob_left.HasDirection(PipeDirection.Right))
					{
						friends.Add(ob_left);
					}
					else
					{
						emptyDirections.Add(PipeDirection.Left);
					}
				}
				else
				{
					emptyDirections.Add(PipeDirection.Left);
				}
				break;
			case PipeDirection.Right:
				if (ob_right)
				{
					if (ob_right.HasDirection(PipeDirection.Left))
					{
						friends.Add(ob_right);
					}
					else
					{
						emptyDirections.Add(PipeDirection.Right);
					}
				}
				else
				{
					emptyDirections.Add(PipeDirection.Right);
				}
				break;
			case PipeDirection.Up:
				if (ob_up)
				{
					if (ob_up.HasDirection(PipeDirection.Down))
					{
						friends.Add(ob_up);
					}
					else
					{
						emptyDirections.Add(PipeDirection.Up);
					}
				}
				else
				{
					emptyDirections.Add(PipeDirection.Up);
				}
				break;
			}
		}
		return friends;
	}
	
	public bool HasDirection(PipeDirection dir)
	{
		for (int i = 0; i < pipeDirections.Length; i++)
		{
			if (pipeDirections[i] == dir)
			{
				return true;
			}
		}
		return false;
	}
	
	public bool InPos(int r, int c)
	{
		return (row == r && column == c);
	}
	
	public void EnableWater1(bool enable)
	{
		// Stub pieces are never toggled, and the active checks call SetActiveRecursively only when
		// the state changes.
		if (pipeType != PipeObjectType.Stub_Pipe)
		{
			if (enable && !water1.gameObject.active)
			{
				water1.gameObject.SetActiveRecursively(true);
			} 
			else if (!enable && water1.gameObject.active)
			{
				water1.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	private void CorrectT()
	{
		// Moves the T piece's active water to one of two offsets, depending on whether its down
		// end or, failing that, its left end is open.
		PipeObject ob = manager.TPipe();
		ParticleEmitter water = ob.GetComponentInChildren<ParticleEmitter>();
		if (water)
		{
			if (water.gameObject.active)
			{
				List<PipeDirection> dirs;
				List<PipeObject> friends = ob.GetFriends(out dirs);
				if (dirs.Contains(PipeDirection.Down))
				{
					water.transform.localPosition = new Vector3(43f, -60f, -7f);
				}
				else if (dirs.Contains(PipeDirection.Left))
				{
					water.transform.localPosition = new Vector3(0f, -35f, -7f);
				}
			}
		}
	}
	
	private void CorrectStartPipe()
	{
		for (int i = 0; i < manager.pipes.Length; i++)
		{
			List<PipeDirection> ds;
			List<PipeObject> fs = manager.pipes[i].GetFriends(out ds);
			// A piece at the start cell whose only open end is the upward one gets no water.
			if (ds.Count == 1 && ds[0] == PipeDirection.Up &&
				manager.pipes[i].row == 1 && manager.pipes[i].column == 5)
			{
				manager.pipes[i].EnableWater1(false);
			}
		}
		
	}
}

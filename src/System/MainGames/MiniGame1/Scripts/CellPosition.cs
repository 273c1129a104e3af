/*
 * A grid cell carrying weight, a free flag and a mode besides its row and column. The + and -
 * operators offset cells, and equality and hashing look only at row and column. Weight, isFree and
 * mode must therefore be compared separately, as FiguresMiniGameManager.IsWin does.
 */
using UnityEngine;

/// <summary>
/// A cell of a mini-game grid: row, column and what the cell holds.
/// Two cells are equal (==) when they have the same row and column.
/// </summary>
[System.Serializable]
public class CellPosition
{
	public enum PositionMode
	{
		Empty,
		Filled,
		Static
	}

	public int row;
	public int column;
	public int weight;
	public bool isFree;
	public PositionMode mode;

	public CellPosition(int row, int column)
	{
		this.row = row;
		this.column = column;
	}

	public CellPosition(int row, int column, bool isFree)
	{
		this.row = row;
		this.column = column;
		this.isFree = isFree;
	}

	/// <summary>
	/// The result keeps the left cell's extra data: (2,3) with weight 4, plus (1,-1), gives (3,2)
	/// with weight 4.
	/// </summary>
	public static CellPosition operator +(CellPosition a, CellPosition b)
	{
		CellPosition c = new CellPosition(a.row + b.row, a.column + b.column, a.isFree);
		c.weight = a.weight;
		c.mode = a.mode;
		return c;
	}

	public static CellPosition operator -(CellPosition a, CellPosition b)
	{
		CellPosition c = new CellPosition(a.row - b.row, a.column - b.column, a.isFree);
		c.weight = a.weight;
		c.mode = a.mode;
		return c;
	}

	public static bool operator ==(CellPosition a, CellPosition b)
	{
		if (ReferenceEquals(a, b)) return true;
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
		return a.row == b.row && a.column == b.column;
	}

	public static bool operator !=(CellPosition a, CellPosition b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		// A non-CellPosition casts to null and so is never equal.
		return this == obj as CellPosition;
	}

	public override int GetHashCode()
	{
		// Uses row and column only, matching ==; for example (1,2) gives 397 ^ 2 = 399.
		return row * 397 ^ column;
	}

	public string str()
	{
		// For example, "(1,2 free)" or "(1,2)".
		return string.Format("({0},{1}{2})", row, column, isFree ? " free" : "");
	}

	public void Print()
	{
		Debug.Log(str());
	}
}

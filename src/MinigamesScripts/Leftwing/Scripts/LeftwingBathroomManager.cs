/*
 * Runs a pipe-routing minigame. It holds the pipe pieces in tumplets, converts between grid
 * row/column and coordinates, and decides which pieces show water. ControlWater turns water off on
 * every piece, then takes the piece at row 1, column 5 as the source and, if it has an Up link,
 * walks connected pieces through ConstrucPath. The walk follows each link to the neighbouring
 * cell. It enters the neighbour when the neighbour has the opposite link; otherwise water shows on
 * the current piece. The path list is reset on each ControlWater run and records pieces that
 * passed water on.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("H2/MG/Leftwing trumplet manager")]
public class LeftwingBathroomManager : MonoBehaviour
{
    /// <summary>
    /// Cached by Instance and Initialize; Unity's bool test treats a destroyed manager as missing,
    /// so Instance searches again.
    /// </summary>
    private static LeftwingBathroomManager _instance;
    /// <summary>
    /// From this corner, column numbers grow toward +x and row numbers toward -y, one cellWidth per
    /// cell in both directions.
    /// </summary>
    public Vector2 luPoint;             // Координаты левого верхнего угла
    public float cellWidth;
    /// <summary>
    /// GetTumplet and GetObjInPos match pieces by their index, row and column fields, whereas
    /// EnableInIndex, Pos13 and Pos14 address pieces by array position.
    /// </summary>
    public LeftwingTrumplet[] tumplets;
    List<int> path = new List<int> ();

    /// <summary>
    /// Overwrites the cached instance with whatever the scene search finds, even if one is already
    /// cached.
    /// </summary>
    public void Initialize()
    {
        _instance = FindObjectOfType (typeof(LeftwingBathroomManager)) as LeftwingBathroomManager;
    }

    #region Доступ к экземпляру класса
    public static LeftwingBathroomManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(LeftwingBathroomManager)) as LeftwingBathroomManager;
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Linear search that returns the first piece whose index field equals index, or null.
    /// </summary>
    public LeftwingTrumplet GetTumplet(int index)
    {
        for (int i = 0; i < tumplets.Length; i++)
        {
            if (tumplets[i].index == index)
            {
                return tumplets[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Turns water on only for the piece at array position ind and off for every other piece,
    /// including piece 3 when ind is not 3.
    /// </summary>
    public void EnableInIndex(int ind, LeftwingTrumplet.WaterDirection dir)
    {
        for (int i = 0; i < tumplets.Length; i++)
        {
            // Piece 3 has two outlets driven through EnableWater3. Left shows the left branch and
            // hides the down one, and Down does the reverse. Any other direction leaves piece 3
            // untouched.
            if (ind == 3 && ind == i)
            {
                switch (dir)
                {
                    case LeftwingTrumplet.WaterDirection.Left:
                        tumplets[3].EnableWater3(true, LeftwingTrumplet.WaterDirection.Left);
                        tumplets[3].EnableWater3(false, LeftwingTrumplet.WaterDirection.Down);
                        break;
                    case LeftwingTrumplet.WaterDirection.Down:
                        tumplets[3].EnableWater3(false, LeftwingTrumplet.WaterDirection.Left);
                        tumplets[3].EnableWater3(true, LeftwingTrumplet.WaterDirection.Down);
                        break;
                }
            }
            else if (ind == i)
            {
                tumplets[ind].EnableWater(true);
            }
            else
            {
                tumplets[i].EnableWater(false);
            }
        }
    }


    /// <summary>
    /// Needs at least eight pieces, since array positions 0 to 7 are read. Returns true when array
    /// piece 1 or array piece 4 reports InPos(1, 4).
    /// </summary>
    bool Pos14()
    {
        LeftwingTrumplet trumplet0 = tumplets[0];
        LeftwingTrumplet trumplet1 = tumplets[1];
        LeftwingTrumplet trumplet2 = tumplets[2];
        LeftwingTrumplet trumplet3 = tumplets[3];
        LeftwingTrumplet trumplet4 = tumplets[4];
        LeftwingTrumplet trumplet5 = tumplets[5];
        LeftwingTrumplet trumplet6 = tumplets[6];
        LeftwingTrumplet trumplet7 = tumplets[7];
        if (trumplet1.InPos(1, 4))
        {
            return true;
        }
        else if (!trumplet1.InPos(1, 4) && trumplet4.InPos(1, 4))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when array piece 2 or array piece 6 reports InPos(1, 3); like Pos14, it reads
    /// positions 0 to 7.
    /// </summary>
    bool Pos13()
    {
        LeftwingTrumplet trumplet0 = tumplets[0];
        LeftwingTrumplet trumplet1 = tumplets[1];
        LeftwingTrumplet trumplet2 = tumplets[2];
        LeftwingTrumplet trumplet3 = tumplets[3];
        LeftwingTrumplet trumplet4 = tumplets[4];
        LeftwingTrumplet trumplet5 = tumplets[5];
        LeftwingTrumplet trumplet6 = tumplets[6];
        LeftwingTrumplet trumplet7 = tumplets[7];
        if (trumplet2.InPos(1, 3))
        {
            return true;
        }
        else if (trumplet6.InPos(1, 3))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Исходя из типов линков на текущей позиции, проверяем как проходит вода.
    /// </summary>
    public void ControlWater()
    {
        // Every piece starts dry, so only pieces reached in this pass can show water.
        for (int i = 0; i < tumplets.Length; i++)
        {
            tumplets[i].EnableWater(false);
        }
        // If no piece sits at the source cell, or it lacks an Up link, everything stays dry and
        // path keeps its previous contents.
        LeftwingTrumplet t = GetObjInPos(1, 5);
        if (t)
        {
            path = new List<int>();
            if (t.HasLinkType(LeftwingTrumplet.LinkType.Up))
            {
                ConstrucPath(t);
            }
        }
    }

    #region Конвертеры индексов и координат
    /// <summary>
    /// Gives the top-left corner of a cell. For example, with luPoint (0, 0) and cellWidth 2, row 1
    /// and column 5 give (10, -2).
    /// </summary>
    public Vector2 IndicesInPosition(int row, int col)
    {
        float x = luPoint.x + col * cellWidth;
        float y = luPoint.y - row * cellWidth;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Tries only cells -10 to 9 on each axis, and each band includes its left and lower edges.
    /// With luPoint (0, 0) and cellWidth 2, pos (5, -3) gives col 2 and row 1. A point exactly on
    /// luPoint.y gives row -1. Out-of-range positions leave 0, which matches a real cell 0.
    /// </summary>
    public void PositionToIndices(Vector3 pos, out int row, out int col)
    {
        row = col = 0;
        // По X
        for (int i = -10; i < 10; i++)
        {
            float x = luPoint.x + i * cellWidth;
            float nextX = luPoint.x + (i + 1) * cellWidth;
            if (pos.x >= x && pos.x < nextX)
            {
                col = i;
                break;
            }
        }
        // По Y
        for (int i = -10; i < 10; i++)
        {
            float nextY = luPoint.y - (i + 1) * cellWidth;
            float y = luPoint.y - i * cellWidth;
            if (pos.y >= nextY && pos.y < y)
            {
                row = i;
                break;
            }
        }
    }

    /// <summary>
    /// ConstrucPath relies on the null result to detect an empty neighbouring cell.
    /// </summary>
    public LeftwingTrumplet GetObjInPos(int row, int col)
    {
        for (int i = 0; i < tumplets.Length; i++)
        {
            if (tumplets[i].row == row && tumplets[i].column == col)
            {
                return tumplets[i];
            }
        }
        return null;
    }
    #endregion
    
    /// <summary>
    /// Рекурсия, которая нам строит путь для воды, включая нужные элементы.
    /// </summary>
    private void ConstrucPath(LeftwingTrumplet t)
    {
        // Rows grow downward, so Up looks at row - 1 and Down looks at row + 1.
        int ci = t.row;
        int cj = t.column;
        // Each link calls EnableWater on t with its own result, so for a piece with several links
        // the last link in linkTypes sets the final state.
        for (int i = 0; i < t.linkTypes.Length; i++)
        {
            switch (t.linkTypes[i])
            {
                case LeftwingTrumplet.LinkType.Left:
                    LeftwingTrumplet left = GetObjInPos(ci, cj - 1);
                    if (!left)
                    {
                        t.EnableWater(true);
                    }
                    else
                    {
                        if (!left.HasLinkType(LeftwingTrumplet.LinkType.Right))
                        {
                            t.EnableWater(true);
                        }
                        else
                        {
                            t.EnableWater(false);
                            // t is recorded before the recursion, so when the neighbour checks its
                            // link back to t, t is already in path and is not entered again. A
                            // piece with several connected links is added once for each of them.
                            path.Add(t.index);
                            if (!path.Contains(left.index))
                            {
                                ConstrucPath(left);
                            }
                        }
                    }
                    break;
                case LeftwingTrumplet.LinkType.Right:
                    LeftwingTrumplet right = GetObjInPos(ci, cj + 1);
                    if (!right)
                    {
                        t.EnableWater(true);
                    }
                    else
                    {
                        if (!right.HasLinkType(LeftwingTrumplet.LinkType.Left))
                        {
                            t.EnableWater(true);
                        }
                        else
                        {
                            t.EnableWater(false);
                            path.Add(t.index);
                            if (!path.Contains(right.index))
                            {
                                ConstrucPath(right);
                            }
                        }
                    }
                    break;
                case LeftwingTrumplet.LinkType.Up:
                    // At the source cell the Up link is the water inlet, so no neighbour is
                    // checked and EnableWater is not called for it.
                    if (t.row == 1 && t.column == 5)
                    {

                    }
                    else
                    {
                        LeftwingTrumplet up = GetObjInPos(ci - 1, cj);
                        if (!up)
                        {
                            t.EnableWater(true);
                        }
                        else
                        {
                            if (!up.HasLinkType(LeftwingTrumplet.LinkType.Down))
                            {
                                t.EnableWater(true);
                            }
                            else
                            {
                                t.EnableWater(false);
                                path.Add(t.index);
                                if (!path.Contains(up.index))
                                {
                                    ConstrucPath(up);
                                }
                            }
                        }
                    }
                    break;
                case LeftwingTrumplet.LinkType.Down:
                    LeftwingTrumplet down = GetObjInPos(ci + 1, cj);
                    if (!down)
                    {
                        t.EnableWater(true);
                    }
                    else
                    {
                        if (!down.HasLinkType(LeftwingTrumplet.LinkType.Up))
                        {
                            t.EnableWater(true);
                        }
                        else
                        {
                            t.EnableWater(false);
                            path.Add(t.index);
                            if (!path.Contains(down.index))
                            {
                                ConstrucPath(down);
                            }
                        }
                    }
                    break;
            }
        }
    }
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// will attached on MagicSquare and will manage numbers of it.
/// </summary>
[AddComponentMenu("H2/MG/Magic square manager")]
public class MagicSquareManager : MonoBehaviour
{
  /// <summary>
  /// MagicSquareManager static instance
  /// </summary>
  static MagicSquareManager _instance;
  /// <summary>
  /// Lazily looks the instance up; it searches the scene again whenever the cached one is missing
  /// or destroyed.
  /// </summary>
  public static MagicSquareManager Instance
  {
    get
    {
      if (!_instance)
        _instance = FindObjectOfType(typeof(MagicSquareManager)) as MagicSquareManager;
      return _instance;
    }
  }
  /// <summary>
  /// the magic square numbers
  /// </summary>
  public MagicSquareNumber[] numbers;
  /// <summary>
  /// magic square lu point, where 0,0 point is placed.
  /// </summary>
  public Vector2 LUPoint;
  /// <summary>
  /// magic square cell width. need for placing of elements.
  /// </summary>
  public float cellWidth;
  /// <summary>
  /// the action that will invoke when magic squeare's rows will equal to 15
  /// </summary>
  public H2Action actionWhenWhinOccured;
  public void Initialize()
  {

    _instance = FindObjectOfType(typeof(MagicSquareManager)) as MagicSquareManager;

    for (int i = 0; i < numbers.Length; i++)
    {
      numbers[i].Init();
    }

    for (int i = 0; i < numbers.Length; i++)
    {
      numbers[i].PlaceInPosition(numbers[i].row, numbers[i].column, 0.3f);
    }

    H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
    if (timer)
    {
      timer.actionWhenTimePassed = () =>
      {
        if (actionWhenWhinOccured != null)
          actionWhenWhinOccured();
      };

      timer.StartTimer();
    }
  }

  /// <summary>
  /// method to calc numbers position object will placed in
  /// </summary>
  public Vector2 IndicesInPosition(int row, int column)
  {
    // Rows run downward, so y falls as row grows. With LUPoint (10, 50), cellWidth 20, row 2,
    // column 1 the result is (30, 10).
    float x = LUPoint.x + column * cellWidth;
    float y = LUPoint.y - row * cellWidth;

    return new Vector2(x, y);
  }
  public void Start()
  {

  }
  /// <summary>
  /// function to validate all rows.
  /// </summary>
  public bool ValidateRows()
  {
    bool res = true;
    // Only rows 0 to 2 are checked, so this assumes a three-row square. It stops at the first row
    // that fails.
    for (int i = 0; i < 3; i++)
    {
      if (!ValidateRow(i))
      {
        res = false;
        break;
      }
    }
    return res;
  }
  /// <summary>
  /// function to validate only one line of elements
  /// </summary>
  public bool ValidateRow(int row)
  {
    // A row holding no numbers sums to 0 and so never validates.
    List<MagicSquareNumber> number = GetNumbersInRow(row);

    int sum = 0;
    foreach (MagicSquareNumber n in number)
    {
      sum += n.number;
    }

    // The row must sum to exactly 15; any other total fails.
    if (sum == 15)
      return true;

    return false;
  }
  /// <summary>
  /// returns all elements in one line
  /// </summary>
  public List<MagicSquareNumber> GetNumbersInRow(int r)
  {
    List<MagicSquareNumber> res = new List<MagicSquareNumber>();
    for (int i = 0; i < numbers.Length; i++)
    {
      // Matches on each number's current row, so the result follows moves and keeps the array
      // order.
      if (numbers[i].row == r)
        res.Add(numbers[i]);
    }

    return res;
  }
  /// <summary>
  /// function to update all textures. If equal to 15, then will set texture as light,
  /// if not, then will reset normal texture
  /// </summary>
  public void UpdateTextures()
  {
    for (int i = 0; i < 3; i++)
    {
      SetActiveTextures(i);
    }
  }
  /// <summary>
  /// set texture to one line.
  /// </summary>
  public void SetActiveTextures(int row)
  {
    // The whole row is lit or reset together, never only some of its numbers.
    if (ValidateRow(row))
    {
      List<MagicSquareNumber> numbers = GetNumbersInRow(row);
      foreach (MagicSquareNumber n in numbers)
      {
        n.SetTexture(MagicSquareNumber.ActiveTexture.Lighted);
      }
    }
    else
    {
      List<MagicSquareNumber> numbers = GetNumbersInRow(row);
      foreach (MagicSquareNumber n in numbers)
      {
        n.SetTexture(MagicSquareNumber.ActiveTexture.Normal);
      }
    }
  }
}

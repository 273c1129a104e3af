/*
 * Places one picture tile on the manager's grid from its current row and column, and shifts it one
 * step with wraparound. finalRow and finalColumn are the indices the manager checks for a win.
 */
using UnityEngine;

public class PictureCell : MonoBehaviour
{

  public int row;
  public int column;

  public int finalRow;
  public int finalColumn;


  void Start()
  {
    SetOnStart();
  }

  public void SetOnStart()
  {
    // Rows grow downward. Example: startPosition (0,0,5), cellSize 40, row 1 and column 2 give
    // (80,-40,5).
    float x = manager.startPosition.x + column * manager.cellSize;
    float y = manager.startPosition.y - row * manager.cellSize;
    float z = manager.startPosition.z;

    transform.localPosition = new Vector3(x, y, z);
  }

  public void MoveLeft()
  {
    column--;
    if (column < 0)
      column = manager.gridSize - 1;

    SetOnStart();
  }
  public void MoveRight()
  {
    column++;
    if (column >= manager.gridSize)
      column = 0;

    SetOnStart();
  }
  public void MoveUp()
  {
    row--;
    if (row < 0)
      row = manager.gridSize - 1;

    SetOnStart();
  }
  public void MoveDown()
  {
    row++;
    if (row >= manager.gridSize)
      row = 0;

    SetOnStart();
  }
  void Update()
  {

  }

  public PictureMiniGameManager manager
  {
    get { return PictureMiniGameManager.Instance; }
  }
}

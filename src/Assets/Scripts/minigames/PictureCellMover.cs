/*
 * Acts as a clickable control that shifts a whole row or column of PictureCells by one step, with
 * wraparound, in the direction set by moverType, then asks the manager to check for a win.
 * Hovering swaps in onTexture and restores the previous texture on exit. A press counts only in
 * MiniGame mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class PictureCellMover : MonoBehaviour {

  public int row;
  public int col;
  /// <summary>
  /// A click counts only if it is released within 1 second of the press, timed by Update, and
  /// within 50 screen pixels of the press point.
  /// </summary>
  float clickTime = 1f;
  float clickOffset = 50;
  public enum MoverType
  {
    HorizontalLeft,
    HorizontalRight,
    VerticalUp,
    VerticalDown,
  }

  public MoverType moverType;
  Vector2 startClickPos;
  Vector2 endClickPos;
  float clickTimer;
  bool clickStarted;
  public Texture2D onTexture;
  Texture2D offTexture;

  public void OnMouseEnter()
  {
    offTexture = (Texture2D)renderer.material.GetTexture("_MainTex");
    renderer.material.SetTexture("_MainTex", onTexture);
  }

  public void OnMouseExit()
  {
    renderer.material.SetTexture("_MainTex", offTexture);
  }

  public void OnMouseDown()
  {
    if(Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
    {
      if (!clickStarted)
      {
        startClickPos = Input.mousePosition;
        clickTimer = 0;
        clickStarted = true;
      }
    }
  }

  public void Update()
  {
    if (clickStarted)
      clickTimer += Time.deltaTime;
  }

  public void OnMouseUp()
  {
    if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
    {
      if (clickStarted)
      {
        endClickPos = Input.mousePosition;

        // Example: a press at (100,100) released at (130,140) after 0.5 s has a distance of 50,
        // which is not below 50, so nothing moves.
        if ((endClickPos - startClickPos).magnitude < clickOffset && clickTimer < clickTime)
        {
          MoveCells();

          clickStarted = false;
          clickTimer = 0;
        }
      }
    }

    // This clears the press even when the click was rejected or the mode changed, so the next
    // press starts fresh timing.
    if (clickStarted)
      clickStarted = false;
  }

  void MoveCells()
  {
    List<PictureCell> cells = null;
    switch (moverType)
    {
      case MoverType.HorizontalLeft:
        // The cell list is gathered before any cell moves, so changing the cells' indices during
        // the loop does not alter which cells shift.
        cells = manager.GetCellsInRow(row);
        for (int i = 0; i < cells.Count; i++)
        {
          cells[i].MoveLeft();
        }
        break;
      case MoverType.HorizontalRight:
        cells = manager.GetCellsInRow(row);
        for (int i = 0; i < cells.Count; i++)
        {
          cells[i].MoveRight();
        }
        break;
      case MoverType.VerticalUp:
        cells = manager.GetCellsInColumn(col);
        for (int i = 0; i < cells.Count; i++)
        {
          cells[i].MoveUp();
        }
        break;
      case MoverType.VerticalDown:
        cells = manager.GetCellsInColumn(col);
        for (int i = 0; i < cells.Count; i++)
        {
          cells[i].MoveDown();
        }
        break;
    }

    manager.ValidateToWin();
  }
  public PictureMiniGameManager manager
  {
    get { return PictureMiniGameManager.Instance; }
  }
}

/*
 * Holds the grid settings PictureCell uses to place itself, caches the child cells on Awake and
 * answers row and column queries for PictureCellMover. A win means every child cell sits at its
 * finalRow and finalColumn; it returns the game mode to Common, then fires actionWhenWin.
 */
using UnityEngine;
using System.Collections.Generic;

public class PictureMiniGameManager : MonoBehaviour {

  public int gridSize = 4;
  public int cellSize = 40;
  public Vector3 startPosition;

  PictureCell[] cells;
  static PictureMiniGameManager _instance;

  public H2Action actionWhenWin;

  public void Awake()
  {
    Init();
  }

  public void Init()
  {
    // The instance is set before the cells are positioned, because SetOnStart reads the grid
    // settings through Instance.
    _instance = FindObjectOfType(typeof(PictureMiniGameManager)) as PictureMiniGameManager;

    cells = GetComponentsInChildren<PictureCell>();
    for (int i = 0; i < cells.Length; i++)
    {
      cells[i].SetOnStart();
    }

    H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
    if(timer)
    {
      // Timer expiry fires the same actionWhenWin as a win, but without the game mode change.
      timer.actionWhenTimePassed = () =>
      {
        if(actionWhenWin!=null)
          actionWhenWin();
      };

      timer.StartTimer();
    }

  }
	
  void Start () 
  {
	
	}

  // Update is called once per frame
  void Update () 
  {
	
	}

  public static PictureMiniGameManager Instance
  {
    get
    {
      if (!_instance)
        _instance = FindObjectOfType(typeof(PictureMiniGameManager)) as PictureMiniGameManager;
      return _instance;
    }
  }

  public List<PictureCell> GetCellsInColumn(int col)
  {
    List<PictureCell> res = new List<PictureCell>();
    for (int i = 0; i < cells.Length; i++)
    {
      if (cells[i].column == col)
      {
        res.Add(cells[i]);
      }
    }

    return res;
  }

  public List<PictureCell> GetCellsInRow(int row)
  {
    List<PictureCell> res = new List<PictureCell>();
    for (int i = 0; i < cells.Length; i++)
    {
      if (cells[i].row == row)
      {
        res.Add(cells[i]);
      }
    }

    return res;
  }

  public void ValidateToWin()
  {
    // This rereads the children rather than using the cached cells array.
    PictureCell[] pcs = GetComponentsInChildren<PictureCell>();
    bool win = true;
    for (int i = 0; i < pcs.Length; i++)
    {
      if(pcs[i].row != pcs[i].finalRow || pcs[i].column != pcs[i].finalColumn)
      {
        win = false;
        break;
      }
    }

    if(win)
    {
      Globals.Instance.SetH2GameMode(GameMode.Common, null);
      if (actionWhenWin != null) actionWhenWin();
    }
  }
}

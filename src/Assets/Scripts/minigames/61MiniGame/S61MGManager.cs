/*
 * Runs a ten-piece puzzle. Initialize resets every S61MGObject, links the pieces into a fixed
 * neighbour graph by their index values and starts an optional child timer. ValidateToWin reports
 * a win once every piece is in the Close state.
 */
using UnityEngine;

[AddComponentMenu("H2/MG/S61 Manager")]
public class S61MGManager : MonoBehaviour
{
  public H2Action actionWhenWin;
  public S61MGObject[] objects;

  static S61MGManager _instance;
  /// <summary>
  /// Finds the manager in the scene on first access and caches it; Initialize replaces the cached
  /// value with a fresh lookup.
  /// </summary>
  public static S61MGManager Instance
  {
    get
    {
      if (!_instance)
        _instance = FindObjectOfType(typeof(S61MGManager)) as S61MGManager;
      return _instance;
    }
  }

  public void Start()
  {

  }

  public void Initialize()
  {
    _instance = FindObjectOfType(typeof(S61MGManager)) as S61MGManager;
    for (int i = 0; i < objects.Length; i++)
    {
      objects[i].SetStateOnInit();
    }

    // Each pair is added in both directions, for example 0 lists 1 and 1 lists 0, so every link is
    // symmetric. Indices 0 to 9 must all exist; otherwise GetObject returns null and the
    // AddNeighboor call on it throws.
    S61MGObject obj = GetObject(0);
    obj.AddNeighboor(1);
    obj.AddNeighboor(4);
    obj.AddNeighboor(3);

    obj = GetObject(1);
    obj.AddNeighboor(0);
    obj.AddNeighboor(4);
    obj.AddNeighboor(5);
    obj.AddNeighboor(2);

    obj = GetObject(2);
    obj.AddNeighboor(1);
    obj.AddNeighboor(5);
    obj.AddNeighboor(6);

    obj = GetObject(3);
    obj.AddNeighboor(0);
    obj.AddNeighboor(4);
    obj.AddNeighboor(7);

    obj = GetObject(4);
    obj.AddNeighboor(0);
    obj.AddNeighboor(1);
    obj.AddNeighboor(5);
    obj.AddNeighboor(8);
    obj.AddNeighboor(7);
    obj.AddNeighboor(3);

    obj = GetObject(5);
    obj.AddNeighboor(1);
    obj.AddNeighboor(2);
    obj.AddNeighboor(6);
    obj.AddNeighboor(9);
    obj.AddNeighboor(8);
    obj.AddNeighboor(4);

    obj = GetObject(6);
    obj.AddNeighboor(2);
    obj.AddNeighboor(5);
    obj.AddNeighboor(9);

    obj = GetObject(7);
    obj.AddNeighboor(3);
    obj.AddNeighboor(4);
    obj.AddNeighboor(8);

    obj = GetObject(8);
    obj.AddNeighboor(7);
    obj.AddNeighboor(4);
    obj.AddNeighboor(5);
    obj.AddNeighboor(9);

    obj = GetObject(9);
    obj.AddNeighboor(8);
    obj.AddNeighboor(5);
    obj.AddNeighboor(6);

    H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
    if(timer)
    {
      // When the timer runs out, it fires the same actionWhenWin as a win.
      timer.actionWhenTimePassed = () =>
      {
        if(actionWhenWin!=null)
          actionWhenWin();
      };

      timer.StartTimer();
    }
  }

  public void ValidateToWin()
  {
    bool win = true;
    // An empty objects array leaves win true.
    for (int i = 0; i < objects.Length; i++)
    {
      if (objects[i].currentState != S61MGObject.State.Close)
      {
        win = false;
        break;
      }
    }

    if (win)
    {
      print("YOU WIN IN THIS GAME!");
      if (actionWhenWin != null) actionWhenWin();
    }
  }

  /// <summary>
  /// Matches each object's index field, not its array position, and returns the first match or
  /// null.
  /// </summary>
  public S61MGObject GetObject(int objIndex)
  {
    for (int i = 0; i < objects.Length; i++)
    {
      if (objects[i].index == objIndex)
        return objects[i];
    }

    return null;
  }
}

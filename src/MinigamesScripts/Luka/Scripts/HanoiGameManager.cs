/*
 * Runs a Towers of Hanoi puzzle on three columns given by base points and colliders; each
 * HanoiDisk keeps its currentColumn and size. Init stacks every disk on startColumn by size and
 * starts an optional timer. During play, ValidateDrop picks the column a dragged disk may land on,
 * and SetDiskInColumn animates it there. VerifyToWin then checks whether all disks share one
 * column other than column 0. The animated flag is true while such a move plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HanoiGameManager : MonoBehaviour
{

  public HanoiDisk[] disks;
  public Vector3[] columnBaseLocalPoints;
  public Collider[] columnColliders;
  public int startColumn;
  public bool animated;
  public H2Action actionWhenWin;

  static HanoiGameManager _instance;
  public static HanoiGameManager Instance
  {
    get
    {
      if (!_instance)
        _instance = FindObjectOfType(typeof(HanoiGameManager)) as HanoiGameManager;
      return _instance;
    }
  }

  public void Awake()
  {
    Init();
  }

  public void Init()
  {
    _instance = FindObjectOfType(typeof(HanoiGameManager)) as HanoiGameManager;

    for (int i = 0; i < disks.Length; i++)
    {
      // This is recorded before stacking because its z is reused as the depth for every later
      // placement.
      disks[i].startDragPosition = disks[i].transform.localPosition;
    }
    SetDiskOnStart();

    H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
    if (timer)
    {
      timer.actionWhenTimePassed = () =>
      {
        if (actionWhenWin != null)
          actionWhenWin();
      };

      timer.StartTimer();
    }
  }

  public List<HanoiDisk> GetDisksOnColumn(int columnNumber)
  {
    List<HanoiDisk> disksOnColumn = new List<HanoiDisk>();
    for (int i = 0; i < disks.Length; i++)
    {
      if (disks[i].currentColumn == columnNumber)
      {
        disksOnColumn.Add(disks[i]);
      }
    }

    return disksOnColumn;
  }

  public float GetColumnHeight(int columnNumber)
  {
    List<HanoiDisk> disksOnColumn = GetDisksOnColumn(columnNumber);
    float height = 0;
    for (int i = 0; i < disksOnColumn.Count; i++)
    {
      height += disksOnColumn[i].GetComponent<SpriteBase>().height;
    }

    return height;
  }

  public void SetDiskInColumn(HanoiDisk disk, int columnNumber)
  {
    float startColumnPointX = columnBaseLocalPoints[columnNumber].x;
    float startZ = disk.startDragPosition.z;
    // Target y is the column base plus the heights of disks counted on that column plus half this
    // disk's height, which puts the disk's centre in place. It is computed before currentColumn
    // changes, so the moving disk counts itself only if it already belongs to this column.
    float height = columnBaseLocalPoints[columnNumber].y + GetColumnHeight(columnNumber) + disk.GetComponent<SpriteBase>().height / 2;

    StartCoroutine(AnimateInPosition(disk, disk.transform.localPosition, new Vector3(startColumnPointX, height, startZ)));
    // currentColumn changes at once, while the animation and the win check finish after the 0.3
    // second clip.
    disk.currentColumn = columnNumber;
    print("column for " + disk.name + " is " + disk.currentColumn);
  }

  public void SetDiskInColumnW(HanoiDisk disk, int columnNumber)
  {
    float startColumnPointX = columnBaseLocalPoints[columnNumber].x;
    float startZ = disk.startDragPosition.z;
    // Stacks by size, not by column content: every larger disk adds its height. Example: heights
    // of 10 and sizes 1, 2 and 3 put size 1 at base y + 20 + 5 and size 3 at base y + 5.
    float height = columnBaseLocalPoints[columnNumber].y + GetLenOfDisksWithSizesGreaterThan(disk.size) + disk.GetComponent<SpriteBase>().height / 2;

    AnimateInPositionW(disk, disk.transform.localPosition, new Vector3(startColumnPointX, height, startZ));
    disk.currentColumn = columnNumber;
    print("column for " + disk.name + " is " + disk.currentColumn);
  }

  public void SetDiskInColumnWUpdate(HanoiDisk disk, int columnNumber)
  {
    for (int i = 0; i < disks.Length; i++)
    {
    }
  }

  public float GetLenOfDisksWithSizesGreaterThan(int size)
  {
    float res = 0;
    for (int i = 0; i < disks.Length; i++)
    {
      if (disks[i].size > size)
      {
        res += disks[i].GetComponent<SpriteBase>().height;
      }
    }

    return res;
  }

  /// <summary>
  /// Builds the same 0.3 second clip as AnimateInPosition but plays it without waiting, so it
  /// neither sets animated nor checks for a win.
  /// </summary>
  public void AnimateInPositionW(HanoiDisk ld, Vector3 start, Vector3 end)
  {


    // Any earlier clip under this disk's name is removed before a new one is added under the same
    // name.
    AnimationClip oldClip = ld.animation.GetClip(ld.name + "_clip");
    if (oldClip)
    {
      ld.animation.RemoveClip(oldClip);
    }

    AnimationCurve xcurve = AnimationCurve.Linear(0, start.x, 0.3f, end.x);
    AnimationCurve ycurve = AnimationCurve.Linear(0, start.y, 0.3f, end.y);
    AnimationCurve zcurve = AnimationCurve.Linear(0, start.z, 0.3f, end.z);

    AnimationClip clip = new AnimationClip();
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);

    ld.animation.AddClip(clip, ld.name + "_clip");
    ld.animation.Play(ld.name + "_clip");
  }

  public IEnumerator AnimateInPosition(HanoiDisk ld, Vector3 start, Vector3 end)
  {

    animated = true;
    AnimationClip oldClip = ld.animation.GetClip(ld.name + "_clip");
    if (oldClip)
    {
      ld.animation.RemoveClip(oldClip);
    }
    AnimationCurve xcurve = AnimationCurve.Linear(0, start.x, 0.3f, end.x);
    AnimationCurve ycurve = AnimationCurve.Linear(0, start.y, 0.3f, end.y);
    AnimationCurve zcurve = AnimationCurve.Linear(0, start.z, 0.3f, end.z);

    AnimationClip clip = new AnimationClip();
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);

    ld.animation.AddClip(clip, ld.name + "_clip");
    ld.animation.Play(ld.name + "_clip");
    yield return new WaitForSeconds(ld.animation.GetClip(ld.name + "_clip").length);
    animated = false;
    VerifyToWin();
  }

  public void SetDiskOnStart()
  {
    for (int i = 0; i < disks.Length; i++)
    {
      SetDiskInColumnW(disks[i], startColumn);
    }
  }

  public int GetMinDiskOnColumn(int columnNumber)
  {
    List<HanoiDisk> disksOnColumn = GetDisksOnColumn(columnNumber);
    // An empty column returns int.MaxValue, so any disk may drop on it.
    int min = int.MaxValue;
    for (int i = 0; i < disksOnColumn.Count; i++)
    {
      if (disksOnColumn[i].size < min)
        min = disksOnColumn[i].size;
    }

    return min;
  }

  /// <summary>
  /// Tests the colliders under mousePos for columns 0, 1 and 2 in that order. It returns the first
  /// column that is either the disk's own or whose smallest disk is larger. Example: a size 2 disk
  /// over column 1 whose smallest disk is 3 gets 1; if that smallest disk were 1, it falls through.
  /// Returns -1 if no column accepts it.
  /// </summary>
  public int ValidateDrop(HanoiDisk ld, Vector2 mousePos)
  {
    if (Globals.NameExistInColliders(Camera.main, mousePos, columnColliders[0].name))
    {
      print("col0 exist");
      if (ld.currentColumn == 0)
        return 0;
      if (GetMinDiskOnColumn(0) > ld.size)
        return 0;
    }

    if (Globals.NameExistInColliders(Camera.main, mousePos, columnColliders[1].name))
    {
      print("col1 exist");
      if (ld.currentColumn == 1)
        return 1;
      if (GetMinDiskOnColumn(1) > ld.size)
        return 1;
    }

    if (Globals.NameExistInColliders(Camera.main, mousePos, columnColliders[2].name))
    {
      print("col2 exist");
      if (ld.currentColumn == 2)
        return 2;
      if (GetMinDiskOnColumn(2) > ld.size)
        return 2;
    }

    return -1;
  }

  public bool IsMinDisk(HanoiDisk ld)
  {
    bool res = true;
    for (int i = 0; i < disks.Length; i++)
    {
      // Disks of equal size, ld included, are skipped, so sizes need to differ between disks.
      if (ld.size != disks[i].size)
      {
        if (ld.size > disks[i].size && ld.currentColumn == disks[i].currentColumn)
        {
          res = false;
          break;
        }
      }
    }

    return res;
  }

  /// <summary>
  /// Returns true when no other disk on ld's column sits at a greater local y, meaning ld is on
  /// top.
  /// </summary>
  public bool IsHigherDisk(HanoiDisk ld)
  {
    List<HanoiDisk> columnDisks = new List<HanoiDisk>();

    for (int i = 0; i < disks.Length; i++)
    {
      if (disks[i].currentColumn == ld.currentColumn)
      {
        if (disks[i].size == ld.size)
          continue;

        columnDisks.Add(disks[i]);
      }
    }

    bool res = true;
    for (int i = 0; i < columnDisks.Count; i++)
    {
      if (columnDisks[i].transform.localPosition.y > ld.transform.localPosition.y)
      {
        res = false;
        break;
      }
    }

    return res;
  }

  public void VerifyToWin()
  {
    // Disk 0's column is taken as the target, so gathering all disks on column 0 never counts as a
    // win.
    int columnNumber = disks[0].currentColumn;
    if (columnNumber == 0)
      return;

    bool win = true;
    for (int i = 0; i < disks.Length; i++)
    {
      if (disks[i].currentColumn != columnNumber)
      {
        win = false;
        break;
      }
    }

    if (win)
    {
      if (actionWhenWin != null) actionWhenWin();
    }
  }
}

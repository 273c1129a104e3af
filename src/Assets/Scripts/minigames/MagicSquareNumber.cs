using UnityEngine;
using System.Collections;

/// <summary>
/// script to manage one number in magic square
/// </summary>
[AddComponentMenu("H2/MG/Magic Square Number")]
public class MagicSquareNumber : MonoBehaviour
{
  /// <summary>
  /// row, where current number is placed
  /// </summary>
  public int row;
  /// <summary>
  /// column, where current number is placed
  /// </summary>
  public int column;
  /// <summary>
  /// actual number of object.
  /// </summary>
  public int number;

  /// <summary>
  /// the light texture to set if active tag
  /// </summary>
  public Texture2D lightTexture;

  #region Privates
  /// <summary>
  /// flag to check if object was animated
  /// </summary>
  private bool _animated;
  private Vector3 _mouseStartPos;
  private Vector3 _mouseCurPos;
  private bool _dragStarted;
  private float _oldZ;
  #endregion

  #region HideInInspector
  /// <summary>
  /// stored texture
  /// </summary>
  [HideInInspector]
  public Texture2D _normalTex;
  #endregion
  /// <summary>
  /// Starts as Normal, the enum default, which matches the texture captured in Init.
  /// </summary>
  ActiveTexture activeTex;
  public enum ActiveTexture
  {
    Normal,
    Lighted,
  }

  #region Built In
  public void OnEnable()
  {
    
  }
  #endregion
  /// <summary>
  /// initializes object
  /// </summary>
  public void Init()
  {
    // Init must run before any move: placement returns to _oldZ as the resting depth, and
    // SetTexture(Normal) restores _normalTex.
    _oldZ = transform.localPosition.z;
    _normalTex = (Texture2D)GetComponent<MeshRenderer>().material.GetTexture("_MainTex");
  }
  #region Mouse functions
  /// <summary>
  /// check if mouse is down on this object, then will drag it
  /// </summary>
  public void OnMouseDown()
  {
    // Dragging works only in minigame mode; presses in any other mode are ignored.
    if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
    {
      if (!_dragStarted)
      {
        _dragStarted = true;
        _mouseStartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _oldZ = transform.localPosition.z;
        // Moves the number one unit lower in local z while it is dragged; _oldZ keeps the depth
        // the placement animation returns to.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 1);
      }
    }
  }

  /// <summary>
  /// drags this object
  /// </summary>
  public void OnMouseDrag()
  {
    if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
    {
      if (_dragStarted)
      {
        _mouseCurPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 delta = _mouseCurPos - _mouseStartPos;
        // Resetting the start point makes each delta per frame; e.g. a mouse x of 2 then 2.5 moves
        // the number by 0.5.
        _mouseStartPos = _mouseCurPos;
        transform.localPosition += delta;
      }
    }
  }

  /// <summary>
  /// on mouse up function. after drag stopped, 
  /// checked for other number.
  /// if exist number on the behind (not moving), those numbers switch their positions
  /// else current number will set in previous indices
  /// </summary>
  public void OnMouseUp()
  {
    if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
    {
      if (_dragStarted)
      {
        // Cleared before placing, so a later press can start a new drag.
        _dragStarted = false;
        MagicSquareNumber otherNumber = GetOtherNumber();
        // Swaps only with a number that is not animating, because PlaceInPosition ignores calls on
        // a busy number.
        if (otherNumber && !otherNumber._animated)
        {
          // The target's cell is cached first because its PlaceInPosition call overwrites row and
          // column.
          int r = otherNumber.row;
          int c = otherNumber.column;

          // The partner moves over 0.3 s and the dragged number over 0.1 s, so the dragged one
          // lands first.
          otherNumber.PlaceInPosition(row, column, 0.3f);
          PlaceInPosition(r, c, 0.1f);

        }
        else
        {
          // With no free target, the number slides back to its own cell.
          PlaceInPosition(row, column, 0.3f);
        }
      }
    }
  }
  #endregion

  /// <summary>
  /// the manager instance variable
  /// </summary>
  MagicSquareManager manager
  {
    get { return MagicSquareManager.Instance; }
  }

  /// <summary>
  /// the method to set object in specified indices and time.
  /// </summary>
  public void PlaceInPosition(int r, int c, float time)
  {
    // Calls made during an animation are ignored, and row and column stay unchanged.
    if (!_animated)
    {
      row = r;
      column = c;
      // The manager converts the grid cell to x and y, and z is the stored resting depth.
      Vector2 vec2 = manager.IndicesInPosition(row, column);
      Vector3 vec3 = new Vector3(vec2.x, vec2.y, _oldZ);

      StartCoroutine(AnimateInPosition(vec3, time));
    }
  }

  /// <summary>
  /// animation
  /// </summary>
  public IEnumerator AnimateInPosition(Vector3 position, float time)
  {
    // Set before the first yield, so swaps and placements skip this number until the clip ends.
    _animated = true;

    // One clip per object name; the previous clip is removed before a new one is added under the
    // same name.
    string clipName = name + "_clip";
    AnimationClip oldClip = animation.GetClip(clipName);
    if (oldClip)
    {
      animation.RemoveClip(oldClip);
    }

    AnimationCurve xcurve = AnimationCurve.EaseInOut(0, transform.localPosition.x, time, position.x);
    AnimationCurve ycurve = AnimationCurve.EaseInOut(0, transform.localPosition.y, time, position.y);
    AnimationCurve zcurve = AnimationCurve.EaseInOut(0, transform.localPosition.z, time, position.z);

    // Scale peaks at 110% halfway through, e.g. scale 1 with time 0.3 gives 1.1 at 0.15 s and 1
    // again at 0.3 s. The x scale drives all three axes.
    Keyframe[] scaleFrames = new Keyframe[] { new Keyframe(0f, transform.localScale.x), new Keyframe(time / 2, transform.localScale.x * 1.1f), new Keyframe(time, transform.localScale.x) };

    AnimationCurve xscurve = new AnimationCurve(scaleFrames);
    AnimationCurve yscurve = new AnimationCurve(scaleFrames);
    AnimationCurve zscurve = new AnimationCurve(scaleFrames);

    AnimationClip clip = new AnimationClip();
    // An empty path targets this object's own Transform.
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);

    clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xscurve);
    clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", yscurve);
    clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zscurve);

    animation.AddClip(clip, clipName);
    animation.Play(clipName);
    // The last keyframe sits at time, so the wait lasts as long as the move.
    yield return new WaitForSeconds(animation.GetClip(clipName).length);
    _animated = false;

    manager.UpdateTextures();

    // In a swap the first number to finish sees its partner still animating, so only the later one
    // checks for a win.
    if (manager.ValidateRows() && !System.Array.Exists(manager.numbers, n => n._animated))
    {
      if (manager.actionWhenWhinOccured != null)
        manager.actionWhenWhinOccured();

      print("You win in this game");
    }
  }

  /// <summary>
  /// function that returns other number, that placed behind current number
  /// </summary>
  MagicSquareNumber GetOtherNumber()
  {
    SpriteBase sprite = GetComponent<SpriteBase>();
    float w = sprite.width;
    float h = sprite.height;
    // Offset by half the width in x and minus half the height in y, 10 units back in z; e.g. w 2,
    // h 2 at (0,0,z) starts at (1,-1,z-10). The ray is cast along +z.
    Vector3 rayStartPosition = new Vector3(transform.position.x + w / 2, transform.position.y - h / 2, transform.position.z - 10);
    Vector3 rayDirection = new Vector3(0, 0, 1);

    Ray ray = new Ray(rayStartPosition, rayDirection);

    RaycastHit[] rh = Physics.RaycastAll(ray);
    foreach (RaycastHit rayhit in rh)
    {
      // The number's own hit is excluded by name, and the first match in RaycastAll's unsorted
      // result is used.
      if (rayhit.transform.GetComponent<MagicSquareNumber>() && rayhit.transform.name != name)
      {
        return rayhit.transform.GetComponent<MagicSquareNumber>();
      }
    }

    return null;
  }

  /// <summary>
  /// change texture state
  /// </summary>
  public void SetTexture(ActiveTexture type)
  {
    // The material changes only on a real state switch; repeating the same type does nothing.
    switch (type)
    {
      case ActiveTexture.Lighted:
        if (activeTex == ActiveTexture.Normal)
        {
          activeTex = ActiveTexture.Lighted;
          GetComponent<MeshRenderer>().material.SetTexture("_MainTex", lightTexture);
        }
        break;
      case ActiveTexture.Normal:
        if (activeTex == ActiveTexture.Lighted)
        {
          activeTex = ActiveTexture.Normal;
          GetComponent<MeshRenderer>().material.SetTexture("_MainTex", _normalTex);
        }
        break;
    }
  }
}

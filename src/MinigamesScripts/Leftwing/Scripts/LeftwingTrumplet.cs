/*
 * A draggable pipe piece in a grid puzzle that keeps its grid cell in row and column and the
 * directions it connects in linkTypes. Pressing it shifts its z by -1 and turns off its water.
 * Dragging moves it in x and y. Releasing snaps it to the grid cell under its sprite's centre. The
 * bathroom manager converts between positions and cells. After the snap clip ends, the manager's
 * ControlWater runs. InValidPosition, InPos and HasLinkType only read state and change nothing.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/MG/Leftwing trumplet")]
public class LeftwingTrumplet : MonoBehaviour
{
    public int index;
    /// <summary>
    /// Target cell used by InValidPosition for every element type except PipeHorz and PipeDR, which
    /// accept their own fixed cells instead.
    /// </summary>
    public int finalRow;
    public int finalColumn;

    public ElementType type;
    /// <summary>
    /// Open ends of this piece, searched by HasLinkType; an empty array matches nothing.
    /// </summary>
    public LinkType[] linkTypes;
    public int row, column;
    /// <summary>
    /// waterParticles1 is the only stream EnableWater touches and is the Left stream of a TPipe;
    /// waterParticles2 is the TPipe Down stream.
    /// </summary>
    public ParticleEmitter waterParticles1;
    public ParticleEmitter waterParticles2;

    /// <summary>
    /// Previous drag sample in world space, replaced every drag frame so the movement is applied in
    /// small deltas.
    /// </summary>
    private Vector3 _mStart;
    private Vector3 _mCur;
    private bool dragged = false;
    /// <summary>
    /// Resting depth, used as the snap target's z so the drag's z shift is undone.
    /// </summary>
    private float _oldZ;
    /// <summary>
    /// True while a snap clip plays; PlaceInPosition does nothing meanwhile.
    /// </summary>
    private bool _animated;

    #region Комплексные проверки
    public bool InValidPosition()
    {
        // PipeHorz and PipeDR each accept two cells whatever finalRow and finalColumn hold. For
        // example, a PipeHorz at row 2, column 2 is valid. Every other type must sit exactly on
        // its final cell.
        if (type == ElementType.PipeHorz)
        {
            if ((row == 1 && column == 4) || (row == 2 && column == 2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (type == ElementType.PipeDR)
        {
            if ((row == 1 && column == 3) || (row == 2 && column == 1))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return (row == finalRow && column == finalColumn);
    }
    #endregion

    #region Доступ к другим классам
    public LeftwingBathroomManager manager
    {
        get
        {
            return LeftwingBathroomManager.Instance;
        }
    }
    #endregion

    /// <summary>
    /// Switches only the first particle object, and only when its active state differs, so repeated
    /// calls change nothing; a missing emitter is skipped.
    /// </summary>
    public void EnableWater(bool enable)
    {
        if (waterParticles1)
        {
            if (enable && !waterParticles1.gameObject.active)
            {
                waterParticles1.gameObject.SetActiveRecursively (true);
            }
            if (!enable && waterParticles1.gameObject.active)
            {
                waterParticles1.gameObject.SetActiveRecursively (false);
            }
        }
    }

    public void EnableWater3(bool enable, WaterDirection direction)
    {
        // Only TPipe pieces react, with Down mapped to waterParticles2 and Left to
        // waterParticles1; other types return unchanged.
        if (type == ElementType.TPipe)
        {
            switch (direction)
            {
                case WaterDirection.Down:
                    if (enable && !waterParticles2.gameObject.active)
                    {
                        waterParticles2.gameObject.SetActiveRecursively (true);
                    }
                    if (!enable && waterParticles2.gameObject.active)
                    {
                        waterParticles2.gameObject.SetActiveRecursively (false);
                    }
                    break;
                case WaterDirection.Left:
                    if (enable && !waterParticles1.gameObject.active)
                    {
                        waterParticles1.gameObject.SetActiveRecursively (true);
                    }
                    if (!enable && waterParticles1.gameObject.active)
                    {
                        waterParticles1.gameObject.SetActiveRecursively (false);
                    }
                    break;
            }
        }
    }

    #region Обработка событий (При клике, при драге и тд)
    public void OnEnable()
    {
        // Records the resting depth before any drag, so a direct PlaceInPosition call still
        // targets the original z.
        _oldZ = transform.localPosition.z;
    }


    public void OnMouseDown()
    {
        // The guard keeps _oldZ from being overwritten with an already shifted depth.
        if (!dragged)
        {
            dragged = true;
            _oldZ = transform.localPosition.z;
            _mStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 1f);
            // All of this piece's water is switched off while it moves; the manager's ControlWater
            // after the snap decides it again.
            EnableWater (false);
            EnableWater3 (false, WaterDirection.Down);
            EnableWater3 (false, WaterDirection.Left);
        }
    }

    public void OnMouseDrag()
    {
        if (dragged)
        {
            _mCur = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Only the x and y of the world-space delta are applied, so z stays shifted. For
            // example, a mouse move from (5,3) to (7,2) moves the piece by (2,-1).
            Vector3 offset = _mCur - _mStart;
            _mStart = _mCur;
            transform.localPosition += new Vector3(offset.x, offset.y, 0);
        }
    }

    public void OnMouseUp()
    {
        if (dragged)
        {
            dragged = false;
            SetToPosition();
        }
    }
    #endregion

    #region Расчет положения спрайта
    private void SetToPosition()
    {
        SpriteBase spr = GetComponent<SpriteBase>();
        int ri, rj;
        // Offsets by half the sprite width to the right and half its height down, which is the
        // centre when the position is the sprite's top-left corner. For example, at (100,-50) a
        // 40x20 sprite is probed at (120,-60).
        float x = transform.localPosition.x + spr.width * 0.5f;
        float y = transform.localPosition.y - spr.height * 0.5f;
        manager.PositionToIndices(new Vector3(x, y, 0), out ri, out rj);
        print("r: " + ri + ", c: " + rj);
        PlaceInPosition(ri, rj, 0.1f);
    }

    public void PlaceInPosition(int r, int c, float time)
    {
        // While a snap is still playing, the request is dropped and row and column keep their old
        // values.
        if (!_animated)
        {
            row = r;
            column = c;
            Vector2 point = manager.IndicesInPosition(row, column);
            Vector3 endPos = new Vector3(point.x, point.y, _oldZ);
            StartCoroutine(AnimateInPosition(endPos, time));
        }
    }

    public IEnumerator AnimateInPosition(Vector3 position, float time)
    {
        _animated = true;
        // The clip name is per object, so the last snap clip is removed before the new one under
        // the same name is added.
        string clipName = name + "_clip";
        AnimationClip oldClip = animation.GetClip(clipName);
        if (oldClip)
        {
            animation.RemoveClip(oldClip);
        }
        // Position eases from its current value to the target over time. The three scale keys grow
        // the piece by 10% at the midpoint and back, and all three axes use the x scale.
        AnimationCurve xcurve = AnimationCurve.EaseInOut(0, transform.localPosition.x, time, position.x);
        AnimationCurve ycurve = AnimationCurve.EaseInOut(0, transform.localPosition.y, time, position.y);
        AnimationCurve zcurve = AnimationCurve.EaseInOut(0, transform.localPosition.z, time, position.z);
        Keyframe[] scaleFrames = new Keyframe[3] { new Keyframe(0, transform.localScale.x), new Keyframe(time / 2f, transform.localScale.x * 1.1f), new Keyframe(time, transform.localScale.x) };
        AnimationCurve xscurve = new AnimationCurve(scaleFrames);
        AnimationCurve yscurve = new AnimationCurve(scaleFrames);
        AnimationCurve zscurve = new AnimationCurve(scaleFrames);
        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xscurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", yscurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zscurve);
        animation.AddClip(clip, clipName);
        animation.Play(clipName);
        // After the clip's length, the lock is cleared and the manager recomputes water using the
        // new row and column.
        yield return new WaitForSeconds (animation.GetClip (clipName).length);
        _animated = false;
        manager.ControlWater ();
    }
    #endregion

    #region Комплексные проверки
    public bool InPos(int r, int c)
    {
        return (row == r && column ==c);
    }

    public bool HasLinkType(LinkType ltype)
    {
        for (int i = 0; i < linkTypes.Length; i++)
        {
            if (ltype == linkTypes[i])
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Перечисления
    public enum ElementType
    {
        PipeLU,             // Труба L U форма
        PipeHorz,           // Труба горизонтальная
        PipeDR,             // Труба D R форма
        TPipe,              // Труба в неполной форме Т
        PipeVert,           // Труба вертикальная
        PipeStub
    }

    public enum LinkType
    {
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// The two streams a TPipe can show, as used by EnableWater3.
    /// </summary>
    public enum WaterDirection
    {
        Left,
        Down
    }
    #endregion
}

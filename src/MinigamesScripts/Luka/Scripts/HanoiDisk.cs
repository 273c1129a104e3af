/*
 * Lets the player drag a Tower of Hanoi disk with the mouse while the game is in MiniGame mode.
 * Rule checks and moves are left to HanoiGameManager.Instance. A press records the start position
 * and allows a drag only when manager.IsMinDisk and manager.IsHigherDisk are both true and
 * manager.animated is false. Dragging keeps the disk under the cursor, and release either hands
 * the disk to the new column or animates it back.
 */
using UnityEngine;

public class HanoiDisk : MonoBehaviour
{
    public int size;
    /// <summary>
    /// Compared with the column the manager reports on release, to tell a real move from a drop
    /// back onto the same column.
    /// </summary>
    public int currentColumn;

    private Vector2 startMousePosition;
    private Vector2 endMousePosition;
    Vector3 currentMouseWorldPosition;
    bool dragStarted = false;
    bool clickStarted = false;
    /// <summary>
    /// Reset on each press and advanced by Update only while clickStarted is true.
    /// </summary>
    float clickTimer = 0;
    float clickMaxTime = 1f;
    float clickMaxDistance = 30f;

    public Vector3 startDragPosition;

    public void OnMouseDown()
    {
        if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
        {
            if (!dragStarted)
            {
                startMousePosition = Input.mousePosition;
                clickTimer = 0;
                if (manager.IsMinDisk(this) && manager.IsHigherDisk(this) && !manager.animated)
                {
                    dragStarted = true;
                }
                // Recorded even when the drag is refused; it is the target whenever the disk is
                // animated back.
                startDragPosition = transform.localPosition;
            }
        }
    }

    public void OnMouseDrag()
    {
        if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
        {
            if (dragStarted)
            {
                Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Depth is fixed 5 units below the manager's world z, then the point is converted
                // into the manager's local space, matching how localPosition is interpreted.
                Vector3 mousePos = new Vector3(mouseWorldPos.x, mouseWorldPos.y, manager.transform.position.z - 5);
                transform.localPosition = manager.transform.InverseTransformPoint(mousePos);
            }
        }
    }

    public void OnMouseUp()
    {
        if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
        {
            if (dragStarted)
            {
                // Вычисляем значение колонки от меньшей к большей в которую был осуществлен drop
                int newColumn = manager.ValidateDrop(this, Input.mousePosition);
                // A negative column means the drop was rejected. A drop onto the disk's own column
                // also animates back, so only a different column goes to SetDiskInColumn.
                // dragStarted is cleared in every case.
                if (newColumn >= 0)
                {
                    dragStarted = false;
                    if (newColumn != currentColumn)
                    {
                        manager.SetDiskInColumn(this, newColumn);
                    }
                    else
                    {
                        // wrong column
                        StartCoroutine(manager.AnimateInPosition(this, transform.localPosition, startDragPosition));
                    }
                }
                else
                {
                    dragStarted = false;
                    StartCoroutine(manager.AnimateInPosition(this, transform.localPosition, startDragPosition));
                }
            }
        }
    }

    public void Update()
    {
        if (clickStarted)
        {
            clickTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Менеджер управляет этой миниигрой.
    /// </summary>
    public HanoiGameManager manager
    {
        // Looked up through HanoiGameManager.Instance on every access, with nothing stored on the
        // disk.
        get
        {
            return HanoiGameManager.Instance;
        }
    }
}

/*
 * Abstract base giving mouse and touch drag components one overridable Drop event.
 */
using UnityEngine;

public abstract class DraggableObject : MonoBehaviour
{
    #region Events
    public virtual event DropDelegate Drop;
    #endregion
}

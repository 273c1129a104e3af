/*
 * Carries the dragged object and the drop collider it was released over to Drop handlers.
 */
using System;
using UnityEngine;

public class DropEventArgs : EventArgs
{
    public Collider dropCollider;
    public DraggableObject draggableObject;

    public DropEventArgs(DraggableObject dragObj, Collider dropCol)
    {
        dropCollider = dropCol;
        draggableObject = dragObj;
    }
}

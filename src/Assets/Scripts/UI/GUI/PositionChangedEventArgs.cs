/*
 * Carries a selection change as the new index and the previous one.
 */
using System;

public class PositionChangedEventArgs : EventArgs
{
    public int newPosition;
    public int oldPosition;

    public PositionChangedEventArgs()
    {
    }

    public PositionChangedEventArgs(int newPos, int oldPos) {
        oldPosition = oldPos;
        newPosition = newPos;
    }
}

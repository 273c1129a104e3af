// Stand-in for UnityEngine.Touch and UnityEngine.TouchPhase: one finger on the screen, as the host set it
// through StandIn.TouchBegan/TouchMoved/TouchEnded (see StandInInput.cs).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		internal int finger;
		internal Vector2 pos, delta;
		internal TouchPhase ph;

		public int fingerId { get { return finger; } }
		public Vector2 position { get { return pos; } }
		public Vector2 deltaPosition { get { return delta; } }
		public TouchPhase phase { get { return ph; } }
	}
}

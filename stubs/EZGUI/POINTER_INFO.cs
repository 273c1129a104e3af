// Stand-in for EZ GUI's POINTER_INFO: the pointer event handed to input delegates (UIScrollList).
public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, DRAG, DRAG_END }

	public INPUT_EVENT evt;
}

/// <summary>
/// Enum with a single member, numbered 0, which is therefore also its default value.
/// </summary>
public enum ActionOnTap
{
	ChangeTextOnMenuAndRemoveSelfFromScene
}

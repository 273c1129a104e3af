public enum ActionOnTap
{
	ChangeTextOnMenuAndRemoveSelfFromScene
}

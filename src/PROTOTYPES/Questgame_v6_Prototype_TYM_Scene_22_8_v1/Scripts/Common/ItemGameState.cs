/// <summary>
/// Two states; NotFounded is 0, so an unset field starts in that state.
/// </summary>
public enum ItemGameState
{
	NotFounded,
	Founded
}

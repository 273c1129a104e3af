/// <summary>
/// Three ordered values, First to Third, numbered 0 to 2.
/// </summary>
public enum eUserPosition
{
	First,
	Second,
	Third
}

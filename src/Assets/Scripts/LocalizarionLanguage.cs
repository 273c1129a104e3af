/// <summary>
/// Six language values, numbered 0 (Russian) to 5 (Italian) in declaration order.
/// </summary>
public enum LocalizarionLanguage
{
	Russian,
	English,
	Espanian,
	DenchMark,
	Fran,
	Italian
}

/// <summary>
/// Contract for an object that is handed a text through one Localize call.
/// </summary>
public interface ILocalizable
{
	void Localize(string text);
}

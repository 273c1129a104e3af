// Stand-in for UnityEngine.KeyCode: the keys the scripts test (values as in the engine's key table).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Alpha1 = 49,
		BackQuote = 96,
		A = 97,
		D = 100,
		Q = 113,
		S = 115,
		W = 119,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
	}
}

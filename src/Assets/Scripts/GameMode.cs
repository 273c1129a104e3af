/// <summary>
/// Seven modes, numbered 0 to 6; the chess knights and squares react to clicks only in MiniGame.
/// </summary>
public enum GameMode
{
	Common,
	Search,
	MiniGame,
	InventoryAction,
	Menu,
	Blum,
	Playing
}

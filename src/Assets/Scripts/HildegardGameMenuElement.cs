/// <summary>
/// Index of each localizable menu element in the menu's element arrays; 2 is the change-name
/// button.
/// </summary>
public enum HildegardGameMenuElement
{
	OptionsButton = 0,
	StartGameButton = 1,
	ChangeNameButton = 2,
	GameNameSprite = 3,
	SoundSprite = 4,
	MusicSprite = 5,
	LanguageSprite = 6,
	CreditsButton = 7,
	HelpButton = 8,
	OkButton = 9,
	NewButton = 10,
	DeleteButton = 11,
	BackButton = 12,
	FullscreenSprite = 13,
	QuitButton = 14,
	HardwareMouse = 15
}

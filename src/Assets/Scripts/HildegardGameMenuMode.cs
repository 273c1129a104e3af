/// <summary>
/// Five menu modes, numbered 0 to 4 in declaration order, with Common first.
/// </summary>
public enum HildegardGameMenuMode
{
	Common,
	OptionsPanelFromCommon,
	SelectNamePanelFromCommon,
	SelectNamePanelFromInputNamePanel,
	InputNamePanelFromSelectNamePanel
}

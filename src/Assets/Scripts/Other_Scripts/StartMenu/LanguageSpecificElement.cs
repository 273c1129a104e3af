using UnityEngine;

//All the gameobjects based on their language should have this component attached.
[AddComponentMenu("CGQuestGame/Main Menu/Language specific element")]
public class LanguageSpecificElement : MonoBehaviour 
{
    public LocalizarionLanguage Language;
	public LanguageSpecificElementCategory ElementCategory;
		
	public enum LanguageSpecificElementCategory
	{
		ShowOptionsPanelButtons,
		ShowNamePanelButtons,
		StartGameButtons,
		Default
	}
}

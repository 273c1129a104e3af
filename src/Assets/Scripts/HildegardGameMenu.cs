/*
 * Runs the main menu scene: Start loads the saved profiles through HGSaver, caches their names,
 * and opens the common view. SetView switches between the common screen, the options panel, the
 * profile list and the name entry box, and records the result in currentMenuMode. Most button
 * handlers check that mode before acting, so a click meant for another screen does nothing. Each
 * localized widget exists once per language in six parallel arrays indexed by
 * HildegardGameMenuElement, and UpdateElement shows and wires only the copy for
 * Globals.UserLanguage. The selected profile lives in HGSaver.currentProfileNumber, which indexes
 * names, userNames and userNameSelectorPositions alike.
 */
using UnityEngine;
using System;

public class HildegardGameMenu : MonoBehaviour {
	/// <summary>
	/// Turned on, with all their children, each time the common view is shown; nothing in this
	/// class turns them off.
	/// </summary>
	public GameObject[] landscapeObjects;
	
	public string debug_scene_name = "Scene1";
	
	/// <summary>
	/// Six parallel per-language arrays. Slot i of every array is the same widget in a different
	/// language, where i is the int value of a HildegardGameMenuElement (0 options button ... 15
	/// hardware mouse sprite). A non-empty array therefore needs at least 16 entries. Slots 3, 4,
	/// 5, 6, 13 and 15 must carry a SpriteBase and the other slots a UIButton.
	/// </summary>
	public GameObject[] hermanElements;
	public GameObject[] englishElements;
	public GameObject[] espanianElements;
	public GameObject[] frenchElements;
	public GameObject[] italianElements;
	public GameObject[] russianElements;
	
	/// <summary>
	/// Shows the selected profile's name from the names cache whenever the common view opens.
	/// </summary>
	public SpriteText currentUserName;
	
	/// <summary>
	/// Optional warning label. It is shown when a committed name matches another profile's label
	/// and hidden again after the next accepted commit.
	/// </summary>
	public SpriteText badNameText;
	
	public UISlider soundSlider;
	public UISlider musicSlider;
	
	public GameObject userNameSelector;
	/// <summary>
	/// One local position per profile slot. The arrow keys let the profile number range over 0 to
	/// 2, so at least three entries are needed.
	/// </summary>
	public Vector3[] userNameSelectorPositions;
	
	/// <summary>
	/// Name labels for the profile list, indexed by profile number; each needs a SpriteText.
	/// UpdateNewDeleteButtons writes slots 0 to 2, so at least three are required.
	/// </summary>
	public GameObject[] userNames;
	public UITextField userNameTextBox;
	
	public Collider keyboardActivator;
	/// <summary>
	/// Language radio buttons. OnFlags maps index 0 to DenchMark, 1 to English, 2 to Espanian, 3 to
	/// Fran, 4 to Italian and 5 to Russian, so six entries are expected.
	/// </summary>
	public UIRadioBtn[] flags;
	
	public UIPanel optionsPanel;
	public UIPanel namePanel;
	public SpriteBase optionsPanelBackground;
	public SpriteBase namePanelBackground;
	
	public GUITexture loadingTexture;
	
	/// <summary>
	/// Clickable areas for the profile list. OnNext matches a click by object name, and the
	/// matching index becomes the profile number, so collider i must belong to profile i.
	/// </summary>
	public Collider[] textBoxColliders;
	
	public UIStateToggleBtn fullScreenCheckBox;
	public UIStateToggleBtn hardwareMouseEnabledCheckBox;
	
	/// <summary>
	/// Cached profile names filled in Start. Null or empty names are shown as "Player" here only;
	/// the substitute is not written back to HGSaver.
	/// </summary>
	private string[] names;
	
	#region ui localization manipulation methods
	/// <summary>
	/// Each property below returns one slot, picked by a fixed index, from the array for the
	/// current Globals.UserLanguage, or null for a language value the switch does not list. The
	/// literal index must equal the int value of the matching HildegardGameMenuElement, because
	/// UpdateElement hides slots by that cast value.
	/// </summary>
	public UIButton OptionsButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[0].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[0].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[0].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[0].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[0].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[0].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public UIButton StartGameButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[1].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[1].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[1].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[1].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[1].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[1].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public UIButton ChangeNameButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[2].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[2].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[2].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[2].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[2].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[2].GetComponent<UIButton>();
			}
			return null;
		}
	}
	/// <summary>
	/// The sprite properties have no handlers; they only display localized text art, so callers
	/// just activate them.
	/// </summary>
	public SpriteBase GameNameSprite
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[3].GetComponent<SpriteBase>();
			case LocalizarionLanguage.English:		return englishElements[3].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Espanian:		return espanianElements[3].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Fran:			return frenchElements[3].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Italian:		return italianElements[3].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Russian:		return russianElements[3].GetComponent<SpriteBase>();
			}
			return null;
		}
	}
	public SpriteBase SoundSprite
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[4].GetComponent<SpriteBase>();
			case LocalizarionLanguage.English:		return englishElements[4].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Espanian:		return espanianElements[4].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Fran:			return frenchElements[4].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Italian:		return italianElements[4].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Russian:		return russianElements[4].GetComponent<SpriteBase>();
			}
			return null;
		}
	}
	public SpriteBase MusicSprite
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[5].GetComponent<SpriteBase>();
			case LocalizarionLanguage.English:		return englishElements[5].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Espanian:		return espanianElements[5].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Fran:			return frenchElements[5].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Italian:		return italianElements[5].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Russian:		return russianElements[5].GetComponent<SpriteBase>();
			}
			return null;
		}
	}
	public SpriteBase LanguageSprite
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[6].GetComponent<SpriteBase>();
			case LocalizarionLanguage.English:		return englishElements[6].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Espanian:		return espanianElements[6].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Fran:			return frenchElements[6].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Italian:		return italianElements[6].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Russian:		return russianElements[6].GetComponent<SpriteBase>();
			}
			return null;
		}
	}
	public UIButton CreditsButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[7].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[7].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[7].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[7].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[7].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[7].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public UIButton HelpButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[8].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[8].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[8].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[8].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[8].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[8].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public UIButton OkButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[9].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[9].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[9].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[9].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[9].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[9].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public UIButton NewButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[10].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[10].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[10].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[10].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[10].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[10].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public UIButton DeleteButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[11].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[11].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[11].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[11].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[11].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[11].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public UIButton BackButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[12].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[12].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[12].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[12].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[12].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[12].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public SpriteBase FullscreenSprite
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[13].GetComponent<SpriteBase>();
			case LocalizarionLanguage.English:		return englishElements[13].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Espanian:		return espanianElements[13].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Fran:			return frenchElements[13].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Italian:		return italianElements[13].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Russian:		return russianElements[13].GetComponent<SpriteBase>();
			}
			return null;
		}
	}
	public UIButton QuitButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[14].GetComponent<UIButton>();
			case LocalizarionLanguage.English:		return englishElements[14].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:		return espanianElements[14].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:			return frenchElements[14].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:		return italianElements[14].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:		return russianElements[14].GetComponent<UIButton>();
			}
			return null;
		}
	}
	public SpriteBase HardwareMouseSprite
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:	return hermanElements[15].GetComponent<SpriteBase>();
			case LocalizarionLanguage.English:		return englishElements[15].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Espanian:		return espanianElements[15].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Fran:			return frenchElements[15].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Italian:		return italianElements[15].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Russian:		return russianElements[15].GetComponent<SpriteBase>();
			}
			return null;
		}
	}
	
	/// <summary>
	/// The slot is first hidden in every language array, and only then is the current language's
	/// copy activated. Reversing the order would hide the copy just shown, because the current
	/// language's array is part of that sweep. Buttons also get their handler set again here, so
	/// after a language switch clicks reach this class from the new copy.
	/// </summary>
	void UpdateElement(HildegardGameMenuElement element)
	{
		switch(element)
		{
		case HildegardGameMenuElement.OptionsButton:
			DiactivateIndex((int)element);
			OptionsButton.gameObject.SetActiveRecursively(true);
			OptionsButton.SetValueChangedDelegate(OnOptionsButton);
			break;
		case HildegardGameMenuElement.StartGameButton:
			DiactivateIndex((int)element);
			StartGameButton.gameObject.SetActiveRecursively(true);
			StartGameButton.SetValueChangedDelegate(OnStartGameButton);
			break;
		case HildegardGameMenuElement.ChangeNameButton:
			DiactivateIndex((int)element);
			ChangeNameButton.gameObject.SetActiveRecursively(true);
			ChangeNameButton.SetValueChangedDelegate(OnChangeNameButton);
			break;
		// Sprite slots are display-only, so they are activated without a handler.
		case HildegardGameMenuElement.GameNameSprite:
			DiactivateIndex((int)element);
			GameNameSprite.gameObject.SetActiveRecursively(true);
			break;
		case HildegardGameMenuElement.SoundSprite:
			DiactivateIndex((int)element);
			SoundSprite.gameObject.SetActiveRecursively(true);
			break;
		case HildegardGameMenuElement.MusicSprite:
			DiactivateIndex((int)element);
			MusicSprite.gameObject.SetActiveRecursively(true);
			break;
		case HildegardGameMenuElement.LanguageSprite:
			DiactivateIndex((int)element);
			LanguageSprite.gameObject.SetActiveRecursively(true);
			break;
		case HildegardGameMenuElement.CreditsButton:
			DiactivateIndex((int)element);
			CreditsButton.gameObject.SetActiveRecursively(true);
			CreditsButton.SetValueChangedDelegate(OnCreditsButton);
			break;
		case HildegardGameMenuElement.HelpButton:
			DiactivateIndex((int)element);
			HelpButton.gameObject.SetActiveRecursively(true);
			HelpButton.SetValueChangedDelegate(OnHelpButton);
			break;
		case HildegardGameMenuElement.OkButton:
			DiactivateIndex((int)element);
			OkButton.gameObject.SetActiveRecursively(true);
			OkButton.SetValueChangedDelegate(OnOkButton);
			break;
		case HildegardGameMenuElement.NewButton:
			DiactivateIndex((int)element);
			NewButton.gameObject.SetActiveRecursively(true);
			NewButton.SetValueChangedDelegate(OnNewButton);
			break;
		case HildegardGameMenuElement.DeleteButton:
			DiactivateIndex((int)element);
			DeleteButton.gameObject.SetActiveRecursively(true);
			DeleteButton.SetValueChangedDelegate(OnDeleteButton);
			break;
		case HildegardGameMenuElement.BackButton:
			DiactivateIndex((int)element);
			BackButton.gameObject.SetActiveRecursively(true);
			BackButton.SetValueChangedDelegate(OnBackButton);
			break;
		case HildegardGameMenuElement.FullscreenSprite:
			DiactivateIndex((int)element);
			FullscreenSprite.gameObject.SetActiveRecursively(true);
			break;
		case HildegardGameMenuElement.QuitButton:
			DiactivateIndex((int)element);
			QuitButton.gameObject.SetActiveRecursively(true);
			QuitButton.SetValueChangedDelegate(OnQuitButton);
			break;
		case HildegardGameMenuElement.HardwareMouse:
			DiactivateIndex((int)element);
			HardwareMouseSprite.gameObject.SetActiveRecursively(true);
			break;
		}
	}
	
	/// <summary>
	/// A language whose array is null or empty is skipped, so only the languages set up in the
	/// Inspector need entries. Any array that has entries must reach index i.
	/// </summary>
	void DiactivateIndex(int i)
	{
		if(hermanElements != null && hermanElements.Length > 0)
		{
			hermanElements[i].SetActiveRecursively(false);
		}
		
		if(englishElements != null && englishElements.Length > 0)
		{
			englishElements[i].SetActiveRecursively(false);
		}
		
		if(russianElements != null && russianElements.Length > 0)
		{
			russianElements[i].SetActiveRecursively(false);
		}
		
		if(frenchElements != null && frenchElements.Length > 0)
		{
			frenchElements[i].SetActiveRecursively(false);
		}
		
		if(italianElements != null && italianElements.Length > 0)
		{
			italianElements[i].SetActiveRecursively(false);
		}
		
		if(espanianElements != null && espanianElements.Length > 0)
		{
			espanianElements[i].SetActiveRecursively(false);
		}
	}
	
	
	/// <summary>
	/// Public form of DiactivateIndex that takes the enum; SetView uses it to hide the profile-list
	/// buttons while a name is being typed.
	/// </summary>
	public void DiactivateElement(HildegardGameMenuElement element)
	{
		DiactivateIndex((int)element);
	}
	
	#endregion
	
	#region menu manipulation methods
	
	/// <summary>
	/// Written only at the end of each SetView case. Update, OnNext and most button handlers read
	/// it to decide whether they act.
	/// </summary>
	private HildegardGameMenuMode currentMenuMode;
	
	/// <summary>
	/// Each case shows the widgets of the target screen and then records the mode. Only the Common
	/// case turns whole panels off; the other cases add to what is already shown.
	/// </summary>
	void SetView(HildegardGameMenuMode mode)
	{
		switch(mode)
		{
		case HildegardGameMenuMode.Common:
			for(int i = 0; i < landscapeObjects.Length; i++)
			{
				landscapeObjects[i].SetActiveRecursively(true);
			}
			
			// Deactivating the two panels recursively below also hides every widget the other
			// views turned on, provided those widgets sit under the panels.
			UpdateElement(HildegardGameMenuElement.StartGameButton);
			UpdateElement(HildegardGameMenuElement.QuitButton);
			UpdateElement(HildegardGameMenuElement.OptionsButton);
			UpdateElement(HildegardGameMenuElement.ChangeNameButton);
			UpdateElement(HildegardGameMenuElement.GameNameSprite);
			
			optionsPanel.gameObject.SetActiveRecursively(false);
			namePanel.gameObject.SetActiveRecursively(false);
			
			// Assumes the current profile number is a valid index into the names array returned by
			// HGSaver.
			currentUserName.Text = names[HGSaver.currentProfileNumber];
			
			currentMenuMode = HildegardGameMenuMode.Common;
			break;
		case HildegardGameMenuMode.OptionsPanelFromCommon:
			// Setting active on the panel object alone does not touch its children, which is why
			// each widget is turned on one by one below.
			optionsPanel.gameObject.active = true;
			optionsPanelBackground.gameObject.active = true;
			
			UpdateElement(HildegardGameMenuElement.SoundSprite);
			UpdateElement(HildegardGameMenuElement.MusicSprite);
			UpdateElement(HildegardGameMenuElement.LanguageSprite);
			UpdateElement(HildegardGameMenuElement.CreditsButton);
			UpdateElement(HildegardGameMenuElement.HelpButton);
			UpdateElement(HildegardGameMenuElement.OkButton);
			UpdateElement(HildegardGameMenuElement.GameNameSprite);
			UpdateElement(HildegardGameMenuElement.FullscreenSprite);
			UpdateElement(HildegardGameMenuElement.HardwareMouse);
			
			soundSlider.gameObject.SetActiveRecursively(true);
			// The slider starts at the stored level. From then on OnSoundChange writes each move
			// back through Globals.SetSound; the music slider below works the same way with
			// OnMusicChange.
			soundSlider.Value = Globals.GetSound();
			soundSlider.SetValueChangedDelegate(OnSoundChange);
			
			musicSlider.gameObject.SetActiveRecursively(true);
			musicSlider.Value = Globals.GetMusic();
			musicSlider.SetValueChangedDelegate(OnMusicChange);
			
			for(int i = 0; i < flags.Length; i++)
			{
				flags[i].gameObject.SetActiveRecursively(true);
				flags[i].SetValueChangedDelegate(OnFlags);
			}
			
			fullScreenCheckBox.gameObject.SetActiveRecursively(true);
			fullScreenCheckBox.SetValueChangedDelegate(OnFullScreenStateChanged);
			// The checkbox mirrors the real Screen.fullScreen, not the pending fullScreenMode
			// field. The choice is applied only when OK is pressed.
			if(Screen.fullScreen)
			{
				fullScreenCheckBox.SetToggleState("Pressed");
			} else
			{
				fullScreenCheckBox.SetToggleState("Released");
			}
			
			hardwareMouseEnabledCheckBox.gameObject.SetActiveRecursively(true);
			// Unlike the fullscreen box, this toggle's handler is attached only after its state
			// has been set from Globals.useNativeCursor.
			if(Globals.useNativeCursor)
			{
				hardwareMouseEnabledCheckBox.SetToggleState("Pressed");
			} else
			{
				hardwareMouseEnabledCheckBox.SetToggleState("Released");
			}
			
			hardwareMouseEnabledCheckBox.SetValueChangedDelegate(OnHardwareMouseChanged);
			
			currentMenuMode = HildegardGameMenuMode.OptionsPanelFromCommon;
			break;
		case HildegardGameMenuMode.SelectNamePanelFromCommon:
			namePanel.gameObject.active = true;
			namePanelBackground.gameObject.active = true;
			// Copies every cached name into its label, so the names array must be at least as long
			// as userNames.
			for(int i = 0; i < userNames.Length; i++)
			{
				userNames[i].SetActiveRecursively(true);
				userNames[i].GetComponent<SpriteText>().Text = names[i];
			}
			for(int i = 0; i < textBoxColliders.Length; i++)
			{
				textBoxColliders[i].gameObject.SetActiveRecursively(true);
			}
			
			UpdateElement(HildegardGameMenuElement.NewButton);
			UpdateElement(HildegardGameMenuElement.DeleteButton);
			UpdateElement(HildegardGameMenuElement.BackButton);
			
			userNameSelector.SetActiveRecursively(true);
			// Places the highlight on the row of the profile that is already selected.
			userNameSelector.transform.localPosition = userNameSelectorPositions[HGSaver.currentProfileNumber];
			
			UpdateNewDeleteButtons();
			
			
			
			currentMenuMode = HildegardGameMenuMode.SelectNamePanelFromCommon;
			break;
		case HildegardGameMenuMode.SelectNamePanelFromInputNamePanel:
			// The name panel is still active from the earlier select view; only the text box is
			// hidden, and the list widgets are turned back on.
			userNameTextBox.gameObject.SetActiveRecursively(false);
			
			for(int i = 0; i < userNames.Length; i++)
			{
				userNames[i].SetActiveRecursively(true);
				userNames[i].GetComponent<SpriteText>().Text = names[i];
			}
			for(int i = 0; i < textBoxColliders.Length; i++)
			{
				textBoxColliders[i].gameObject.SetActiveRecursively(true);
			}
			
			UpdateElement(HildegardGameMenuElement.NewButton);
			UpdateElement(HildegardGameMenuElement.DeleteButton);
			UpdateElement(HildegardGameMenuElement.BackButton);
			
			userNameSelector.SetActiveRecursively(true);
			userNameSelector.transform.localPosition = userNameSelectorPositions[HGSaver.currentProfileNumber];

			UpdateNewDeleteButtons();
			
			currentMenuMode = HildegardGameMenuMode.SelectNamePanelFromInputNamePanel;
			break;
		// Hides the profile list, its buttons and the highlight, then shows the text box filled
		// with the current profile's name. OnInputProfile filters each keystroke and OnNameCommit
		// handles Enter. Focus goes to the box through UIManager so typing reaches it without a
		// click.
		case HildegardGameMenuMode.InputNamePanelFromSelectNamePanel:
			DiactivateElement(HildegardGameMenuElement.NewButton);
			DiactivateElement(HildegardGameMenuElement.DeleteButton);
			DiactivateElement(HildegardGameMenuElement.BackButton);
			for(int i = 0; i < userNames.Length; i++)
			{
				userNames[i].SetActiveRecursively(false);
			}
			for(int i = 0; i < textBoxColliders.Length; i++)
			{
				textBoxColliders[i].gameObject.SetActiveRecursively(false);
			}
			
			userNameSelector.SetActiveRecursively(false);
			
			userNameTextBox.gameObject.SetActiveRecursively(true);
			userNameTextBox.Text = names[HGSaver.currentProfileNumber];
			userNameTextBox.SetValueChangedDelegate(OnInputProfile);
			userNameTextBox.SetCommitDelegate(OnNameCommit);
			
			UIManager.instance.FocusObject = userNameTextBox;
			
			currentMenuMode = HildegardGameMenuMode.InputNamePanelFromSelectNamePanel;
			break;
		}
	}
	
	/// <summary>
	/// Rewrites labels 0 to 2 from the names cache. It is called after every profile move or rename
	/// so the list matches the cache.
	/// </summary>
	void UpdateNewDeleteButtons()
	{
		userNames[0].GetComponent<SpriteText>().Text = names[0];
		userNames[1].GetComponent<SpriteText>().Text = names[1];
		userNames[2].GetComponent<SpriteText>().Text = names[2];
	}
	
	
	#endregion
	
	void ReloadSettings()
	{
		HGSaver.Instance.ClearProfile();
	}
	
	/// <summary>
	/// Order matters. The current profile number is read first, then the default profiles are
	/// created (argument false), then the data is loaded, and only then are the names read and
	/// fullscreen applied. This way the names and settings come from the loaded data.
	/// </summary>
	void Start()
	{
		print(Application.dataPath);
		// The inventory may have no instance in this scene; the Unity object bool check guards
		// that before hiding an inventory left visible from gameplay.
		if(H2Inventory.Instance && H2Inventory.Instance.inventoryVisible)
		{
			H2Inventory.Instance.Hide(null);
		}
		
		HGSaver.Instance.ReadCurrentProfileNumber();
		
		HGSaver.Instance.CreateDefaultProfiles(false);
		
		HGSaver.Instance.Load();
		
		Screen.fullScreen = Globals.GetFullScreen();
		
		names =  HGSaver.Instance.GetUserNames();
		
		for(int i = 0; i < names.Length; i++)
		{
			if(names[i] == null || names[i] == string.Empty)
			{
				names[i] = "Player";
			}
		}
		
		// Clicks anywhere are sent to OnNext, which reacts only while the profile list is open.
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		
		SetView(HildegardGameMenuMode.Common);	
	}
	
	/// <summary>
	/// While either profile-list mode is active, the arrow keys move the selection one step per key
	/// release, clamped to 0..2. For example, at profile 2 Down does nothing, and Up changes to
	/// profile 1 and moves the highlight to position 1.
	/// </summary>
	void Update()
	{
		if(currentMenuMode == HildegardGameMenuMode.SelectNamePanelFromCommon
			|| currentMenuMode == HildegardGameMenuMode.SelectNamePanelFromInputNamePanel)
		{
			if(Input.GetKeyUp(KeyCode.UpArrow))			
			{
				if(HGSaver.currentProfileNumber > 0)
				{
					HGSaver.Instance.ChangeProfile(HGSaver.currentProfileNumber - 1, "Update()");
					userNameSelector.transform.localPosition = userNameSelectorPositions[HGSaver.currentProfileNumber];
					UpdateNewDeleteButtons();
				}
			}
			if(Input.GetKeyUp(KeyCode.DownArrow))			
			{
				if(HGSaver.currentProfileNumber < 2)
				{
					HGSaver.Instance.ChangeProfile(HGSaver.currentProfileNumber + 1, "Update()");
					userNameSelector.transform.localPosition = userNameSelectorPositions[HGSaver.currentProfileNumber];
					UpdateNewDeleteButtons();
				}
			}
		}
	}
	
	/// <summary>
	/// Resolves the clicked object's name from the screen point and compares it with each
	/// collider's name. The first match changes the profile, moves the highlight and refreshes the
	/// labels. Outside the list modes the click is only printed.
	/// </summary>
	public void OnNext(Vector2 info)
	{
		if(currentMenuMode == HildegardGameMenuMode.SelectNamePanelFromCommon
			|| currentMenuMode == HildegardGameMenuMode.SelectNamePanelFromInputNamePanel)
		{
			for(int i = 0; i < textBoxColliders.Length; i++)
			{
				if(textBoxColliders[i].gameObject.name == Globals.GetObjectNameFromScreenPoint(Camera.main, info))
				{
					print("change profile to " + i);
					HGSaver.Instance.ChangeProfile(i, "OnNext(Vector2 info)");
					userNameSelector.transform.localPosition = userNameSelectorPositions[i];
					UpdateNewDeleteButtons();
					break;
				}
			}
		}
		else
		{
			print(currentMenuMode);
		}
	}
	
	void OnOptionsButton(IUIObject obj)
	{
		if(currentMenuMode == HildegardGameMenuMode.Common)
		{
			SetView(HildegardGameMenuMode.OptionsPanelFromCommon);
		}
	}
	
	/// <summary>
	/// With no saved level name the game starts at "Scene1". Globals.CorrectSceneName is called
	/// between that default and the load, so the level loaded is whatever savedLevelName holds
	/// afterwards.
	/// </summary>
	void OnStartGameButton(IUIObject obj)
	{
		if(currentMenuMode == HildegardGameMenuMode.Common)
		{
			// The loading image is optional; when assigned it is shown before the blocking level
			// load.
			if(loadingTexture != null)
			{
				loadingTexture.gameObject.SetActiveRecursively(true);
			}
			
			if(string.IsNullOrEmpty(Globals.savedLevelName))
			{
				Globals.savedLevelName = "Scene1";
			}
			
			Globals.CorrectSceneName();
			Application.LoadLevel(Globals.savedLevelName);
		}		
	}
	
	/// <summary>
	/// Runs without a mode check; the button is wired only while the options panel is shown.
	/// </summary>
	void OnCreditsButton(IUIObject obj)
	{
		Application.LoadLevel("Credits");
	}
	
	void OnHelpButton(IUIObject obj)
	{
		
	}
	
	/// <summary>
	/// Returns to the common view, saves, and then applies fullscreen from the checkbox. The screen
	/// mode is changed and stored only when it differs. For example, if the box is Released while
	/// the game runs fullscreen, fullScreenMode becomes false, and both Screen.fullScreen and the
	/// stored flag are set to false.
	/// </summary>
	void OnOkButton(IUIObject obj)
	{
		if(currentMenuMode == HildegardGameMenuMode.OptionsPanelFromCommon)
		{
			SetView(HildegardGameMenuMode.Common);
			HGSaver.Instance.Save();
			// The box's current state is read again here, so the result does not depend on whether
			// OnFullScreenStateChanged fired.
			if(fullScreenCheckBox.StateName == "Pressed")
			{
				fullScreenMode = true;
			}
			else
			{
				fullScreenMode = false;
			}
			if(fullScreenMode != Screen.fullScreen)
			{
				Screen.fullScreen = fullScreenMode;
				Globals.SetFullScreen(fullScreenMode);
			}
		}
	}
	
	void OnNewButton(IUIObject obj)
	{
		if(currentMenuMode == HildegardGameMenuMode.SelectNamePanelFromCommon
			|| currentMenuMode == HildegardGameMenuMode.SelectNamePanelFromInputNamePanel)
		{
			SetView(HildegardGameMenuMode.InputNamePanelFromSelectNamePanel);
		}
	}
	
	/// <summary>
	/// After HGSaver clears the selected profile, the cache entry and the label both take
	/// Globals.currentUserName as it stands once ClearProfile returns.
	/// </summary>
	void OnDeleteButton(IUIObject obj)
	{
		if(currentMenuMode == HildegardGameMenuMode.SelectNamePanelFromCommon
			|| currentMenuMode == HildegardGameMenuMode.SelectNamePanelFromInputNamePanel)
		{
			HGSaver.Instance.ClearProfile();
			names[HGSaver.currentProfileNumber] = Globals.currentUserName;
			userNames[HGSaver.currentProfileNumber].GetComponent<SpriteText>().Text = Globals.currentUserName;
			UpdateNewDeleteButtons();
		}
	}
	
	/// <summary>
	/// Saves and returns to the common view from either name-list mode, with no mode check.
	/// </summary>
	void OnBackButton(IUIObject obj)
	{
		HGSaver.Instance.Save();
		SetView(HildegardGameMenuMode.Common);
	}
	
	/// <summary>
	/// Saves before quitting so the profile and settings written through HGSaver are kept.
	/// </summary>
	void OnQuitButton(IUIObject obj)
	{
		HGSaver.Instance.Save();
		Application.Quit();
	}
	
	
	void OnChangeNameButton(IUIObject obj)
	{
		if(currentMenuMode == HildegardGameMenuMode.Common)
		{
			SetView(HildegardGameMenuMode.SelectNamePanelFromCommon);
		}
	}
	
	/// <summary>
	/// The flags are tested in the order 1, 2, 5, 0, 3, 4, and the first one set wins. If none is
	/// set, the language stays as it was. The slots of the options panel and the common screen are
	/// then refreshed in the new language. The profile-list buttons are not refreshed here; SetView
	/// rewires them when that panel next opens.
	/// </summary>
	public void OnFlags(IUIObject obj)
	{
		if(flags[1].Value)
		{
			Globals.UserLanguage = LocalizarionLanguage.English;
		}
		else if(flags[2].Value)
		{
			Globals.UserLanguage = LocalizarionLanguage.Espanian;
		}
		else if(flags[5].Value)
		{
			Globals.UserLanguage = LocalizarionLanguage.Russian;
		}
		else if(flags[0].Value)
		{
			Globals.UserLanguage = LocalizarionLanguage.DenchMark;
		}
		else if(flags[3].Value)
		{
			Globals.UserLanguage = LocalizarionLanguage.Fran;
		}
		else if(flags[4].Value)
		{
			Globals.UserLanguage = LocalizarionLanguage.Italian;
		}
		
		//update ui
		
		UpdateElement(HildegardGameMenuElement.SoundSprite);
		UpdateElement(HildegardGameMenuElement.MusicSprite);
		UpdateElement(HildegardGameMenuElement.LanguageSprite);
		UpdateElement(HildegardGameMenuElement.CreditsButton);
		UpdateElement(HildegardGameMenuElement.HelpButton);
		UpdateElement(HildegardGameMenuElement.OkButton);
		
		UpdateElement(HildegardGameMenuElement.OptionsButton);
		UpdateElement(HildegardGameMenuElement.ChangeNameButton);
		UpdateElement(HildegardGameMenuElement.StartGameButton);
		UpdateElement(HildegardGameMenuElement.GameNameSprite);
		UpdateElement(HildegardGameMenuElement.FullscreenSprite);
		UpdateElement(HildegardGameMenuElement.QuitButton);
		UpdateElement(HildegardGameMenuElement.HardwareMouse);
	}
	
	/// <summary>
	/// Runs on every change. If the last character is not a letter or digit it is dropped, and the
	/// text is then cut to five characters. For example, "Anna!" becomes "Anna", and a pasted
	/// "Alexander" becomes "Alexa". Only the final character is checked, so a symbol in the middle
	/// of pasted text stays.
	/// </summary>
	void OnInputProfile(IUIObject obj)
	{
		UITextField t = (UITextField)obj;
		if(t.Text != string.Empty && !Char.IsLetterOrDigit(t.Text[t.Text.Length - 1]))
		{
			t.Text = t.Text.Substring(0, t.Text.Length - 1);
		}
		
		if(t.Text.Length > 5)
		{
			t.Text = t.Text.Substring(0, 5);
		}
	}
	
	/// <summary>
	/// Prints each list label and each saved name from HGSaver as a diagnostic before the name is
	/// checked.
	/// </summary>
	void OnNameCommit(IKeyFocusable obj)
	{
		string ss = string.Empty;
		for(int i = 0; i < userNames.Length; i++)
		{
			ss += "\n" + userNames[i].GetComponent<SpriteText>().Text;
		}
		ss += "\n\nSaved names:";
		string[] savedNames = HGSaver.Instance.GetNames();
		for(int i = 0; i < savedNames.Length; i++)
		{
			ss += "\n" + savedNames[i];
		}
		print (ss);
		if(userNameTextBox.Text != null)
		{
			// A duplicate keeps focus in the text box and shows the warning, leaving the player in
			// the input view to edit the name.
			if(NameAlreadyExists(userNameTextBox.Text.Trim()))
			{
				UIManager.instance.FocusObject = userNameTextBox;
				if(badNameText != null)
				{
					badNameText.gameObject.SetActiveRecursively(true);
				}
			}
			else
			{
				if(badNameText != null && badNameText.gameObject.active)
				{
					badNameText.gameObject.SetActiveRecursively(false);	
				}
				// SetView first fills the labels from the old cache. The lines after it then store
				// the new, untrimmed name in Globals, the cache and the label, call ClearWithName
				// with it, and refresh all three labels.
				SetView(HildegardGameMenuMode.SelectNamePanelFromInputNamePanel);
				
				Globals.currentUserName = userNameTextBox.Text;
				names[HGSaver.currentProfileNumber] = Globals.currentUserName;
				userNames[HGSaver.currentProfileNumber].GetComponent<SpriteText>().Text = Globals.currentUserName;
				HGSaver.Instance.ClearWithName(Globals.currentUserName);
				UpdateNewDeleteButtons();
			}
		}
	}
	
	/// <summary>
	/// Compares the trimmed input with the trimmed labels of every other profile; the current slot
	/// is skipped, so keeping your own name is allowed. For example, with labels "Ann", "Bob",
	/// "Player" and profile 2 selected, "Bob " matches slot 1 and returns true. The match is
	/// case-sensitive, so "bob" passes.
	/// </summary>
	bool NameAlreadyExists(string test_name)
	{
		bool result = false;
		for(int i = 0; i < userNames.Length; i++)
		{
			if(i != HGSaver.currentProfileNumber && userNames[i].GetComponent<SpriteText>().Text.Trim() == test_name)
			{
				result = true;
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Pending fullscreen choice taken from the checkbox; the screen is changed only by OnOkButton.
	/// </summary>
	bool fullScreenMode = true;
	void OnFullScreenStateChanged(IUIObject obj)
	{
		if(fullScreenCheckBox.StateName == "Pressed")
		{
			fullScreenMode = true;
		}
		else
		{
			fullScreenMode = false;
		}
	}
	
	/// <summary>
	/// Unlike fullscreen, this change takes effect at once: either branch stores the flag, saves,
	/// and has MouseCursor redraw the cursor without waiting for OK.
	/// </summary>
	void OnHardwareMouseChanged(IUIObject obj)
	{
		if(hardwareMouseEnabledCheckBox.StateName == "Pressed")
		{
			Globals.useNativeCursor = true;
			HGSaver.Instance.Save();
			MouseCursor.Instance.UpdateMouseView();
		}
		else
		{
			Globals.useNativeCursor = false;
			HGSaver.Instance.Save();
			MouseCursor.Instance.UpdateMouseView();
		}
	}
	
	/// <summary>
	/// The sender is cast to UISlider, so this handler may only be attached to a slider. Its value
	/// is passed straight to Globals.SetSound; OnMusicChange does the same for music.
	/// </summary>
	void OnSoundChange(IUIObject obj)
	{
		UISlider t = (UISlider)obj;
		Globals.SetSound(t.Value);
	}
	
	void OnMusicChange(IUIObject obj)
	{
		UISlider t = (UISlider)obj;
		Globals.SetMusic(t.Value);
	}
	
	/// <summary>
	/// Saves once more when the application closes, covering an exit that bypasses the Quit button.
	/// </summary>
	void OnApplicationQuit()
	{
		HGSaver.Instance.Save();
	}
}

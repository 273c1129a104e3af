/*
 * Drives an in-game pause menu with three pages: a main page (menu, options, resume), a quit
 * confirmation page (warning text, yes, no) and an options page (sound and music sliders, ok).
 * Each Show method hides the whole menu hierarchy, turns the root and background back on, then
 * enables one page's widgets and attaches this class's handlers to them. Widgets are looked up in
 * per-language arrays chosen by Globals.UserLanguage. GameMenuActivator opens the menu and saves
 * the search mode and pinch state in its statics. Hide and YesButtonsHandler read them back from
 * there.
 */
using UnityEngine;
using System;

public class GameMenu : MonoBehaviour {
	
	/// <summary>
	/// Backdrop shared by every page; each Show method re-enables it after the recursive
	/// deactivation of the menu.
	/// </summary>
	public GameObject background;
	public UISlider soundVolumeSlider;
	public UISlider musicVolumeSlider;
	
	//LOCALIZATION
	public GameObject[] russianObjects;
	/// <summary>
	/// All language arrays must share one slot layout, read by the properties below: 0 menu, 1
	/// options, 2 resume, 3 ok, 4 cancel, 5 yes, 6 no, 7 music label, 8 sound label, 9 quit warning
	/// text, so each needs at least ten entries in that order.
	/// </summary>
	public GameObject[] englishObjects;
	public GameObject[] espanianObjects;
	public GameObject[] italianObjects;
	public GameObject[] frenchObjects;
	public GameObject[] germanObjects;	
	
	/// <summary>
	/// Takes slot 0 from the array of the current language, with DenchMark reading germanObjects;
	/// any other language value yields null. The lookup runs on every access, so a change of
	/// Globals.UserLanguage affects the next call at once.
	/// </summary>
	public UIButton MenuButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[0].GetComponent<UIButton>();			
			case LocalizarionLanguage.English:
				return englishObjects[0].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[0].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[0].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:
				return italianObjects[0].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:
				return russianObjects[0].GetComponent<UIButton>();			
			default:
				return null;
			}
		}	
	}
	
	public UIButton OptionsButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[1].GetComponent<UIButton>();			
			case LocalizarionLanguage.English:
				return englishObjects[1].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[1].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[1].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:
				return italianObjects[1].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:
				return russianObjects[1].GetComponent<UIButton>();			
			default:
				return null;
			}
		}		
	}
	
	public UIButton ResumeButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[2].GetComponent<UIButton>();			
			case LocalizarionLanguage.English:
				return englishObjects[2].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[2].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[2].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:
				return italianObjects[2].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:
				return russianObjects[2].GetComponent<UIButton>();			
			default:
				return null;
			}
		}
	}
	
	public UIButton OkButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[3].GetComponent<UIButton>();			
			case LocalizarionLanguage.English:
				return englishObjects[3].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[3].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[3].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:
				return italianObjects[3].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:
				return russianObjects[3].GetComponent<UIButton>();			
			default:
				return null;
			}
		}
	}

	public UIButton CancelButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[4].GetComponent<UIButton>();			
			case LocalizarionLanguage.English:
				return englishObjects[4].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[4].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[4].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:
				return italianObjects[4].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:
				return russianObjects[4].GetComponent<UIButton>();			
			default:
				return null;
			}
		}
	}
	
	public UIButton YesButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[5].GetComponent<UIButton>();			
			case LocalizarionLanguage.English:
				return englishObjects[5].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[5].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[5].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:
				return italianObjects[5].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:
				return russianObjects[5].GetComponent<UIButton>();			
			default:
				return null;
			}
		}		
	}
	
	public UIButton NoButton
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[6].GetComponent<UIButton>();			
			case LocalizarionLanguage.English:
				return englishObjects[6].GetComponent<UIButton>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[6].GetComponent<UIButton>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[6].GetComponent<UIButton>();
			case LocalizarionLanguage.Italian:
				return italianObjects[6].GetComponent<UIButton>();
			case LocalizarionLanguage.Russian:
				return russianObjects[6].GetComponent<UIButton>();			
			default:
				return null;
			}
		}
	}
	
	/// <summary>
	/// Slot 7, fetched as a SpriteBase rather than a button; GetComponent gives null if the object
	/// in that slot has none.
	/// </summary>
	public SpriteBase MusicLabel
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[7].GetComponent<SpriteBase>();			
			case LocalizarionLanguage.English:
				return englishObjects[7].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[7].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[7].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Italian:
				return italianObjects[7].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Russian:
				return russianObjects[7].GetComponent<SpriteBase>();			
			default:
				return null;
			}
		}
	}	

	public SpriteBase SoundLabel
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[8].GetComponent<SpriteBase>();			
			case LocalizarionLanguage.English:
				return englishObjects[8].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[8].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[8].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Italian:
				return italianObjects[8].GetComponent<SpriteBase>();
			case LocalizarionLanguage.Russian:
				return russianObjects[8].GetComponent<SpriteBase>();			
			default:
				return null;
			}
		}
	}		
	
	/// <summary>
	/// Slot 9, fetched as the SpriteText that carries the quit warning.
	/// </summary>
	public SpriteText QuitWarningText
	{
		get
		{
			switch(Globals.UserLanguage)
			{
			case LocalizarionLanguage.DenchMark:
				return germanObjects[9].GetComponent<SpriteText>();			
			case LocalizarionLanguage.English:
				return englishObjects[9].GetComponent<SpriteText>();
			case LocalizarionLanguage.Espanian:
				return espanianObjects[9].GetComponent<SpriteText>();
			case LocalizarionLanguage.Fran:
				return frenchObjects[9].GetComponent<SpriteText>();
			case LocalizarionLanguage.Italian:
				return italianObjects[9].GetComponent<SpriteText>();
			case LocalizarionLanguage.Russian:
				return russianObjects[9].GetComponent<SpriteText>();			
			default:
				return null;
			}
		}
	}

	public void ShowMainPage()
	{
		// Switching the whole hierarchy off first hides whatever page was showing, but it also
		// deactivates this object itself, so the next two lines turn the root and background back
		// on without touching their children.
		this.gameObject.SetActiveRecursively(false);			
		this.gameObject.active = true;
		background.active = true;
			
		MenuButton.gameObject.SetActiveRecursively(true);	
		OptionsButton.gameObject.SetActiveRecursively(true);	
		ResumeButton.gameObject.SetActiveRecursively(true);				
				
		// Menu leads to the quit page, Options to the options page and Resume to Hide.
		MenuButton.SetValueChangedDelegate(MenuButtonsHandler);
		OptionsButton.SetValueChangedDelegate(OptionsButtonsHandler);
		ResumeButton.SetValueChangedDelegate(ResumeButtonsHandler);
	}

	/// <summary>
	/// Reached from the main page's menu button: shows the quit warning, where Yes leaves for the
	/// MainMenu scene and No returns to ShowMainPage.
	/// </summary>
	public void ShowMenuPage()
	{
		this.gameObject.SetActiveRecursively(false);			
		this.gameObject.active = true;
		background.active = true;

		QuitWarningText.gameObject.SetActiveRecursively(true);
		YesButton.gameObject.SetActiveRecursively(true);
		NoButton.gameObject.SetActiveRecursively(true);
				
		YesButton.SetValueChangedDelegate(YesButtonsHandler);
		NoButton.SetValueChangedDelegate(NoButtonsHandler);	
	}

	/// <summary>
	/// Ok simply returns to the main page with no separate save step, because each slider change is
	/// written to Globals as it happens.
	/// </summary>
	public void ShowOptionsPage()
	{
		this.gameObject.SetActiveRecursively(false);			
		this.gameObject.active = true;
		background.active = true;
		
		soundVolumeSlider.gameObject.SetActiveRecursively(true);
		musicVolumeSlider.gameObject.SetActiveRecursively(true);
				
		SoundLabel.gameObject.SetActiveRecursively(true);
		MusicLabel.gameObject.SetActiveRecursively(true);		
		
		OkButton.gameObject.SetActiveRecursively(true);				
			
		// Sliders start from the stored levels, so reopening the page shows the current settings
		// rather than the slider's last position.
		soundVolumeSlider.Value = Globals.GetSound();
		musicVolumeSlider.Value = Globals.GetMusic();		

		soundVolumeSlider.SetValueChangedDelegate(SoundSliderHandler);
		musicVolumeSlider.SetValueChangedDelegate(MusicSliderHandler);
		OkButton.SetValueChangedDelegate(OkButtonHandler);	
	}

	/// <summary>
	/// Undoes what GameMenuActivator did on opening; the MenuIsVisible guard turns a call on a
	/// closed menu into a no-op.
	/// </summary>
	public void Hide()
	{
		if (GameMenuActivator.MenuIsVisible)
		{
			GameMenuActivator.MenuIsVisible = false;
			// Time scale is set to 1 whatever it was before the menu opened.
			Time.timeScale = 1.0f;
			scn_controller game_controller = (scn_controller)FindObjectOfType(typeof(scn_controller));
			if (game_controller != null)
			{
				// Search mode and pinch flag come from the statics saved on open. The pinch state
				// is then pushed to TouchController if one is found, and only otherwise to the
				// TouchInputController static instance.
				game_controller.searchHelper.Mode = GameMenuActivator.OldSearchMode;
				game_controller.PinchEnabled = GameMenuActivator.OldPinchEnabled;
				
				TouchController touchController = (TouchController)FindObjectOfType (typeof(TouchController));
				if (touchController != null) 
				{
					touchController.UpdatePinchState ();
					MonoBehaviour.print("Pinch state set to: " + game_controller.PinchEnabled);
				}
				else 
				{
					TouchInputController inputController = TouchInputController.instance;
					if (inputController != null) 
						inputController.UpdatePinchState ();
				}
			}
			// Deactivates the menu root as well; the next open rebuilds the view through
			// ShowMainPage.
			this.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// The three page-switching handlers ignore the sender; only the slider handlers read it.
	/// </summary>
	public void MenuButtonsHandler(IUIObject obj)
	{
		ShowMenuPage();
	}
	
	public void OptionsButtonsHandler(IUIObject obj)
	{	
		ShowOptionsPage();
	}

	public void ResumeButtonsHandler(IUIObject obj)
	{
		Hide();
	}

	/// <summary>
	/// Repeats Hide's restore steps but leaves the menu active, and pushes the pinch state to both
	/// touch components when both exist instead of using one as a fallback.
	/// </summary>
	public void YesButtonsHandler(IUIObject obj)
	{
		GameMenuActivator.MenuIsVisible = false;
		Time.timeScale = 1.0f;
		scn_controller game_controller = (scn_controller)FindObjectOfType (typeof(scn_controller));
		if (game_controller != null) {
			game_controller.searchHelper.Mode = GameMenuActivator.OldSearchMode;
			game_controller.PinchEnabled = GameMenuActivator.OldPinchEnabled;
			
			TouchController touchController = (TouchController)FindObjectOfType (typeof(TouchController));
			if (touchController != null) 
			{
				touchController.UpdatePinchState ();
				MonoBehaviour.print("Pinch state set to: " + game_controller.PinchEnabled);
			}
			TouchInputController inputController = TouchInputController.instance;
			if (inputController != null) 
				inputController.UpdatePinchState ();
		}	
		
		// DestroyImmediate removes the SaveGameMaster instance at once, before the scene load is
		// requested, rather than at the end of the frame.
		UnityEngine.Object.DestroyImmediate(SaveGameMaster.instance);
		Application.LoadLevel("MainMenu");
	}
	
	public void NoButtonsHandler(IUIObject obj)
	{
		ShowMainPage();
	}	

	/// <summary>
	/// Stores each new slider value in Globals; a sender that is not a UISlider is ignored.
	/// </summary>
	public void SoundSliderHandler(IUIObject obj)
	{
		var slider = obj as UISlider;
		if(slider != null)
		{
			Globals.SetSound(slider.Value);	
		}	
	}
	
	/// <summary>
	/// Same pattern as the sound handler, for the music level.
	/// </summary>
	public void MusicSliderHandler(IUIObject obj)
	{
		var slider = obj as UISlider;
		if(slider != null)
		{
			Globals.SetMusic(slider.Value);	
		}			
	}
	
	public void OkButtonHandler(IUIObject obj)
	{
		ShowMainPage();
	}
}

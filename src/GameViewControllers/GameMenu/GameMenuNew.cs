/*
 * Drives an in-game pause menu with three pages: a main page (menu, options, resume), a quit
 * confirmation page (warning text, yes, no) and an options page (sound and music sliders with an
 * ok button). Every page-showing method switches the whole menu off, turns the root and background
 * back on, then activates only its own controls and attaches their handlers, so button clicks move
 * between pages by calling one another. The controls come from one of the per-language object
 * arrays, chosen by Globals.UserLanguage each time a control is read. Hide resumes play, and the
 * yes handler saves and leaves for the main menu scene.
 */
using UnityEngine;

public class GameMenuNew : MonoBehaviour 
{
	#region English
	/// <summary>
	/// Turned back on by each page method after the whole menu is switched off, so it shows behind
	/// every page.
	/// </summary>
	public GameObject background;
	public UISlider soundVolumeSlider;
	public UISlider musicVolumeSlider;
	/// <summary>
	/// Each language array shares one layout, read by the getters below: 0 menu, 1 options, 2
	/// resume, 3 ok, 4 cancel, 5 yes, 6 no, 7 music label, 8 sound label, 9 quit warning text. An
	/// array shorter than that throws IndexOutOfRangeException in the getter that reads past its
	/// end.
	/// </summary>
	public GameObject[] russianObjects;
	public GameObject[] englishObjects;
	public GameObject[] espanianObjects;
	public GameObject[] italianObjects;
	public GameObject[] frenchObjects;
	public GameObject[] germanObjects;
	/// <summary>
	/// Hide acts only when this is assigned and its menuIsVisible flag is set.
	/// </summary>
	public GameMenuActivatorNew activator;
	
	//			locazliation					//
	public UIButton MenuButton
	{
		// Reads Globals.UserLanguage on every call, so a language change takes effect the next
		// time a page is shown; a language with no case here gives null.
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
	                               
	/// <summary>
	/// Same lookup as MenuButton at index 1; the getters below differ only in their index and in
	/// the component type they fetch.
	/// </summary>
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
	/// Fetches a SpriteBase rather than a button, so it gets no handler and is only shown on the
	/// options page.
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
	/// Index 9 holds a SpriteText, the confirmation message shown on the quit page.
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


	//			locazliation					//
	
	
	// Pages.  Note there is no order here, so there is no defined initial page.
	// Only one page should be turned on at a time
	
	public void ShowMainPage()
	{
		// Switching the whole menu off first hides whichever page was showing, which keeps one
		// page active at a time; the root and background are then turned on by themselves, without
		// their children.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		background.active = true;
		MenuButton.gameObject.SetActiveRecursively(true);
		OptionsButton.gameObject.SetActiveRecursively(true);
		ResumeButton.gameObject.SetActiveRecursively(true);
		// Handlers are attached each time the page opens, after its buttons are active again.
		MenuButton.SetValueChangedDelegate(MenuButtonsHandler);
		OptionsButton.SetValueChangedDelegate(OptionsButtonsHandler);
		ResumeButton.SetValueChangedDelegate(ResumeButtonsHandler);		
	}

	
	/// <summary>
	/// The quit confirmation page: yes leaves for the main menu scene, no goes back to the main
	/// page.
	/// </summary>
	public void ShowMenuPage()
	{
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		background.active = true;
		QuitWarningText.gameObject.SetActiveRecursively(true);
		YesButton.gameObject.SetActiveRecursively(true);
		NoButton.gameObject.SetActiveRecursively(true);
		YesButton.SetValueChangedDelegate(YesButtonsHandler);
		NoButton.SetValueChangedDelegate(NoButtonsHandler);	
	}
	
	public void ShowOptionsPage()
	{
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		background.active = true;
		soundVolumeSlider.gameObject.SetActiveRecursively(true);
		musicVolumeSlider.gameObject.SetActiveRecursively(true);
		SoundLabel.gameObject.SetActiveRecursively(true);
		MusicLabel.gameObject.SetActiveRecursively(true);
		OkButton.gameObject.SetActiveRecursively(true);
		// Either tagged object may be absent, so each lookup result is checked before GetComponent
		// is called on it.
		GameObject soundSource = GameObject.FindGameObjectWithTag("soundsSource");
		GameObject musicSource = GameObject.FindGameObjectWithTag("musicSource");

		AudioSource soundAudioSource = null;
		AudioSource musicAudioSource = null;
		
		if(soundSource != null)
		{
			soundAudioSource = soundSource.GetComponent<AudioSource>();
		}
		
		if(musicSource != null)
		{
			musicAudioSource = musicSource.GetComponent<AudioSource>();
		}
		
		if(soundAudioSource != null)
		{
		}
		
		if(musicAudioSource != null)
		{
		}
		
		// The sliders start at the levels stored in Globals, and the handlers that write values
		// back are attached only afterwards.
		soundVolumeSlider.Value = Globals.GetSound();
		musicVolumeSlider.Value = Globals.GetMusic();
		
		soundVolumeSlider.SetValueChangedDelegate(SoundSliderHandler);
		musicVolumeSlider.SetValueChangedDelegate(MusicSliderHandler);
	
		OkButton.SetValueChangedDelegate(OkButtonHandler);
	}
	
	
	/// <summary>
	/// Closes the menu and resumes play: timeScale returns to 1, the game mode and pinch setting
	/// saved in GameMenuActivatorNew's static fields are restored, and the menu is switched off.
	/// The visibility check makes a second call do nothing.
	/// </summary>
	public void Hide()
	{
		if(activator && activator.menuIsVisible)
		{
			activator.menuIsVisible = false;
			Time.timeScale = 1;
			activator.SetMode(GameMenuActivatorNew.oldGameMode);
			// The pinch flag is set before UpdatePinchState so the touch controller picks up the
			// restored value.
			scn_controller.ControllerInstance.PinchEnabled = GameMenuActivatorNew.oldPinchEnabled;
			TouchInputController.instance.UpdatePinchState();
			// Globals.Instance may be absent, in which case the game mode restore on it is
			// skipped.
			if(Globals.Instance)
			{
				Globals.Instance.RestoreGameMode();
			}
			gameObject.SetActiveRecursively(false);
		}
	}
			
	// objectFrom contains the control that issued the event.
	public void MenuButtonsHandler( IUIObject objectFrom ) 
	{
		// The menu button opens the quit confirmation rather than leaving directly.
		ShowMenuPage();
	}
	
	
	public void OptionsButtonsHandler( IUIObject objectFrom ) 
	{
		ShowOptionsPage();
	}
	
	// objectFrom contains the control that issued the event.
	public void ResumeButtonsHandler( IUIObject objectFrom ) 
	{
		print ("resume called");
		// Hide does nothing if the activator is missing or already reports the menu hidden.
		Hide();
	}
	
	// objectFrom contains the control that issued the event.
	public void YesButtonsHandler( IUIObject objectFrom ) 
	{
		// Leaves the level without calling Hide: it resets GameMenuActivator's static flag rather
		// than the GameMenuActivatorNew one Hide uses, sets timeScale back to 1, restores search
		// mode and pinch, saves, and loads the MainMenu scene.
		GameMenuActivator.MenuIsVisible = false;
		Time.timeScale = 1;

		
		scn_controller scnController = 
	            (scn_controller)FindObjectOfType(typeof(scn_controller));
		
 
        // With no scn_controller in the scene the mode and pinch restore is skipped, but the save
        // and the scene load still run.
        if (scnController != null)
        {
            scnController.searchHelper.Mode = GameMenuActivator.OldSearchMode;
            scnController.PinchEnabled = GameMenuActivator.OldPinchEnabled;
            				
			TouchController activeTouchController = 
        	    (TouchController)FindObjectOfType(typeof(TouchController));
			
			if(activeTouchController != null)
            {
                activeTouchController.UpdatePinchState();
				print("Pinch state set to: " + scnController.PinchEnabled);
			}			
			
			TouchInputController touchController = TouchInputController.instance;
			
			if(touchController != null)
			{
				touchController.UpdatePinchState();
			}
        }
		
		// SaveGameMaster.instance is destroyed at once, not at the end of the frame, before
		// HGSaver saves and the scene changes.
		DestroyImmediate(SaveGameMaster.instance);

        HGSaver.Instance.Save();

        Application.LoadLevel("MainMenu");
	}
	
	// objectFrom contains the control that issued the event.
	public void NoButtonsHandler( IUIObject objectFrom ) 
	{
		// Answering no returns to the main page with its three buttons.
		ShowMainPage();
	}
	
	
	// objectFrom contains the control that issued the event.
	public void SoundSliderHandler( IUIObject objectFrom )
	{
		// Writes the slider value to Globals as the player drags it; nothing is written when no
		// sender is passed.
		var thisSlider = (UISlider)objectFrom;

		if(thisSlider != null)
		{
			Globals.SetSound(thisSlider.Value);
		}
	}
	
	// objectFrom contains the control that issued the event.
	public void MusicSliderHandler( IUIObject objectFrom )
	{
		var thisSlider = (UISlider)objectFrom;

		if(thisSlider != null)
		{
			Globals.SetMusic(thisSlider.Value);
		}
	}
	
	
	// objectFrom contains the control that issued the event.
	public void OkButtonHandler( IUIObject objectFrom )
	{
		
		// Volumes are already stored by the slider handlers while dragging, so ok only switches
		// back to the main page.
		ShowMainPage();
	} 
	#endregion	
}

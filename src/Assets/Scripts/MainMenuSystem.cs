/*
 * Runs a main menu with four screens: the common start screen, options, profile selection and name
 * entry. The current screen is kept in mainMenuMode, and the button callbacks check it before
 * acting. Each visible label has one copy per language, held in six parallel GameObject arrays
 * indexed by LocalizableMenuElement. UpdateElement hides that slot in every language, shows the
 * copy for Globals.UserLanguage and rebinds its handler. Three fixed save slots, P0, P1 and P2, go
 * through SaveGameManager together with shared Globals fields: names are read from Globals after a
 * Load, and Globals fields are set before a Save. Touch positions arrive through
 * IObserver<Vector2>.OnNext and are routed to OnTouches.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Implements IObserver&lt;Vector2&gt; so that Start can register it with Globals.RegisterInput.
/// Only OnNext does any work; OnCompleted and OnError have empty bodies.
/// </summary>
public class MainMenuSystem : MonoBehaviour, IObserver<Vector2> {
    /// <summary>
    /// Overlay shown while a scene loads or a new name is committed. Every use checks it for null
    /// first.
    /// </summary>
    public GUITexture loadingTexture;
    public UIStateToggleBtn fullScreenCheckBox;
    public GameObject[] landscapeObjects;
    /// <summary>
    /// Per-language copies of the menu elements, indexed by LocalizableMenuElement value. DenchMark
    /// reads this array. DiactivateIndex indexes every non-null, non-empty array with the same
    /// number, so each such array needs an entry for the highest slot ever passed to UpdateElement.
    /// </summary>
    public GameObject[] hermanElements;
    public GameObject[] englishElements;
    public GameObject[] espanianElements;
    public GameObject[] frenchElements;
    public GameObject[] italianElements;
    public GameObject[] russianElements;
    /// <summary>
    /// Name label on the common screen, refreshed from getCurrentName or Globals.currentUserName
    /// whenever the active slot changes.
    /// </summary>
    public SpriteText profileText;
    public UISlider soundSlider;
    public UISlider musicSlider;
    /// <summary>
    /// Marker placed beside the selected slot. Its localPosition is taken from pointersPosition.
    /// </summary>
    public GameObject pointer;
    /// <summary>
    /// Three slot labels, where index 0, 1 and 2 stand for P0, P1 and P2. OnTouches hit-tests
    /// against their GameObject names.
    /// </summary>
    public GameObject[] profileTexts;
    /// <summary>
    /// Local positions for pointer, one per slot, in the same order as profileTexts.
    /// </summary>
    public Vector3[] pointersPosition;
    /// <summary>
    /// Set by OnTouches to the index of the slot just chosen.
    /// </summary>
    public int currentPointerIndex;
    public UITextField inputProfile;
    /// <summary>
    /// Collider that, during name entry, gives focus back to inputProfile when touched. Null is
    /// allowed, and every use checks for it.
    /// </summary>
    public Collider keyboardActivator;
    /// <summary>
    /// Language radio buttons. OnFlags reads index 0 as DenchMark, 1 as English, 2 as Espanian, 3
    /// as Fran, 4 as Italian and 5 as Russian, so at least six entries are needed.
    /// </summary>
    public UIRadioBtn[] flags;
    /// <summary>
    /// Pending full-screen choice. It is copied from Screen.fullScreen when options open and
    /// changed by the checkbox, but only OnOkButton applies it to the screen.
    /// </summary>
    private bool fullScreenMode = true;
    public UIPanel optionsPanel;
    public UIPanel namePanel;
    public SpriteBase optionsBackground;
    public SpriteBase namePanelBackground;
    /// <summary>
    /// Current screen. Each layer method sets it at its end, and callbacks compare against it so a
    /// press acts only on its own screen.
    /// </summary>
    public MainMenuSystem.MainMenuuMode mainMenuMode;
    #region Menu Items
    /// <summary>
    /// Each value is also the index of that element in every language array. Reordering the values
    /// means reordering all those arrays in the scene to match.
    /// </summary>
    public enum LocalizableMenuElement {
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
        FullScreenSprite = 13,
        ExitButton = 14,
        HardCursor = 15
    }
	#endregion
    #region Button CallBacks
    /// <summary>
    /// Opens options only from the common screen.
    /// </summary>
    public void OnOptionsButton(IUIObject obj) {
        if (mainMenuMode == MainMenuuMode.Common) {
            this.ShowOptionsLayer();
        }
    }
    /// <summary>
    /// The active slot is loaded and recorded in PlayerPrefs before the mode check, so those two
    /// steps run on any screen. The scene change itself happens only from the common screen.
    /// </summary>
    public void OnStartGameButton(IUIObject obj) {
        SaveGameManager.instance.Load(SaveGameMaster.GetActiveProfile(), 0);
        PlayerPrefs.SetString("HGLastProfile", SaveGameMaster.GetActiveProfile());
        if (this.mainMenuMode == MainMenuuMode.Common) {
            if (this.loadingTexture != null) {
                this.loadingTexture.gameObject.SetActiveRecursively(true);
            }
            // A slot with no saved level starts at Scene1.
            if (string.IsNullOrEmpty(Globals.savedLevelName)) {
                Globals.savedLevelName = "Scene1";
            }
            Globals.CorrectSceneName();
            Application.LoadLevel(Globals.savedLevelName);
        }
    }
    /// <summary>
    /// Only reacts on the common screen. After the profile screen is shown, the NamePanel arrow is
    /// placed on the collider at ArrowPosition using the main camera; a panel without a NamePanel
    /// component skips this step.
    /// </summary>
    public void OnChangeNameButton(IUIObject obj) {
        if (this.mainMenuMode == MainMenuuMode.Common) {
            this.ShowSelectProfileLayer();
            NamePanel component = this.namePanel.GetComponent<NamePanel>();
            if (component != null) {
                component.textColliderPositions[component.ArrowPosition].SetPositionOnMe(component.arrow, Camera.main);
            }
        }
    }
    public void OnCreditsButton(IUIObject obj) {
        Application.LoadLevel("Credits");
    }
    public void OnHelpButton(IUIObject obj) {
    }
    /// <summary>
    /// Leaves options and returns to the common screen. It then saves the active slot and loads it
    /// back, so the current Globals state is written to that slot and read again.
    /// </summary>
    public void OnOkButton(IUIObject obj) {
        if (this.mainMenuMode == MainMenuuMode.Options) {
            this.ShowCommonLayer();
            SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);
            SaveGameManager.instance.Load(SaveGameMaster.GetActiveProfile(), 0);
            // The screen mode is changed only when the pending choice differs from the real state.
            // The print logs the state before the switch.
            if (this.fullScreenMode != Screen.fullScreen) {
                print(Screen.fullScreen.ToString());
                Screen.fullScreen = this.fullScreenMode;
            }
        }
    }
    /// <summary>
    /// Moves from profile selection to name entry; on other screens it does nothing.
    /// </summary>
    public void OnNewButton(IUIObject obj) {
        if (this.mainMenuMode == MainMenuuMode.SelectProfile) {
            this.ShowInputProfileLayer();
        }
    }
    /// <summary>
    /// Empties the active slot's name. The blank name is saved and reloaded, then getCurrentName
    /// reloads the slot and passes its placeholder to Globals.SetNameIfNullOrWhiteSpace. Example:
    /// on P1, the saved name is blank, getProfileFromIndex(1) turns it into None2, the slot label
    /// shows None2, and UpdateNewDeleleteButtons enables New and disables Delete.
    /// </summary>
    public void OnDeleteButton(IUIObject obj) {
        if (this.mainMenuMode == MainMenuuMode.SelectProfile) {
            Globals.currentUserName = string.Empty;
            SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);
            SaveGameManager.instance.Load(SaveGameMaster.GetActiveProfile(), 0);
            Globals.currentUserName = this.getCurrentName();
            this.profileTexts[getPointerIndexFromProfile(SaveGameMaster.GetActiveProfile())].GetComponent<SpriteText>().Text = Globals.currentUserName;
            this.UpdateNewDeleleteButtons();
        }
    }
    /// <summary>
    /// Reads the active slot's name the same way as any other slot, through getProfileFromIndex, so
    /// each call also saves the active slot and loads it again.
    /// </summary>
    private string getCurrentName() {
        return getProfileFromIndex(getPointerIndexFromProfile(SaveGameMaster.GetActiveProfile()));
    }
    /// <summary>
    /// Saves the active slot, defaulting its level to Scene1, and records it in PlayerPrefs so
    /// InitProfiles reopens it on the next launch. It then returns to the common screen. This
    /// callback does not check the mode.
    /// </summary>
    public void OnBackButton(IUIObject obj) {
        saveActiveProfile();
        PlayerPrefs.SetString("HGLastProfile", SaveGameMaster.GetActiveProfile());
        this.ShowCommonLayer();
    }
    #endregion
    #region Flags Button Callback
    /// <summary>
    /// Called on any flag change but only acts in options. Flags are checked in the order 1, 2, 5,
    /// 0, 3, 4, and the first one whose Value is true sets the language. If no flag is set, the
    /// language stays as it was.
    /// </summary>
    public void OnFlags(IUIObject obj) {
        switch (mainMenuMode) {
            case MainMenuuMode.Options:
                #region English
                if (this.flags[1].Value) {
                    Globals.UserLanguage = LocalizarionLanguage.English;
                }
                #endregion
                #region Espanian
                else if (this.flags[2].Value) {
                    Globals.UserLanguage = LocalizarionLanguage.Espanian;
                }
                #endregion
                #region Russian
                else if (this.flags[5].Value) {
                    Globals.UserLanguage = LocalizarionLanguage.Russian;
                }
                #endregion
                #region DenchMark
                else if (this.flags[0].Value) {
                    Globals.UserLanguage = LocalizarionLanguage.DenchMark;
                }
                #endregion
                #region Fran
                else if (this.flags[3].Value) {
                    Globals.UserLanguage = LocalizarionLanguage.Fran;
                }
                #endregion
                #region Italian
                else if (this.flags[4].Value) {
                    Globals.UserLanguage = LocalizarionLanguage.Italian;
                }
                #endregion
                #region Update
                // After the language changes, the elements are swapped to their new-language
                // copies. An exception from any lookup ends this block without being passed on,
                // and the elements after it stay unswapped.
                try {
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.SoundSprite);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.MusicSprite);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.LanguageSprite);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.CreditsButton);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.HelpButton);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.OkButton);

                    // Elements outside the options panel are swapped too, so the start, name,
                    // game-name, full-screen and exit elements change language at once as well.
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.OptionsButton);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.ChangeNameButton);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.StartGameButton);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.GameNameSprite);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.FullScreenSprite);
                    this.UpdateElement(MainMenuSystem.LocalizableMenuElement.ExitButton);
                }
                catch {
                }
                #endregion
                break;
        }
    }
    #endregion
    #region Other CallBacks
    /// <summary>
    /// Limits the typed name to 5 characters on every change. For example, ABCDEFG becomes ABCDE,
    /// while shorter input is left as it is.
    /// </summary>
    public void OnInputProfile(IUIObject obj) {
        UITextField field = (UITextField)obj;
        if (field.Text.Length > 5) {
            field.Text = field.Text.Substring(0, 5);
        }
    }
    /// <summary>
    /// The overlay is activated before the first yield, so it takes effect inside the
    /// StartCoroutine call itself.
    /// </summary>
    IEnumerator ShowLoading() {
        if (this.loadingTexture != null) {
            this.loadingTexture.gameObject.SetActiveRecursively(true);
        }
        yield break;
    }
    /// <summary>
    /// Waits one frame before hiding. The steps between the two StartCoroutine calls run in the
    /// same frame, so the overlay stays visible until at least the next frame.
    /// </summary>
    IEnumerator HideLoading() {
        yield return null;
        if (this.loadingTexture != null) {
            this.loadingTexture.gameObject.SetActiveRecursively(false);
        }
        yield break;
    }
    
    /// <summary>
    /// Keyboard commit from the name field. The profile screen is shown first and the typed name is
    /// stored after it. Because that screen's own button update saw the old name,
    /// UpdateNewDeleleteButtons runs again below.
    /// </summary>
    public void OnCommit(IKeyFocusable obj) {
        StartCoroutine(this.ShowLoading());
        this.ShowSelectProfileLayer();
        Globals.currentUserName = this.inputProfile.Text;
        // getProfileFromIndex saves the active slot with the new name and loads it back, and the
        // slot label is set from that reloaded name. An explicit Save of the active slot follows.
        this.profileTexts[getPointerIndexFromProfile(SaveGameMaster.GetActiveProfile())].GetComponent<SpriteText>().Text = getProfileFromIndex(getPointerIndexFromProfile(SaveGameMaster.GetActiveProfile())); SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);
        this.UpdateNewDeleleteButtons();
        // ReloadSettings then resets sound, music, level and hints for this slot and saves them,
        // so a newly named slot starts from the defaults.
        this.ReloadSettings();
        StartCoroutine(this.HideLoading());
    }

    /// <summary>
    /// Passes each new slider value to Globals.SetSound.
    /// </summary>
    public void OnSoundChange(IUIObject obj) {
        UISlider soundSlider = (UISlider)obj;
        Globals.SetSound(soundSlider.Value);
    }

    /// <summary>
    /// Passes each new slider value to Globals.SetMusic.
    /// </summary>
    public void OnMusicChange(IUIObject obj) {
        UISlider musicSlider = (UISlider)obj;
        Globals.SetMusic(musicSlider.Value);
    }
    #endregion
    #region Update Elements Methods
    /// <summary>
    /// Turns slot i off in every language array that is non-null and non-empty; each such array
    /// must hold index i.
    /// </summary>
    private void DiactivateIndex(int i) {
        if (this.hermanElements != null && this.hermanElements.Length > 0) {
            this.hermanElements[i].SetActiveRecursively(false);
        }
        if (this.englishElements != null && this.englishElements.Length > 0) {
            this.englishElements[i].SetActiveRecursively(false);
        }
        if (this.russianElements != null && this.russianElements.Length > 0) {
            this.russianElements[i].SetActiveRecursively(false);
        }
        if (this.frenchElements != null && this.frenchElements.Length > 0) {
            this.frenchElements[i].SetActiveRecursively(false);
        }
        if (this.italianElements != null && this.italianElements.Length > 0) {
            this.italianElements[i].SetActiveRecursively(false);
        }
        if (this.espanianElements != null && this.espanianElements.Length > 0) {
            this.espanianElements[i].SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Shows the current language's copy of one element. All copies are turned off first, then the
    /// one returned by the matching property is turned on; the order matters, because that copy is
    /// one of those just turned off. Buttons are also given their handler again through
    /// SetValueChangedDelegate each time they are shown.
    /// </summary>
    public void UpdateElement(MainMenuSystem.LocalizableMenuElement element) {
        switch (element) {
            case MainMenuSystem.LocalizableMenuElement.OptionsButton:
                this.DiactivateIndex((int)element);
                this.OptionsButton.gameObject.SetActiveRecursively(true);
                this.OptionsButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnOptionsButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.StartGameButton:
                this.DiactivateIndex((int)element);
                this.StartGameButton.gameObject.SetActiveRecursively(true);
                this.StartGameButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnStartGameButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.ChangeNameButton:
                this.DiactivateIndex((int)element);
                this.ChangeNameButton.gameObject.SetActiveRecursively(true);
                this.ChangeNameButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnChangeNameButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.GameNameSprite:
                this.DiactivateIndex((int)element);
                this.GameNameSprite.gameObject.SetActiveRecursively(true);
                break;
            case MainMenuSystem.LocalizableMenuElement.SoundSprite:
                this.DiactivateIndex((int)element);
                this.SoundSprite.gameObject.SetActiveRecursively(true);
                break;
            case MainMenuSystem.LocalizableMenuElement.MusicSprite:
                this.DiactivateIndex((int)element);
                this.MusicSprite.gameObject.SetActiveRecursively(true);
                break;
            case MainMenuSystem.LocalizableMenuElement.LanguageSprite:
                this.DiactivateIndex((int)element);
                this.LanguageSprite.gameObject.SetActiveRecursively(true);
                break;
            case MainMenuSystem.LocalizableMenuElement.CreditsButton:
                this.DiactivateIndex((int)element);
                this.CreditsButton.gameObject.SetActiveRecursively(true);
                this.CreditsButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnCreditsButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.HelpButton:
                this.DiactivateIndex((int)element);
                this.HelpButton.gameObject.SetActiveRecursively(true);
                this.HelpButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnHelpButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.OkButton:
                this.DiactivateIndex((int)element);
                this.OkButton.gameObject.SetActiveRecursively(true);
                this.OkButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnOkButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.NewButton:
                this.DiactivateIndex((int)element);
                this.NewButton.gameObject.SetActiveRecursively(true);
                this.NewButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnNewButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.DeleteButton:
                this.DiactivateIndex((int)element);
                this.DeleteButton.gameObject.SetActiveRecursively(true);
                this.DeleteButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnDeleteButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.BackButton:
                this.DiactivateIndex((int)element);
                this.BackButton.gameObject.SetActiveRecursively(true);
                this.BackButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnBackButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.FullScreenSprite:
                this.DiactivateIndex((int)element);
                this.FullScreenSprite.gameObject.SetActiveRecursively(true);
                break;
            case MainMenuSystem.LocalizableMenuElement.ExitButton:
                this.DiactivateIndex((int)element);
                this.ExitButton.gameObject.SetActiveRecursively(true);
                this.ExitButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnExitButton));
                break;
            case MainMenuSystem.LocalizableMenuElement.HardCursor:
                this.DiactivateIndex((int)element);
                this.Hardware_cursor.gameObject.SetActiveRecursively(true);
                break;
        }
    }
    /// <summary>
    /// Quits the application from whichever screen shows the Exit copy, with no mode check.
    /// </summary>
    public void OnExitButton(IUIObject obj) {
        Application.Quit();
    }
    /// <summary>
    /// Hides an element in every language without showing any copy. ShowInputProfileLayer uses it
    /// to hide New, Delete and Back while the player types a name.
    /// </summary>
    public void DiactivateElement(MainMenuSystem.LocalizableMenuElement element) {
        this.DiactivateElementWithIndex((int)element);
    }
    private void DiactivateElementWithIndex(int index) {
        if (this.hermanElements != null && this.hermanElements.Length > 0) {
            this.hermanElements[index].SetActiveRecursively(false);
        }
        if (this.englishElements != null && this.englishElements.Length > 0) {
            this.englishElements[index].SetActiveRecursively(false);
        }
        if (this.espanianElements != null && this.espanianElements.Length > 0) {
            this.espanianElements[index].SetActiveRecursively(false);
        }
        if (this.frenchElements != null && this.frenchElements.Length > 0) {
            this.frenchElements[index].SetActiveRecursively(false);
        }
        if (this.italianElements != null && this.italianElements.Length > 0) {
            this.italianElements[index].SetActiveRecursively(false);
        }
        if (this.russianElements != null && this.russianElements.Length > 0) {
            this.russianElements[index].SetActiveRecursively(false);
        }
    }
	#endregion
    #region Layers Methods
    /// <summary>
    /// Hides both panels recursively, shows the four common elements for the current language, and
    /// fills the name label through getCurrentName, which saves and reloads the active slot. The
    /// mode is set last.
    /// </summary>
    public void ShowCommonLayer() {
        this.optionsPanel.gameObject.SetActiveRecursively(false);
        this.namePanel.gameObject.SetActiveRecursively(false);
        this.UpdateElement(MainMenuSystem.LocalizableMenuElement.OptionsButton);
        this.UpdateElement(MainMenuSystem.LocalizableMenuElement.ChangeNameButton);
        this.UpdateElement(MainMenuSystem.LocalizableMenuElement.StartGameButton);
        this.UpdateElement(MainMenuSystem.LocalizableMenuElement.GameNameSprite);
        this.profileText.gameObject.SetActiveRecursively(true);
        this.profileText.Text = getCurrentName();
        this.mainMenuMode = MainMenuuMode.Common;
    }

    /// <summary>
    /// Only the panel and background objects themselves are activated here, not their children.
    /// Each child the screen needs is then enabled one by one below.
    /// </summary>
    public void ShowOptionsLayer() {
        this.namePanel.gameObject.SetActiveRecursively(false);
        this.optionsPanel.gameObject.active = true;
        this.optionsBackground.gameObject.active = true;
        try {
            this.UpdateElement(MainMenuSystem.LocalizableMenuElement.SoundSprite);
            this.UpdateElement(MainMenuSystem.LocalizableMenuElement.MusicSprite);
            this.UpdateElement(MainMenuSystem.LocalizableMenuElement.LanguageSprite);
            this.UpdateElement(MainMenuSystem.LocalizableMenuElement.CreditsButton);
            this.UpdateElement(MainMenuSystem.LocalizableMenuElement.HelpButton);
            this.UpdateElement(MainMenuSystem.LocalizableMenuElement.OkButton);
            this.UpdateElement(MainMenuSystem.LocalizableMenuElement.GameNameSprite);
            this.UpdateElement(MainMenuSystem.LocalizableMenuElement.FullScreenSprite);
        }
        catch {
        }
        this.soundSlider.gameObject.SetActiveRecursively(true);
        this.musicSlider.gameObject.SetActiveRecursively(true);
        this.soundSlider.Value = Globals.GetSound();
        this.musicSlider.Value = Globals.GetMusic();
        this.soundSlider.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnSoundChange));
        this.musicSlider.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnMusicChange));
        // Every flag is shown and bound to OnFlags, so OnFlags is called however many flags exist.
        for (int i = 0; i < this.flags.Length; i++) {
            this.flags[i].gameObject.SetActiveRecursively(true);
            this.flags[i].SetValueChangedDelegate(new EZValueChangedDelegate(this.OnFlags));
        }
        // Takes the real full-screen state as the pending choice, so Ok changes the screen only if
        // the checkbox moved it away from that state.
        this.fullScreenMode = Screen.fullScreen;
        this.fullScreenCheckBox.gameObject.SetActiveRecursively(true);
        this.fullScreenCheckBox.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnFullScreenStateChanged));
        this.mainMenuMode = MainMenuuMode.Options;
    }

    /// <summary>
    /// Maps the checkbox state name to the pending flag: Pressed means full screen, and any other
    /// state means windowed.
    /// </summary>
    public void OnFullScreenStateChanged(IUIObject obj) {
        if (this.fullScreenCheckBox.StateName == "Pressed") {
            this.fullScreenMode = true;
        }
        else {
            this.fullScreenMode = false;
        }
    }

    #region Credits Layers
    private void GoToCredits(IUIObject obj) {
        Application.LoadLevel("Credits");
    }
	#endregion
    #region Profile Layers
    /// <summary>
    /// Fills all three slot labels through getProfileFromIndex, where each call saves the active
    /// slot and loads another. The pointer is then placed at the active slot's position, which is
    /// Vector3.zero for an id other than P0, P1 or P2.
    /// </summary>
    public void ShowSelectProfileLayer() {
        this.optionsPanel.gameObject.SetActiveRecursively(false);
        this.namePanel.gameObject.active = true;
        this.namePanelBackground.gameObject.active = true;
        for (int i = 0; i < this.profileTexts.Length; i++) {
            this.profileTexts[i].SetActiveRecursively(true);
            this.profileTexts[i].GetComponent<SpriteText>().Text = getProfileFromIndex(i);
        }
        this.UpdateElement(MainMenuSystem.LocalizableMenuElement.NewButton);
        this.UpdateElement(MainMenuSystem.LocalizableMenuElement.DeleteButton);
        this.UpdateElement(MainMenuSystem.LocalizableMenuElement.BackButton);
        // The name field and keyboard collider are hidden here. Only ShowInputProfileLayer shows
        // them.
        this.inputProfile.gameObject.SetActiveRecursively(false);
        this.pointer.SetActiveRecursively(true);
        this.pointer.transform.localPosition = this.getPointerPositionFromProfile(SaveGameMaster.GetActiveProfile());
        if (this.keyboardActivator != null) {
            this.keyboardActivator.gameObject.SetActiveRecursively(false);
        }
        this.mainMenuMode = MainMenuuMode.SelectProfile;
        // Runs after the mode is set and uses whatever name Globals holds at that moment.
        this.UpdateNewDeleleteButtons();
    }

    /// <summary>
    /// Replaces the slot list with the text field. New, Delete, Back, the labels and the pointer
    /// are hidden. The field is filled with the current name, its change and commit handlers are
    /// bound, and it receives focus.
    /// </summary>
    public void ShowInputProfileLayer() {
        this.optionsPanel.gameObject.SetActiveRecursively(false);
        this.namePanel.gameObject.active = true;
        this.namePanelBackground.gameObject.active = true;
        this.DiactivateElement(MainMenuSystem.LocalizableMenuElement.NewButton);
        this.DiactivateElement(MainMenuSystem.LocalizableMenuElement.DeleteButton);
        this.DiactivateElement(MainMenuSystem.LocalizableMenuElement.BackButton);
        for (int i = 0; i < this.profileTexts.Length; i++) {
            this.profileTexts[i].SetActiveRecursively(false);
        }
        this.pointer.SetActiveRecursively(false);
        this.inputProfile.gameObject.SetActiveRecursively(true);
        this.inputProfile.Text = Globals.currentUserName;
        this.inputProfile.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnInputProfile));
        this.inputProfile.SetCommitDelegate(new EZKeyboardCommitDelegate(this.OnCommit));
        // The field gets focus through UIManager, so keyboard input goes to it without a tap
        // first.
        UIManager.instance.FocusObject = inputProfile;
        if (this.keyboardActivator != null) {
            this.keyboardActivator.gameObject.SetActiveRecursively(true);
        }
        this.mainMenuMode = MainMenuuMode.InputProfile;
    }
    #endregion
    #endregion
    #region Properties
    /// <summary>
    /// Each element property takes the copy for Globals.UserLanguage from that language's array at
    /// the element's fixed slot (slot 0 here) and returns its component. DenchMark reads
    /// hermanElements. Any language not listed returns null.
    /// </summary>
    public UIButton OptionsButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[0].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[0].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[0].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[0].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[0].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[0].GetComponent<UIButton>();
            }
            return null;
        }
    }

    /// <summary>
    /// Slot 1, matching LocalizableMenuElement.StartGameButton.
    /// </summary>
    public UIButton StartGameButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[1].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[1].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[1].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[1].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[1].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[1].GetComponent<UIButton>();
            }
            return null;
        }
    }

    public UIButton ChangeNameButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[2].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[2].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[2].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[2].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[2].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[2].GetComponent<UIButton>();
            }
            return null;
        }
    }

    /// <summary>
    /// Sprite elements return SpriteBase instead of UIButton; this one is slot 3.
    /// </summary>
    public SpriteBase GameNameSprite {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[3].GetComponent<SpriteBase>();
                case LocalizarionLanguage.English:
                    return this.englishElements[3].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[3].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[3].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[3].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[3].GetComponent<SpriteBase>();
            }
            return null;
        }
    }

    public SpriteBase SoundSprite {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[4].GetComponent<SpriteBase>();
                case LocalizarionLanguage.English:
                    return this.englishElements[4].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[4].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[4].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[4].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[4].GetComponent<SpriteBase>();
            }
            return null;
        }
    }

    public SpriteBase MusicSprite {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[5].GetComponent<SpriteBase>();
                case LocalizarionLanguage.English:
                    return this.englishElements[5].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[5].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[5].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[5].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[5].GetComponent<SpriteBase>();
            }
            return null;
        }
    }

    public SpriteBase LanguageSprite {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[6].GetComponent<SpriteBase>();
                case LocalizarionLanguage.English:
                    return this.englishElements[6].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[6].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[6].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[6].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[6].GetComponent<SpriteBase>();
            }
            return null;
        }
    }

    public UIButton CreditsButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[7].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[7].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[7].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[7].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[7].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[7].GetComponent<UIButton>();
            }
            return null;
        }
    }

    public UIButton HelpButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[8].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[8].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[8].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[8].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[8].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[8].GetComponent<UIButton>();
            }
            return null;
        }
    }

    public UIButton OkButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[9].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[9].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[9].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[9].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[9].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[9].GetComponent<UIButton>();
            }
            return null;
        }
    }

    /// <summary>
    /// Slot 10. UpdateNewDeleleteButtons changes the state of this property's copy for the current
    /// language only.
    /// </summary>
    public UIButton NewButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[10].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[10].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[10].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[10].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[10].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[10].GetComponent<UIButton>();
            }
            return null;
        }
    }

    public UIButton DeleteButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[11].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[11].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[11].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[11].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[11].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[11].GetComponent<UIButton>();
            }
            return null;
        }
    }

    public UIButton BackButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[12].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[12].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[12].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[12].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[12].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[12].GetComponent<UIButton>();
            }
            return null;
        }
    }

    public SpriteBase FullScreenSprite {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[13].GetComponent<SpriteBase>();
                case LocalizarionLanguage.English:
                    return this.englishElements[13].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[13].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[13].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[13].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[13].GetComponent<SpriteBase>();
            }
            return null;
        }
    }

    public UIButton ExitButton {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[14].GetComponent<UIButton>();
                case LocalizarionLanguage.English:
                    return this.englishElements[14].GetComponent<UIButton>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[14].GetComponent<UIButton>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[14].GetComponent<UIButton>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[14].GetComponent<UIButton>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[14].GetComponent<UIButton>();
            }
            return null;
        }
    }

    /// <summary>
    /// Slot 15, reached through the HardCursor case of UpdateElement.
    /// </summary>
    public SpriteBase Hardware_cursor {
        get {
            switch (Globals.UserLanguage) {
                case LocalizarionLanguage.DenchMark:
                    return this.hermanElements[15].GetComponent<SpriteBase>();
                case LocalizarionLanguage.English:
                    return this.englishElements[15].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Espanian:
                    return this.espanianElements[15].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Fran:
                    return this.frenchElements[15].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Italian:
                    return this.italianElements[15].GetComponent<SpriteBase>();
                case LocalizarionLanguage.Russian:
                    return this.russianElements[15].GetComponent<SpriteBase>();
            }
            return null;
        }
    }
	#endregion
    #region Profiles methods and functions
    /// <summary>
    /// Maps the three slot ids to pointersPosition entries 0 to 2. Any other id gives Vector3.zero.
    /// </summary>
    private Vector3 getPointerPositionFromProfile(string profile) {
        switch (profile) {
            case "P0":
                return this.pointersPosition[0];
            case "P1":
                return this.pointersPosition[1];
            case "P2":
                return this.pointersPosition[2];
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Maps P0, P1 and P2 to 0, 1 and 2. Any other id gives -1.
    /// </summary>
    private int getPointerIndexFromProfile(string profile) {
        switch (profile) {
            case "P0":
                return 0;
            case "P1":
                return 1;
            case "P2":
                return 2;
        }
        return -1;
    }

    /// <summary>
    /// Reads another slot's name without changing which slot is active. Example: with P1 active and
    /// index 0, it saves P1, loads P0, reads P0's name, loads P1 again and sets P1 active. An index
    /// outside 0 to 2 returns null, but the save and reload still happen.
    /// </summary>
    private string getProfileFromIndex(int index) {
        string oldProfileID = SaveGameMaster.GetActiveProfile();
        SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);
        string profile = null;
        switch (index) {
            case 0:
                SaveGameManager.instance.Load("P0", 0);
                // A slot with no name gets its placeholder, None1 to None3. InitProfiles seeds
                // these same names and UpdateNewDeleleteButtons checks for them.
                Globals.SetNameIfNullOrWhiteSpace("None1");
                profile = Globals.currentUserName;
                break;
            case 1:
                SaveGameManager.instance.Load("P1", 0);
                Globals.SetNameIfNullOrWhiteSpace("None2");
                profile = Globals.currentUserName;
                break;
            case 2:
                SaveGameManager.instance.Load("P2", 0);
                Globals.SetNameIfNullOrWhiteSpace("None3");
                profile = Globals.currentUserName;
                break;
        }
        // Loading the original slot back restores the Globals state the caller had, and the active
        // id is set again.
        SaveGameManager.instance.Load(oldProfileID, 0);
        SaveGameMaster.SetActiveProfile(oldProfileID);
        return profile;
    }

    /// <summary>
    /// Saves the outgoing slot before switching so its current Globals state goes to that slot,
    /// then makes the chosen slot active and loads it. An index outside 0 to 2 only saves.
    /// </summary>
    private void setActiveProfile(int index) {
        SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);
        switch (index) {
            case 0:
                SaveGameMaster.SetActiveProfile("P0");
                SaveGameManager.instance.Load("P0", 0);
                break;
            case 1:
                SaveGameMaster.SetActiveProfile("P1");
                SaveGameManager.instance.Load("P1", 0);
                break;
            case 2:
                SaveGameMaster.SetActiveProfile("P2");
                SaveGameManager.instance.Load("P2", 0);
                break;
        }
    }

    /// <summary>
    /// Ensures the active slot has a level before saving, defaulting to Scene1 when none is set.
    /// </summary>
    private void saveActiveProfile() {
        if (string.IsNullOrEmpty(Globals.savedLevelName)) {
            Globals.savedLevelName = "Scene1";
        }
        SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);
    }
    #endregion
    
    #region Custom CallBack
    /// <summary>
    /// In profile selection, the touch position is tested against the three slot label names in
    /// order, and the first match wins. The chosen slot becomes active (the old one is saved
    /// first), the pointer moves to it, and the name label, view and New/Delete states are
    /// refreshed.
    /// </summary>
    public void OnTouches(Vector2 pos) {
        if (this.mainMenuMode == MainMenuuMode.SelectProfile) {
            if (Globals.NameExistInColliders(Camera.main, pos, profileTexts[0].name)) {
                this.setActiveProfile(0);
                this.currentPointerIndex = 0;
                this.pointer.transform.localPosition = this.pointersPosition[this.currentPointerIndex];
                this.profileText.GetComponent<SpriteText>().Text = Globals.currentUserName;
                UpdateView();
                this.UpdateNewDeleleteButtons();
            }
            else {
                if (Globals.NameExistInColliders(Camera.main, pos, profileTexts[1].name)) {
                    this.setActiveProfile(1);
                    this.currentPointerIndex = 1;
                    this.pointer.transform.localPosition = this.pointersPosition[this.currentPointerIndex];
                    this.profileText.GetComponent<SpriteText>().Text = Globals.currentUserName;
                    UpdateView();
                    this.UpdateNewDeleleteButtons();
                }
                else {
                    if (Globals.NameExistInColliders(Camera.main, pos, profileTexts[2].name)) {
                        this.setActiveProfile(2);
                        this.currentPointerIndex = 2;
                        this.pointer.transform.localPosition = this.pointersPosition[this.currentPointerIndex];
                        this.profileText.GetComponent<SpriteText>().Text = Globals.currentUserName;
                        UpdateView();
                        this.UpdateNewDeleleteButtons();
                    }
                }
            }
        }
        else {
            // In name entry, touching the keyboard collider gives focus back to the field, but
            // only if the collider exists and the field is active.
            if (this.mainMenuMode == MainMenuuMode.InputProfile && this.keyboardActivator != null && Globals.NameExistInColliders(Camera.main, pos, keyboardActivator.gameObject.name) && this.inputProfile.gameObject.active) {
                UIManager.instance.FocusObject = this.inputProfile;
            }
        }
    }
	#endregion
    #region MonoBehaviours
    /// <summary>
    /// Makes sure the three slots exist, then restores the last used slot.
    /// </summary>
    public void InitProfiles() {
        // Any count other than exactly three is treated as invalid: every profile is deleted and
        // P0, P1 and P2 are created again.
        if (SaveGameMaster.GetProfileCount() != 3) {
            // Hack Code. Control profile count;
            foreach (string profile in SaveGameMaster.GetProfiles()) {
                SaveGameMaster.DeleteProfile(profile);
            }
            // Each slot is seeded by setting the Globals fields, with a placeholder name, Scene1
            // and zero hints, and then saving under its id.
            SaveGameMaster.CreateProfile("P0");
            Globals.currentUserName = "None1";
            Globals.savedLevelName = "Scene1";
            Globals.HintCount = 0;
            SaveGameManager.instance.Save("P0", 0);
            SaveGameMaster.CreateProfile("P1");
            Globals.currentUserName = "None2";
            Globals.savedLevelName = "Scene1";
            Globals.HintCount = 0;
            SaveGameManager.instance.Save("P1", 0);
            SaveGameMaster.CreateProfile("P2");
            Globals.currentUserName = "None3";
            Globals.savedLevelName = "Scene1";
            Globals.HintCount = 0;
            SaveGameManager.instance.Save("P2", 0);
            // Hack Code. End
        }
        else {
            // With three slots already present, a blank current name gets None1.
            Globals.SetNameIfNullOrWhiteSpace("None1");
        }
        // The slot last recorded in PlayerPrefs by the Start or Back button is restored; without
        // that key, P0 is used.
        if (PlayerPrefs.HasKey("HGLastProfile")) {
            SaveGameManager.instance.Load(PlayerPrefs.GetString("HGLastProfile"), 0);
            SaveGameMaster.SetActiveProfile(PlayerPrefs.GetString("HGLastProfile"));
        }
        else {
            SaveGameManager.instance.Load("P0", 0);
            SaveGameMaster.SetActiveProfile("P0");
        }
        // getCurrentName runs twice here, and each run saves and reloads the active slot.
        this.profileText.Text = getCurrentName();
        Globals.currentUserName = getCurrentName();
        UpdateView();
    }
    // Use this for initialization
    void Start() {
        // The order matters: a slot must exist and be active before ShowCommonLayer reads the
        // current name.
        Globals.RegisterInput(this);
        this.InitProfiles();
        this.ShowCommonLayer();
    }

    // Update is called once per frame
    void Update() {
        // In name entry, Return or keypad Enter commits the name the same way OnCommit does. This
        // path also refreshes the common name label and skips the extra Save, leaving the saving
        // to getProfileFromIndex and ReloadSettings.
        if (this.mainMenuMode == MainMenuuMode.InputProfile && (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))) {
            StartCoroutine(ShowLoading());
            this.ShowSelectProfileLayer();
            Globals.currentUserName = this.inputProfile.Text;
            this.profileTexts[getPointerIndexFromProfile(SaveGameMaster.GetActiveProfile())].GetComponent<SpriteText>().Text = getProfileFromIndex(getPointerIndexFromProfile(SaveGameMaster.GetActiveProfile()));
            this.profileText.Text = Globals.currentUserName;
            this.UpdateNewDeleleteButtons();
            this.ReloadSettings();
            StartCoroutine(HideLoading());
        }
    }
	#endregion
    /// <summary>
    /// Shows the elements for the current screen again in the current language. Only Common and
    /// SelectProfile are handled; other modes change nothing.
    /// </summary>
    public void UpdateView() {
        switch (this.mainMenuMode) {
            case MainMenuuMode.Common:
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.OptionsButton);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.StartGameButton);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.ChangeNameButton);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.GameNameSprite);
                break;
            case MainMenuuMode.SelectProfile:
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.OptionsButton);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.StartGameButton);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.ChangeNameButton);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.GameNameSprite);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.NewButton);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.DeleteButton);
                this.UpdateElement(MainMenuSystem.LocalizableMenuElement.BackButton);
                break;
        }
    }
    /// <summary>
    /// A placeholder name means the slot is empty, so New is enabled and Delete disabled. Any other
    /// name, for example ABCDE, gives the reverse.
    /// </summary>
    private void UpdateNewDeleleteButtons() {
        if (Globals.currentUserName == "None1" || Globals.currentUserName == "None2" || Globals.currentUserName == "None3") {
            this.NewButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            this.DeleteButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
        else {
            this.NewButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            this.DeleteButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
    }
    /// <summary>
    /// Resets the active slot to sound and music 0.5, level Scene1 and zero hints, then saves it.
    /// </summary>
    private void ReloadSettings() {
        Globals.SetSound(0.5f); ;
        Globals.SetMusic(0.5f); ;
        Globals.savedLevelName = "Scene1"; ;
        Globals.HintCount = 0;
        SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);
    }
    /// <summary>
    /// Writes the active slot from Globals and reads it straight back.
    /// </summary>
    private void SaveAndLoadActiveProfile() {
        SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);
        SaveGameManager.instance.Load(SaveGameMaster.GetActiveProfile(), 0);
    }
    /// <summary>
    /// Receives positions through the observer interface and passes them to OnTouches.
    /// </summary>
    public void OnNext(Vector2 info) {
        this.OnTouches(info);
    }
    public void OnCompleted() {
    }
    public void OnError() {
    }
    #region MainMenuMode
    /// <summary>
    /// Screens that mainMenuMode can hold; the layer methods set them and the callbacks check them.
    /// </summary>
    public enum MainMenuuMode {
        Common,
        Options,
        SelectProfile,
        InputProfile,
        Credits,
        Help
    }
	#endregion
}

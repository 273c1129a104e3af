/*
 * Drives a user-selection panel in which each slot pairs a text label, a collider and a local
 * position for a pointer arrow. In View mode, Update moves the arrow by mouse click or the Up/Down
 * keys, then makes the slot's user current and activates its save profile, creating it first if
 * needed. In Edit mode, the labels and arrow are hidden and a text field capped at five characters
 * is shown; committing it creates the user and profile and returns to View mode. ArrowPosition
 * indexes both textColliderPositions and Globals.allUsers, and SyncGlobalsProfiles rewrites
 * allUsers from the profile list, so slot order and profile order must match.
 */
using System;
using UnityEngine;

[Serializable]
public class TextColliderPosition
{
    /// <summary>
    /// Label that shows the slot's player name; SetViewMode and CommitInputField write the synced
    /// name into it.
    /// </summary>
    public SpriteText Text;
    public Collider Collider;
    /// <summary>
    /// Local position the arrow is moved to when this slot becomes the selected one.
    /// </summary>
    public Vector3 Position;


    /// <summary>
    /// Casts a ray from the screen point through the given camera and looks only at the first
    /// collider hit. The match is by game object name rather than by reference, so any object
    /// sharing the collider's name also counts. The arrow object is moved only on a match.
    /// </summary>
    public bool SetPositionIfVectorOnMe(Vector2 pos, GameObject obj, Camera camera)
    {
        //Create Ray
        var ray = camera.ScreenPointToRay(pos);
        // Make RaycastHit
        RaycastHit rayhit;
        // Fire Raycast
        if (Physics.Raycast(ray, out rayhit))
        {
            if (rayhit.collider.gameObject.name == Collider.gameObject.name)
            {
                obj.transform.localPosition = Position;
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Moves the object to this slot's Position without any hit test.
    /// </summary>
    public void SetPositionOnMe(GameObject obj, Camera camera)
    {
        obj.transform.localPosition = Position;
    }

    /// <summary>
    /// The hit test goes through Globals.NameExistInColliders with Camera.main and the current
    /// mouse position, matching by the collider's game object name.
    /// </summary>
    public bool SetPositionOnMe_Mouse(GameObject obj, Camera camera)
    {
        if (Globals.NameExistInColliders(Camera.main, Input.mousePosition, Collider.gameObject.name))
        {
            obj.transform.localPosition = Position;
            return true;
        }
        return false;
    }
}

public class NamePanel : LanguageSpecificPanel
{
    #region Fields

    public enum ButtonState
    {
        Normal,
        Active,
        Disabled
    }

    public enum Mode
    {
        Edit,
        View
    }

    public GameObject arrow;

    /// <summary>
    /// Index of the selected slot, used for textColliderPositions and Globals.allUsers and cast to
    /// eUserPosition. Update keeps it between 0 and textColliderPositions.Length - 1.
    /// </summary>
    public int ArrowPosition;
    public GameObject _background;
    private bool isdone;

    /// <summary>
    /// Starts in View, so Update reacts to clicks and arrow keys until SetEditMode is called.
    /// </summary>
    private Mode currentMode = Mode.View;

    public UITextField inputField; //Для ввода имени пользователя
    public UIActionBtn[] newButtons;
    public GUIText debugText;
    public UIActionBtn[] deleteButtons;
    public UIActionBtn[] backButtons;
    public UIActionBtn[] okButtons;

    /// <summary>
    /// Slot order here defines the index shared with Globals.allUsers and the profile list.
    /// </summary>
    public TextColliderPosition[] textColliderPositions;

    #endregion

    public Mode GetCurrentMode()
    {
        return currentMode;
    }

    /// <summary>
    /// The order of steps matters. The slot's User is rebuilt from the input text before it becomes
    /// current. SyncGlobalsProfiles then overwrites allUsers from the profile list, so the label on
    /// the next line shows the synced name. The arrow is placed last, after the labels are active
    /// again.
    /// </summary>
    public void SetViewMode()
    {
        currentMode = Mode.View;
        arrow.gameObject.SetActiveRecursively(true);
        for (var i = 0; i < textColliderPositions.Length; ++i)
        {
            textColliderPositions[i].Text.gameObject.SetActiveRecursively(true);
            textColliderPositions[i].Collider.gameObject.SetActiveRecursively(true);
        }
        Globals.allUsers[ArrowPosition] = new User(inputField.Text, (eUserPosition) ArrowPosition);
        Globals.SetCurrentUser(Globals.allUsers[ArrowPosition]);
        SaveGameMaster.SetActiveProfile(Globals.GetCurrentUser().PlayerName);
        SyncGlobalsProfiles();
        // Reads back from allUsers after the sync, so the label reflects the profile at this index
        // rather than the raw input text.
        textColliderPositions[ArrowPosition].Text.Text = Globals.allUsers[ArrowPosition].PlayerName;
        inputField.gameObject.SetActiveRecursively(false);
        ShowNewDeleteButtons(Globals.UserLanguage);
        textColliderPositions[ArrowPosition].SetPositionOnMe(arrow, Camera.main);
    }

    /// <summary>
    /// Hides the labels and colliders so clicks cannot select a slot while typing. The field is
    /// prefilled with the current slot's label, and the delegates are registered so that typing is
    /// capped and committing returns to View mode.
    /// </summary>
    public void SetEditMode()
    {
        currentMode = Mode.Edit;
        arrow.gameObject.SetActiveRecursively(false);
        for (var i = 0; i < textColliderPositions.Length; ++i)
        {
            textColliderPositions[i].Text.gameObject.SetActiveRecursively(false);
            textColliderPositions[i].Collider.gameObject.SetActiveRecursively(false);
        }
        inputField.gameObject.SetActiveRecursively(true);
        UIManager.instance.FocusObject = inputField;
        HideNewDeleteButtons();
        inputField.Text = textColliderPositions[ArrowPosition].Text.Text;
        inputField.SetValueChangedDelegate(ChangeInputFieldText);
        inputField.SetCommitDelegate(CommitInputField);
        isdone = false;
    }


    public void CommitInputField(IKeyFocusable key)
    {
        // Builds a newline-prefixed list of all slot labels for the debug log; for three slots A,
        // B and C, it prints "\nA\nB\nC".
        var result = string.Empty;
        for (var i = 0; i < textColliderPositions.Length; ++i)
        {
            result += "\n" + textColliderPositions[i].Text.Text;
        }
        print(result);
        // The profile is created before it is activated, and the sync afterwards pulls the new
        // profile into allUsers. SetViewMode then repeats the user and profile activation from the
        // same input text.
        Globals.allUsers[ArrowPosition] = new User(inputField.Text, (eUserPosition) ArrowPosition);
        Globals.SetCurrentUser(Globals.allUsers[ArrowPosition]);

        //Создать профиль для пользователя
        SaveGameMaster.CreateProfile(Globals.GetCurrentUser().PlayerName);
        SaveGameMaster.SetActiveProfile(Globals.GetCurrentUser().PlayerName);

        SyncGlobalsProfiles();
        textColliderPositions[ArrowPosition].Text.Text = Globals.allUsers[ArrowPosition].PlayerName;
        OnArrowPositionChanged();
        SetViewMode();
    }

    /// <summary>
    /// Keeps the typed name at most five characters by trimming the field in place; typing
    /// "ABCDEFG" leaves "ABCDE". Shorter text is left unchanged.
    /// </summary>
    public void ChangeInputFieldText(IUIObject uiObj)
    {
        var _uitextfield = (UITextField) uiObj;
        if (_uitextfield != null)
        {
            var text = _uitextfield.Text;
            if (text.Length > 5)
            {
                text = text.Substring(0, 5);
                _uitextfield.Text = text;
            }
        }
    }

    #region Unity's Methods

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, so an existing but disabled
    /// panel is reused. Only when none exists is a new GameObject made, whose added NamePanel has
    /// none of its inspector references set.
    /// </summary>
    public static LanguageSpecificPanel Instance
    {
        get
        {
            // First, try to find it.
            var found = Resources.FindObjectsOfTypeAll(typeof (NamePanel));
            var result = found.Length > 0 ? (NamePanel) found[0] : null;
            if (result != null)
            {
                return result;
            }
            // If that fails, create it.
            var go = new GameObject("Language Specific Panel");
            result = go.AddComponent<NamePanel>();
            return result;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (currentMode == Mode.View)
        {
            // Reacts on button release. Each slot is tested against the mouse, and a hit makes
            // that slot current. If FindProfileNum returns 0 or less for the name, a profile is
            // created first, then activated.
            if (Input.GetButtonUp("Fire1"))
            {
                print("Mouse click occured.");
                for (var i = 0; i < textColliderPositions.Length; ++i)
                {
                    // Logs the object under the mouse once per slot tested.
                    print(Globals.GetObjectNameFromScreenPoint(Camera.main, Input.mousePosition));
                    if (textColliderPositions[i].SetPositionOnMe_Mouse(arrow, Camera.main))
                    {
                        ArrowPosition = i;
                        OnArrowPositionChanged();
                        Globals.SetCurrentUser(Globals.allUsers[i]);
                        if (Globals.GetCurrentUser() != null)
                        {
                            var user = Globals.GetCurrentUser();
                            if (SaveGameMaster.FindProfileNum(user.PlayerName) > 0)
                            {
                                SaveGameMaster.SetActiveProfile(Globals.GetCurrentUser().PlayerName);
                            }
                            else
                            {
                                //Создать профиль для пользователя
                                SaveGameMaster.CreateProfile(user.PlayerName);
                                SaveGameMaster.SetActiveProfile(user.PlayerName);
                            }
                        }
                    }
                }
            }
            // Moves the selection up one slot, stopping at slot 0. It then applies the same
            // select-and-activate-or-create-profile steps as a click.
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                if (ArrowPosition > 0)
                {
                    ArrowPosition -= 1;
                    textColliderPositions[ArrowPosition].SetPositionOnMe(arrow, Camera.main);
                    OnArrowPositionChanged();
                    Globals.SetCurrentUser(Globals.allUsers[ArrowPosition]);
                    if (Globals.GetCurrentUser() != null)
                    {
                        var user = Globals.GetCurrentUser();
                        if (SaveGameMaster.FindProfileNum(user.PlayerName) > 0)
                        {
                            SaveGameMaster.SetActiveProfile(Globals.GetCurrentUser().PlayerName);
                        }
                        else
                        {
                            //Создать профиль для пользователя
                            SaveGameMaster.CreateProfile(user.PlayerName);
                            SaveGameMaster.SetActiveProfile(user.PlayerName);
                        }
                    }
                }
            }
            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                // Stops at the last slot; with three slots, pressing Down at index 2 does nothing.
                if (ArrowPosition < textColliderPositions.Length - 1)
                {
                    ArrowPosition += 1;
                    textColliderPositions[ArrowPosition].SetPositionOnMe(arrow, Camera.main);
                    OnArrowPositionChanged();
                    Globals.SetCurrentUser(Globals.allUsers[ArrowPosition]);
                    if (Globals.GetCurrentUser() != null)
                    {
                        var user = Globals.GetCurrentUser();
                        if (SaveGameMaster.FindProfileNum(user.PlayerName) > 0)
                        {
                            SaveGameMaster.SetActiveProfile(Globals.GetCurrentUser().PlayerName);
                        }
                        else
                        {
                            //Создать профиль для пользователя
                            SaveGameMaster.CreateProfile(user.PlayerName);
                            SaveGameMaster.SetActiveProfile(user.PlayerName);
                        }
                    }
                }
            }
        }
    }

    #endregion


    /// <summary>
    /// Refreshes allUsers from the profiles, then puts both the new and delete buttons into the
    /// NORMAL state whether or not the slot holds a user.
    /// </summary>
    public void OnArrowPositionChanged()
    {
        SyncGlobalsProfiles();
        if (Globals.allUsers[ArrowPosition] == null)
        {
            SetNewButtonState(UIButton.CONTROL_STATE.NORMAL);
            SetDeleteButtonState(UIButton.CONTROL_STATE.NORMAL);
        }
        else
        {
            SetNewButtonState(UIButton.CONTROL_STATE.NORMAL);
            SetDeleteButtonState(UIButton.CONTROL_STATE.NORMAL);
        }
    }

    /// <summary>
    /// Only active buttons are changed, so buttons hidden for another language keep their state.
    /// </summary>
    private void SetNewButtonState(UIButton.CONTROL_STATE state)
    {
        for (var i = 0; i < newButtons.Length; ++i)
        {
            if (newButtons[i].gameObject.active)
            {
                (newButtons[i]).SetControlState(state);
            }
        }
    }

    private void SetDeleteButtonState(UIButton.CONTROL_STATE state)
    {
        for (var i = 0; i < deleteButtons.Length; ++i)
        {
            if (deleteButtons[i].gameObject.active)
            {
                (deleteButtons[i]).SetControlState(state);
            }
        }
    }

    /// <summary>
    /// When show is true, this panel's own object is activated and the layer for the mode is shown;
    /// in View mode the arrow-dependent button state is also refreshed. When show is false, only
    /// the passed object go is deactivated.
    /// </summary>
    public void ActivateObjectWithLanguageRecursively(bool show, GameObject go, LocalizarionLanguage lang, Mode mode)
    {
        if (show)
        {
            base.gameObject.active = true;
            switch (mode)
            {
                case Mode.View:
                    ShowViewLayer();
                    ShowSpecifiedElements(lang);
                    currentMode = Mode.View;
                    OnArrowPositionChanged();
                    break;
                case Mode.Edit:
                    ShowEditLayer();
                    currentMode = Mode.Edit;
                    break;
            }
        }
        else
        {
            go.SetActiveRecursively(false);
        }
    }

    private void ShowViewLayer()
    {
        // Fills the inherited nonLangSpecificItems list and activates every item except the input
        // field. The input field is then switched off again after the loop, even if it is not in
        // the list.
        GetNonLanguageSpecificElements(gameObject, ref nonLangSpecificItems);
        foreach (var item in nonLangSpecificItems)
        {
            if (item != inputField.gameObject)
            {
                item.SetActiveRecursively(true);
            }
            else
            {
                item.SetActiveRecursively(false);
            }
        }
        inputField.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Hides labels, colliders and arrow, and shows the background and input field with keyboard
    /// focus; unlike SetEditMode, it neither prefills the field nor registers delegates.
    /// </summary>
    private void ShowEditLayer()
    {
        for (var i = 0; i < textColliderPositions.Length; ++i)
        {
            textColliderPositions[i].Text.gameObject.SetActiveRecursively(false);
            textColliderPositions[i].Collider.gameObject.SetActiveRecursively(false);
        }
        arrow.gameObject.SetActiveRecursively(false);
        _background.gameObject.SetActiveRecursively(true);
        inputField.gameObject.SetActiveRecursively(true);
        UIManager.instance.FocusObject = inputField;
    }

    /// <summary>
    /// Each new, delete and back button must carry a LanguageSpecificElement component. Buttons
    /// whose Language equals lang are shown and all others are hidden, so exactly the set for one
    /// language remains visible.
    /// </summary>
    private void ShowSpecifiedElements(LocalizarionLanguage lang)
    {
       
        for (var i = 0; i < newButtons.Length; ++i)
        {
            if (newButtons[i].GetComponent<LanguageSpecificElement>().Language == lang)
            {
                newButtons[i].gameObject.SetActiveRecursively(true);
            }
            else
            {
                newButtons[i].gameObject.SetActiveRecursively(false);
            }
        }
        for (var i = 0; i < deleteButtons.Length; ++i)
        {
            if (deleteButtons[i].GetComponent<LanguageSpecificElement>().Language == lang)
            {
                deleteButtons[i].gameObject.SetActiveRecursively(true);
            }
            else
            {
                deleteButtons[i].gameObject.SetActiveRecursively(false);
            }
        }
        for (var i = 0; i < backButtons.Length; ++i)
        {
            if (backButtons[i].GetComponent<LanguageSpecificElement>().Language == lang)
            {
                backButtons[i].gameObject.SetActiveRecursively(true);
            }
            else
            {
                backButtons[i].gameObject.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Hides every new and delete button regardless of language; used while editing a name.
    /// </summary>
    public void HideNewDeleteButtons()
    {
        for (var i = 0; i < newButtons.Length; ++i)
        {
            newButtons[i].gameObject.SetActiveRecursively(false);
        }
        for (var i = 0; i < deleteButtons.Length; ++i)
        {
            deleteButtons[i].gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Same language filtering as ShowSpecifiedElements, but back buttons are left as they are.
    /// </summary>
    public void ShowNewDeleteButtons(LocalizarionLanguage lang)
    {
        for (var i = 0; i < newButtons.Length; ++i)
        {
            if (newButtons[i].GetComponent<LanguageSpecificElement>().Language == lang)
            {
                newButtons[i].gameObject.SetActiveRecursively(true);
            }
            else
            {
                newButtons[i].gameObject.SetActiveRecursively(false);
            }
        }
        for (var i = 0; i < deleteButtons.Length; ++i)
        {
            if (deleteButtons[i].GetComponent<LanguageSpecificElement>().Language == lang)
            {
                deleteButtons[i].gameObject.SetActiveRecursively(true);
            }
            else
            {
                deleteButtons[i].gameObject.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Replaces allUsers entries from index 0 onward in the order the profiles are returned. With
    /// two profiles, entries 0 and 1 are rebuilt and any entry at index 2 or above keeps its
    /// previous value.
    /// </summary>
    public void SyncGlobalsProfiles()
    {
        var i = 0;
        foreach (var item in SaveGameMaster.GetProfiles())
        {
            Globals.allUsers[i] = new User(item, (eUserPosition) i);
            ++i;
        }
    }
}

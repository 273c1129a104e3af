/*
 * Opens the in-game menu when the player taps this object's collider or presses Escape. On the
 * first Update it sets up a click receiver, falls back to the main camera and loads a hidden menu
 * instance from Resources. Opening the menu stores the current search mode and pinch setting in
 * static fields, switches to Menu mode, disables pinch, shows the main page and resets the world
 * camera. A level load clears the initialized flag, so the next Update runs the setup again.
 */
using UnityEngine;
using System.Collections;

public class GameMenuActivatorNew : MonoBehaviour {
    public Camera guiCamera;
    public Camera wc;
    public GameMenuNew gameMenu;

    /// <summary>
    /// Cleared by OnLevelWasLoaded; Update calls Initialize while it is false.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Static, so the mode from before the menu opened is shared by every activator, not just this
    /// one.
    /// </summary>
    [HideInInspector]
    public static SearchHelper.SearchMode oldGameMode;
    [HideInInspector]
    public static bool oldPinchEnabled;

    /// <summary>
    /// Set true by both open paths and checked by both, so repeated taps or Escape presses don't
    /// rerun the open sequence; a level load sets it back to false.
    /// </summary>
    public bool menuIsVisible = false;

    //called when new level loaded
    public void OnLevelWasLoaded(int i) {

        initialized = false;
        // Fills in OnNext only when the receiver has no click action, so an action assigned
        // elsewhere is kept.
        if (GetComponent<H2MouseReceiver>() && GetComponent<H2MouseReceiver>().actionWhenClick == null) {
            GetComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        }
        menuIsVisible = false;
    }

    void Initialize() {
        // A receiver is added only when none exists; an existing one keeps its current action.
        if (!GetComponent<H2MouseReceiver>()) {
            gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        }
        if (guiCamera == null) guiCamera = Camera.main;
        if (wc == null) wc = Camera.main;
        if (!gameMenu) {
            // If the prefab fails to load, gameMenu stays null and neither open path does
            // anything.
            GameMenuNew pref = Resources.Load("GameMenu", typeof(GameMenuNew)) as GameMenuNew;
            if (pref) {
                gameMenu = Instantiate(pref) as GameMenuNew;
                if (gameMenu) {
                    gameMenu.activator = this;
                    // The instance starts inactive until an open path calls ShowMainPage.
                    gameMenu.gameObject.SetActiveRecursively(false);
                }
            }
        }

        // Set even when the menu failed to load, so loading is not retried until the next level
        // load.
        initialized = true;
    }


    public void OnNext(Vector2 info) {
        
        if (!menuIsVisible) {
            if (!guiCamera) guiCamera = Camera.main;
            
            // Only a screen point that hits a collider named like this object opens the menu.
            if (Globals.NameExistInColliders(guiCamera, info, gameObject.name)) {
                if (gameMenu != null) {
                    // Deselects an inventory item that is mid-action before the game mode changes.
                    if (Globals.gm()==GameMode.InventoryAction) {
                        H2Inventory.Instance.SelectedElement.Deselect();
                    }
                    oldGameMode = Globals.GetGameMode();
                    Globals.SetGameMode(SearchHelper.SearchMode.Menu);
                    oldPinchEnabled = scn_controller.ControllerInstance.PinchEnabled;
                    scn_controller.ControllerInstance.PinchEnabled = false;
                    TouchInputController.instance.UpdatePinchState();
                    menuIsVisible = true;
                    gameMenu.ShowMainPage();

                    if (wc.GetComponent<CameraPositioner>()) {
                        wc.GetComponent<CameraPositioner>().SetToStart();
                    }

                    if (Globals.Instance) {
                        // Runs before SetH2GameMode(Menu), so any mode it records is the one from
                        // before the menu.
                        Globals.Instance.SaveGameMode();
                        Globals.Instance.SetH2GameMode(GameMode.Menu);
                    }
                }
            }
        }
    }

    void Update() {
        if (!initialized) {
            Initialize();
        }

        // Repeats the tap sequence without the collider check or the inventory deselect.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (!menuIsVisible) {
                if (gameMenu != null) {

                    oldGameMode = Globals.GetGameMode(); ;
                    Globals.SetGameMode(SearchHelper.SearchMode.Menu);
                    oldPinchEnabled = scn_controller.ControllerInstance.PinchEnabled;
                    scn_controller.ControllerInstance.PinchEnabled = false;
                    TouchInputController.instance.UpdatePinchState();
                    menuIsVisible = true;
                    gameMenu.ShowMainPage();

                    if (wc.GetComponent<CameraPositioner>()) {
                        wc.GetComponent<CameraPositioner>().SetToStart();
                    }
                    if (Globals.Instance) {
                        Globals.Instance.SaveGameMode();
                        Globals.Instance.SetH2GameMode(GameMode.Menu);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Searches the scene on every access; if no activator exists, it creates a new object with a
    /// BoxCollider and an activator.
    /// </summary>
    public static GameMenuActivatorNew Instance {
        get {
            GameMenuActivatorNew instance = FindObjectOfType(typeof(GameMenuActivatorNew)) as GameMenuActivatorNew;

            if (instance == null) {
                GameObject tmpInstance = new GameObject("Game Menu Activator New");
                tmpInstance.AddComponent<BoxCollider>();
                instance = tmpInstance.AddComponent<GameMenuActivatorNew>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Applies the mode after a 0.5 second delay; the change is lost if this component is destroyed
    /// or its object is deactivated first.
    /// </summary>
    public void SetMode(SearchHelper.SearchMode m) {
        StartCoroutine(SetModeC(m));
    }

    IEnumerator SetModeC(SearchHelper.SearchMode m) {
        yield return new WaitForSeconds(0.5f);
        Globals.SetGameMode(m);
    }
}

/*
 * Runs the scene 8 sub-levels from one component. Start picks a setup routine by the loaded level
 * name, and OnNext routes clicks to a per-level handler in the same way. OnNext receives clicks
 * because the setup routines register it on an added H2MouseReceiver. Progress is carried by
 * "Quest1" (0, then 10, then 20) and by the inventory tag, which is set to 1 once the sideboard
 * item is added. The door lock-pick win loads the kitchen, the kitchen search reveals the
 * sideboard, and the sideboard search and circle minigame end by adding an inventory item and
 * returning to the stairs.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/Scene 8 Controllers Universal")]
public class Scene8_Controllers_Universal : scn_controller {

    public GameObject scene8DoorPointer;

    // ******* Stairs ************
    public GameObject sc8_stairs_pointer_to_sc8_rightwing_door;
    public GameObject sc8_stairs_pointer_to_sc9;

    // ******* Door *************

    public GameObject scene8_Door_MiniGame_Parent;
    public Collider scene8_Door_Door_To_Kitchen_Collider;

    // ******* Kithen ************
    public BlockMiniGameManager_new scene8_Kitchen_MG_Manager;
    public Collider scene8_kitchen_sideboard_collider;

    // ******* Kithen side board ************
    public CircleManagerNew scene8_Kitchen_sideboard_MG_Manager;

    // ******* Rightwing Door ************
    public GameObject scene8RightwingDoorPointerToScene8Stairs;
    public Collider scene8RightwingDoorDoorCollider;
    /// <summary>
    /// Set only by InitScene8RightwingDoor from the inventory check; while false, clicks in that
    /// level play the locked sound.
    /// </summary>
    bool doorOpened = false;

    public void Start() {

        // Names must match exactly; in any other level no setup runs and no mouse receiver is
        // added.
        if (Application.loadedLevelName == "Scene8_Stairs") {
            Init_Scene8_Stairs();
        } else
        if (Application.loadedLevelName == "Scene8_Door") {
            Init_Scene8_Door();
        } else
        if (Application.loadedLevelName == "Scene8_Kitchen") {
            Init_Scene8_Kitchen();
        } else
        if (Application.loadedLevelName == "Scene8_Kitchen_Sideboard") {
            Init_Scene8_Kitchen_Sideboard();
        } else
        if (Application.loadedLevelName == "Scene8_Rightwing_Door") {
            InitScene8RightwingDoor();
        }
    }

    public void OnNext(Vector2 info) {
        if (Application.loadedLevelName == "Scene8_Door") {
            Scene8_Door_Click(info);
        } else
        if (Application.loadedLevelName == "Scene8_Kitchen") {
            Scene8_Kitchen_Click(info);
        } else
        if (Application.loadedLevelName == "Scene8_Kitchen_Sideboard") {
            Scene8_Kitchen_Sideboard_Click(info);
        } else
        if (Application.loadedLevelName == "Scene8_Rightwing_Door") {
            Scene8_Rightwing_Door_Click(info);
        }
    }

    private void Init_Scene8_Stairs() {
        var inv = H2Inventory.Instance;
        if (inv == null) return;
        // Tag 0 shows the door and right-wing pointers; tag 1 hides the door pointer and adds the
        // scene 9 pointer. Any other tag leaves the pointers and game mode unchanged, and a
        // missing inventory returns before anything is set.
        if (inv.tag == 0) {
            Globals.Instance.SetH2GameMode(GameMode.Common, null);
            scene8DoorPointer.gameObject.SetActiveRecursively(true);
            sc8_stairs_pointer_to_sc8_rightwing_door.gameObject.SetActiveRecursively(true);
        } else if (inv.tag == 1) {
            Globals.Instance.SetH2GameMode(GameMode.Common, null);
            scene8DoorPointer.gameObject.SetActiveRecursively(false);
            sc8_stairs_pointer_to_sc8_rightwing_door.gameObject.SetActiveRecursively(true);
            sc8_stairs_pointer_to_sc9.gameObject.SetActiveRecursively(true);
        }
    }

    private void Init_Scene8_Door() {
        H2Inventory.Instance.ShowInventIfNot(0.01f, null, true);
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
    }

    private void Init_Scene8_Kitchen() {
        // The collected-items callback is assigned before switching to Search mode. It re-enables
        // the sideboard collider and returns to Common mode, which Scene8_Kitchen_Click requires
        // before it reacts.
        if (H2Inventory.Instance.inventoryVisible) H2Inventory.Instance.Hide(null);
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        H2CommonTextSearchManager hcts = GetComponent<H2CommonTextSearchManager>();
        hcts.actionWhenItemsCollected = delegate {
            scene8_kitchen_sideboard_collider.gameObject.SetActiveRecursively(true);
            Globals.Instance.SetH2GameMode(GameMode.Common, null);
            H2Quest.Set("Quest1", 10);
        };
        Globals.Instance.SetH2GameMode(GameMode.Search, null);
    }

    private void Init_Scene8_Kitchen_Sideboard() {
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        H2CommonTextSearchManager hcts = GetComponent<H2CommonTextSearchManager>();
        // Nested setup: finishing the search enables the circle minigame, and actionWhenWin is
        // assigned before Initialize so a win always reaches the inventory step.
        hcts.actionWhenItemsCollected = delegate {
            scene8_Kitchen_sideboard_MG_Manager.gameObject.SetActiveRecursively(true);
            Globals.Instance.SetH2GameMode(GameMode.MiniGame, null);
            scene8_Kitchen_sideboard_MG_Manager.actionWhenWin = delegate {
                Globals.setgm(GameMode.Common);
                StartCoroutine(HideSearchPanelAndShowInventory());
            };
            scene8_Kitchen_sideboard_MG_Manager.Initialize();
        };
        Globals.Instance.SetH2GameMode(GameMode.Search, null);
    }

    private void InitScene8RightwingDoor() {
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        // With all four required ids held, the door counts as open and no pointer back to the
        // stairs is shown.
        if (Scene8RightWingDoorInventoryValid()) {
            doorOpened = true;
        } else {
            scene8RightwingDoorPointerToScene8Stairs.gameObject.SetActiveRecursively(true);
            doorOpened = false;
        }
    }

    private void Scene8_Door_Click(Vector2 pos) {
        // The quest must still be 0, the game must be in Common mode, and the ray must hit the
        // kitchen door collider by name.
        if (H2Quest.Get("Quest1") == 0 && 
            Globals.Instance.GetH2GameMode() == GameMode.Common && 
            Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == scene8_Door_Door_To_Kitchen_Collider.name) 
        {
            // The quest is advanced and the collider disabled before the minigame starts, so a
            // second click can't pass the check and start it again.
            H2Quest.Set("Quest1", 10);
            scene8_Door_Door_To_Kitchen_Collider.gameObject.SetActiveRecursively(false);
            Globals.Instance.SetH2GameMode(GameMode.MiniGame, null);

            scene8_Door_MiniGame_Parent.gameObject.SetActiveRecursively(true);
            LockPicker lp = scene8_Door_MiniGame_Parent.GetComponentInChildren<LockPicker>();
            // The win handler is set before Init; winning returns to Common mode and then loads
            // the kitchen.
            lp.actionWhenWin = delegate {
                StartCoroutine(Scene8_Door_MG_Completed());
            };
            lp.Init();
        }
    }

    private void Scene8_Kitchen_Click(Vector2 info) {
        if (H2Quest.Get("Quest1") == 10 &&
            Globals.Instance.GetH2GameMode() == GameMode.Common &&
            Globals.GetObjectNameFromScreenPoint(Camera.main, info) == scene8_kitchen_sideboard_collider.name) {
            // Advancing to 20 and disabling the collider make later clicks fail the check, so the
            // level change is triggered once.
            H2Quest.Set("Quest1", 20);
            scene8_kitchen_sideboard_collider.gameObject.SetActiveRecursively(false);

            Init_Scene8_Kitchen_MiniGame();
        }
    }

    /// <summary>
    /// Sideboard progress is driven only by the search and minigame callbacks, so clicks there do
    /// nothing.
    /// </summary>
    private void Scene8_Kitchen_Sideboard_Click(Vector2 info) {
    }

    IEnumerator Scene8_Door_MG_Completed() {
        Globals.Instance.SetH2GameMode(GameMode.Common, null);
        yield return new WaitForSeconds(0.01f);
        GoToLvl("Scene8_Kitchen");
    }

    IEnumerator Scene8_Kitchen_MG_Completed_Cor() {
        yield return new WaitForSeconds(2.0f);
        GoToLvl("Scene8_Kitchen_Sideboard");
    }

    IEnumerator Scene8_Kitchen_Sideboard_Key_Added() {
        yield return new WaitForSeconds(2f);
        // Init_Scene8_Stairs reads tag 1 to hide the door pointer and show the pointer to scene 9.
        H2Inventory.Instance.tag = 1;
        GoToLvl("Scene8_Stairs");
    }

    /// <summary>
    /// The minigame is hidden first, and the inventory is shown only after the search panel
    /// finishes hiding.
    /// </summary>
    IEnumerator HideSearchPanelAndShowInventory() {
        yield return new WaitForSeconds(0.01f);
        scene8_Kitchen_sideboard_MG_Manager.gameObject.SetActiveRecursively(false);
        H2SearchPanel.Instance.Hide(delegate {
            StartCoroutine(H2Inventory.Instance.ShowInventory(0.5f));
        });
        while (!H2Inventory.Instance.inventoryVisible) yield return new WaitForSeconds(0.01f);
        H2InventoryObject invObj = Globals.FindObjectOfType<H2InventoryObject>();
        // If no inventory object is found, the callback is never set, so the tag and level stay
        // unchanged.
        if (invObj) {
            invObj.actionWhenAdded = delegate {
                StartCoroutine(Scene8_Kitchen_Sideboard_Key_Added());
            };
            invObj.Activate();
        }
    }

    private void Scene8_Rightwing_Door_Click(Vector2 info) {
        if (doorOpened) {
            return;
        } else {
            // The locked sound plays only when a SoundController instance exists.
            if (SoundController.Instance) SoundController.Instance.PlaySound(SoundController.Instance.locked);
        }
    }

    void Init_Scene8_Kitchen_MiniGame()
    {
        // Despite its name, this routine starts no minigame: it resets the mode to Common and
        // loads the sideboard level.
        Globals.setgm(GameMode.Common);

        GoToLvl("Scene8_Kitchen_Sideboard");
    }

    bool Scene8RightWingDoorInventoryValid() {
        var inv = H2Inventory.Instance;
        // All four ids are required, so missing any one of them, or having no inventory, returns
        // false.
        if (inv && inv.ContainsId("s7") && inv.ContainsId("s8") && inv.ContainsId("s9") && inv.ContainsId("s10")) {
            return true;
        }
        return false;
    }

    public void OnCompleted()
    {

    }

    public void OnError()
    {

    }
}

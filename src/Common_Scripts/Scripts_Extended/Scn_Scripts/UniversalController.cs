using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// This controller manage scene 7 in H2
/// </summary>
[AddComponentMenu("H2/Universal Scene Controller")]
public class UniversalController : scn_controller
{
    #region H2 Reference

    public GameObject s7alley_to_s7_pointer;

    // scene 7
    public Collider arbor;              // s2
    public Collider fontan;             // s5
    public Collider garden;             // s1
    
    // Common Scene 7 Backyard, Alley
    public Collider fence;              // s3
    public Collider benches;            // s4
    public Collider garage;             // s6

    //Scene7 IN
    public Collider scene7DoorCollider;

    #endregion

    //Scene7 Benches MiniGameManager
    public FiguresMiniGameManager scene7_Benches_MiniGame_Manager;

    //Scene7 CommonTextSearchManager
    H2CommonTextSearchManager searchManager;

    //Scene7 Fence MiniGameManager
    public BallMiniGameManager scene7_Fence_MiniGame_Manager;

    //Scene7 Fountain MiniGameManager
    public GearGameManager scene7_Fountain_MiniGame_Manager;

    //Scene7 Garage MiniGameManager
    public MagicSquareManager scene7_Garage_MiniGame_Manager;

    //Scene7 Garden MiniGameManager
    public PictureMiniGameManager scene7_Garden_MiniGame_Manager;

    //Scene7 Arbor MiniGameManager
    public FlipMiniGameManager scene7_Arbor_MiniGame_Manager;

    //Scene7 MiniGameManager (IN)
    public SlideSignManager scene7_MiniGame_Manager;

    #region common_methods

    /// <summary>
    /// Start method.
    /// </summary>
    public void Start()
    {
        // These are independent ifs keyed on the loaded level name, and only one can match per
        // scene. An unlisted scene gets no initialisation and no click receiver.
        if (Application.loadedLevelName == "Scene7")
        {
            Init_Scene7();
        }

        if (Application.loadedLevelName == "Scene7_Backyard")
        {
            Init_Scene7_Backyard();
        }

        if (Application.loadedLevelName == "Scene7_Alley")
        {
            Init_Scene7_Alley();
        }

        if (Application.loadedLevelName == "Scene7_Benches")
        {
            Init_Scene7_Benches();
        }

        if (Application.loadedLevelName == "Scene7_Fence")
        {
            Init_Scene7_Fence();
        }

        if (Application.loadedLevelName == "Scene7_Fountain")
        {
            Init_Scene7_Fountain();
        }

        if (Application.loadedLevelName == "Scene7_Garage")
        {
            Init_Scene7_Garage();
        }

        if (Application.loadedLevelName == "Scene7_Garden")
        {
            Init_Scene7_Garden();
        }

        if (Application.loadedLevelName == "Scene7_Arbor")
        {
            Init_Scene7_Arbor();
        }
    }

    /// <summary>
    /// Raises the next event.
    /// </summary>
    /// <param name="info">Info.</param>
    public void OnNext(Vector2 info)
    {
        //Scene 7 Backyard
        if (Application.loadedLevelName == "Scene7_Backyard")
        {
            // Only Backyard, Alley and Scene7 react to clicks. The other scene 7 levels add the
            // same receiver, but this dispatcher ignores their clicks.
            Scene7_Backyard_Click(info);
        }

        //Scene 7 Alley
        if (Application.loadedLevelName == "Scene7_Alley")
        {
            Scene7_AlleyClick(info);
        }

        //Scene 7 IN
        if (Application.loadedLevelName == "Scene7")
        {
            Scene7_Click(info);
        }
    }

    #endregion

    #region Scene7_BackYard

    //Scene 7 Backyard Click
    void Scene7_Backyard_Click(Vector2 pos)
    {
        // Backyard clicks act only in Common mode with Quest1 at 0. During a search or a
        // mini-game, or once Quest1 has moved off 0, clicks here do nothing.
        if (Globals.Instance.GetH2GameMode() == GameMode.Common && H2Quest.Get("Quest1") == 0)
        {
            //Arbor
            if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == arbor.name && !H2Inventory.Instance.ContainsId("s2"))
            {
                // Quest1 is set to 10 before the level change. The return leaves the remaining
                // targets unchecked for this click.
                H2Quest.Set("Quest1", 10);
                ControllerInstance.GoToLevel("Scene7_Arbor");
                return;
            }
            else if (H2Inventory.Instance.ContainsId("s2"))
            {
                H2Console.Instance.AddLine("Air with id s2  contains in inventory");
            }

            //Fontan
            if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == fontan.name && !H2Inventory.Instance.ContainsId("s5"))
            {
                H2Quest.Set("Quest1", 10);
                ControllerInstance.GoToLevel("Scene7_Fountain");
                return;
            }
            else if (H2Inventory.Instance.ContainsId("s5"))
            {
                H2Console.Instance.AddLine("Water with id s5 already in Inventory");
            }

            //Garden
            if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == garden.name && !H2Inventory.Instance.ContainsId("s1"))
            {
                H2Quest.Set("Quest1", 10);
                ControllerInstance.GoToLevel("Scene7_Garden");
                return;
            }
            else if (H2Inventory.Instance.ContainsId("s1"))
            {
                H2Console.Instance.AddLine("Ground with id s1 already in inventory");
            }
        }
    }

    /// <summary>
    /// Init scene 7 Backyard.
    /// </summary>
    void Init_Scene7_Backyard()
    {
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        // Targets whose item is already held are hidden, so a finished area cannot be picked
        // again.
        if (H2Inventory.Instance.ContainsId("s2")) { arbor.gameObject.SetActiveRecursively(false); }
        if (H2Inventory.Instance.ContainsId("s5")) { fontan.gameObject.SetActiveRecursively(false); }
        if (H2Inventory.Instance.ContainsId("s1")) { garden.gameObject.SetActiveRecursively(false); }

        H2Inventory inventory = H2Inventory.Instance;
        // The inventory is shown only when it is hidden, so an open inventory is not shown a
        // second time.
        if (!inventory.inventoryVisible)
        {
            inventory.ShowInv(0.001f);
        }
    }

    #endregion

    #region Scene7 Benches

    /// <summary>
    /// Init scene 7 Benches.
    /// </summary>
    void Init_Scene7_Benches()
    {
        // Hints stay off through the search and the mini-game. They come back on only when the
        // found item is added to the inventory.
        H2Inventory.Instance.hintsAllowed = false;
        if (H2Inventory.Instance.inventoryVisible)
        {
            H2Inventory.Instance.Hide();
        }

        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;

        searchManager = GetComponent<H2CommonTextSearchManager>();
        // This fires when the text search completes. It switches to MiniGame mode and opens the
        // panel only if a manager is assigned; with none, nothing follows the search.
        searchManager.actionWhenItemsCollected = () =>
        {
            if (scene7_Benches_MiniGame_Manager)
            {
                //Set MiniGame mode
                Globals.Instance.SetH2GameMode(GameMode.MiniGame);

                //Set panel active
                scene7_Benches_MiniGame_Manager.gameObject.SetActiveRecursively(true);

                //init panel
                scene7_Benches_MiniGame_Manager.Init();

                scene7_Benches_MiniGame_Manager.actionWhenWin = Scene7_Benches_MiniGameCompleted;
            }
        };

        // Search mode is entered only after the completion callback is in place.
        Globals.Instance.SetH2GameMode(GameMode.Search);

    }

    /// <summary>
    /// Scene7s the benches_ mini game completed.
    /// </summary>
    void Scene7_Benches_MiniGameCompleted()
    {
        //Set common mode
        Globals.Instance.SetH2GameMode(GameMode.Common);

        //Start coroutine
        StartCoroutine(Scene7_Benches_MiniGameCompleted_Cor());
    }

    /// <summary>
    /// Scene7s the benches_ mini game completed_ cor.
    /// </summary>
    /// <returns>The benches_ mini game completed_ cor.</returns>
    IEnumerator Scene7_Benches_MiniGameCompleted_Cor()
    {
        // The first wait moves the rest of the work out of the win callback. The panel is never
        // deactivated while the manager is still raising its win.
        yield return new WaitForSeconds(0.01f);

        //Set quest progress
        H2Quest.Set("Quest1", 10);

        //Set panel inactive
        scene7_Benches_MiniGame_Manager.gameObject.SetActiveRecursively(false);

        StartCoroutine(Scene7_Benches_HideSearchPanelAndShowInventory());
    }

    /// <summary>
    /// Scene7s the benches_ hide search panel and show inventory.
    /// </summary>
    /// <returns>The benches_ hide search panel and show inventory.</returns>
    IEnumerator Scene7_Benches_HideSearchPanelAndShowInventory()
    {
        // Showing the inventory is chained to the search panel's hide callback, so the inventory
        // appears only after the panel has gone.
        H2Action aWhenHidedSearchPanel = () =>
        {
            StartCoroutine(H2Inventory.Instance.ShowInventory());                   //Show inventory
        };

        H2SearchPanel.Instance.Hide(aWhenHidedSearchPanel);						//Hide search panel, perform action when hided

        // This polls every 0.1 seconds. If the inventory never becomes visible, the item is never
        // activated and the level never changes.
        while (!H2Inventory.Instance.inventoryVisible) { yield return new WaitForSeconds(0.1f); }      //Wait while inventory show

        H2InventoryObject invObj = Globals.FindObjectOfType<H2InventoryObject>();
        // The handler is set before Activate, so the add is always observed. It hides the
        // inventory and changes level only after hiding completes.
        invObj.actionWhenAdded = () =>
        {
            H2Inventory.Instance.DontDestroy();
            // This restores the hints turned off in Init_Scene7_Benches.
            H2Inventory.Instance.hintsAllowed = true;
            StartCoroutine(H2Inventory.Instance.HideInventory(() =>
            {
                // Benches, Fence and Garage return to the Alley; Garden, Arbor and Fountain return
                // to the Backyard.
                scn_controller.ControllerInstance.GoToLevel("Scene7_Alley");        //Go to scene after inventory hided
            }));
        };
        invObj.Activate();
    }

    #endregion

    #region Scene7 Fence

    /// <summary>
    /// Init scene 7 Fence.
    /// </summary>
    void Init_Scene7_Fence()
    {
        if (H2Inventory.Instance.inventoryVisible)
        {
            H2Inventory.Instance.Hide();
        }

        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;

        searchManager = GetComponent<H2CommonTextSearchManager>();
        searchManager.actionWhenItemsCollected = () =>
        {
            if (scene7_Fence_MiniGame_Manager)
            {
                //Set MiniGame mode
                Globals.Instance.SetH2GameMode(GameMode.MiniGame);

                //Set panel active
                scene7_Fence_MiniGame_Manager.gameObject.SetActiveRecursively(true);

                //init panel
                scene7_Fence_MiniGame_Manager.Init();

                scene7_Fence_MiniGame_Manager.actionWhenWin = Scene7_Fence_MiniGameCompleted;
            }
        };

        Globals.Instance.SetH2GameMode(GameMode.Search);
    }

    /// <summary>
    /// Scene7s the fence_ mini game completed.
    /// </summary>
    void Scene7_Fence_MiniGameCompleted()
    {
        //Set common mode
        Globals.Instance.SetH2GameMode(GameMode.Common);

        //Start coroutine
        StartCoroutine(Scene7_Fence_MiniGameCompleted_Cor());
    }

    /// <summary>
    /// Scene7s the fence_ mini game completed_ cor.
    /// </summary>
    /// <returns>The fence_ mini game completed_ cor.</returns>
    IEnumerator Scene7_Fence_MiniGameCompleted_Cor()
    {
        yield return new WaitForSeconds(0.01f);

        //Set quest progress
        H2Quest.Set("Quest1", 10);

        //Set panel inactive
        scene7_Fence_MiniGame_Manager.gameObject.SetActiveRecursively(false);

        StartCoroutine(Scene7_Fence_HideSearchPanelAndShowInventory());
    }

    /// <summary>
    /// Scene7s the fence_ hide search panel and show inventory.
    /// </summary>
    /// <returns>The fence_ hide search panel and show inventory.</returns>
    IEnumerator Scene7_Fence_HideSearchPanelAndShowInventory()
    {
        H2Action aWhenHidedSearchPanel = () =>
        {
            StartCoroutine(H2Inventory.Instance.ShowInventory());                   //Show inventory
        };

        H2SearchPanel.Instance.Hide(aWhenHidedSearchPanel);						//Hide search panel, perform action when hided

        while (!H2Inventory.Instance.inventoryVisible) { yield return new WaitForSeconds(0.1f); }      //Wait while inventory show

        H2InventoryObject invObj = Globals.FindObjectOfType<H2InventoryObject>();
        invObj.actionWhenAdded = () =>
        {
            H2Inventory.Instance.DontDestroy();
            StartCoroutine(H2Inventory.Instance.HideInventory(() =>
            {
                scn_controller.ControllerInstance.GoToLevel("Scene7_Alley");        //Go to scene after inventory hided
            }));
        };
        invObj.Activate();
    }

    #endregion

    #region Scene7 Fountain

    /// <summary>
    /// Init scene 7 Fountain.
    /// </summary>
    void Init_Scene7_Fountain()
    {
        H2Inventory.Instance.hintsAllowed = false;
        if (H2Inventory.Instance.inventoryVisible)
        {
            H2Inventory.Instance.Hide();
        }

        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;

        searchManager = GetComponent<H2CommonTextSearchManager>();
        searchManager.actionWhenItemsCollected = () =>
        {
            if (scene7_Fountain_MiniGame_Manager)
            {
                //Set MiniGame mode
                Globals.Instance.SetH2GameMode(GameMode.MiniGame);

                //Set panel active
                scene7_Fountain_MiniGame_Manager.gameObject.SetActiveRecursively(true);

                //init panel
                scene7_Fountain_MiniGame_Manager.Init();

                scene7_Fountain_MiniGame_Manager.actionWhenWin = Scene7_Fountain_MiniGameCompleted;
            }
        };

        Globals.Instance.SetH2GameMode(GameMode.Search);
    }

    /// <summary>
    /// Scene7s the fountain_ mini game completed.
    /// </summary>
    void Scene7_Fountain_MiniGameCompleted()
    {
        //Set common mode
        Globals.Instance.SetH2GameMode(GameMode.Common);

        //Start coroutine
        StartCoroutine(Scene7_Fountain_MiniGameCompleted_Cor());
    }

    /// <summary>
    /// Scene7s the fountain_ mini game completed_ cor.
    /// </summary>
    /// <returns>The fountain_ mini game completed_ cor.</returns>
    IEnumerator Scene7_Fountain_MiniGameCompleted_Cor()
    {
        // The fountain waits two seconds here instead of the short delay the other mini-games use.
        // The finished puzzle stays on screen that long before its panel is deactivated.
        yield return new WaitForSeconds(2f);

        //Set quest progress
        H2Quest.Set("Quest1", 10);

        //Set panel inactive
        scene7_Fountain_MiniGame_Manager.gameObject.SetActiveRecursively(false);

        StartCoroutine(Scene7_Fountain_HideSearchPanelAndShowInventory());
    }

    /// <summary>
    /// Scene7s the fountain_ hide search panel and show inventory.
    /// </summary>
    /// <returns>The fountain_ hide search panel and show inventory.</returns>
    IEnumerator Scene7_Fountain_HideSearchPanelAndShowInventory()
    {
        H2Action aWhenHidedSearchPanel = () =>
        {
            StartCoroutine(H2Inventory.Instance.ShowInventory());                   //Show inventory
        };

        H2SearchPanel.Instance.Hide(aWhenHidedSearchPanel);						//Hide search panel, perform action when hided

        while (!H2Inventory.Instance.inventoryVisible) { yield return new WaitForSeconds(0.1f); }      //Wait while inventory show

        H2InventoryObject invObj = Globals.FindObjectOfType<H2InventoryObject>();
        invObj.actionWhenAdded = () =>
        {
            // This restores the hints turned off in Init_Scene7_Fountain.
            H2Inventory.Instance.hintsAllowed = true;
            StartCoroutine(H2Inventory.Instance.HideInventory(() =>
            {
                scn_controller.ControllerInstance.GoToLevel("Scene7_Backyard");        //Go to scene after inventory hided
            }));
        };
        invObj.Activate();
    }

    #endregion

    #region Scene7 Garage

    /// <summary>
    /// Init scene 7 Garage.
    /// </summary>
    void Init_Scene7_Garage()
    {
        if (H2Inventory.Instance.inventoryVisible)
        {
            H2Inventory.Instance.Hide();
        }

        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;

        searchManager = GetComponent<H2CommonTextSearchManager>();
        searchManager.actionWhenItemsCollected = () =>
        {
            if (scene7_Garage_MiniGame_Manager)
            {
                //Set MiniGame mode
                Globals.Instance.SetH2GameMode(GameMode.MiniGame);

                //Set panel active
                scene7_Garage_MiniGame_Manager.gameObject.SetActiveRecursively(true);

                //init panel
                scene7_Garage_MiniGame_Manager.Initialize();

                // This manager uses Initialize and actionWhenWhinOccured instead of Init and
                // actionWhenWin.
                scene7_Garage_MiniGame_Manager.actionWhenWhinOccured = Scene7_Garage_MiniGameCompleted;
            }
        };

        Globals.Instance.SetH2GameMode(GameMode.Search);

    }

    /// <summary>
    /// Scene7s the garage_ mini game completed.
    /// </summary>
    void Scene7_Garage_MiniGameCompleted()
    {
        //Set common mode
        Globals.Instance.SetH2GameMode(GameMode.Common);

        //Start coroutine
        StartCoroutine(Scene7_Garage_MiniGameCompleted_Cor());
    }

    /// <summary>
    /// Scene7s the garage_ mini game completed_ cor.
    /// </summary>
    /// <returns>The garage_ mini game completed_ cor.</returns>
    IEnumerator Scene7_Garage_MiniGameCompleted_Cor()
    {
        yield return new WaitForSeconds(0.01f);

        //Set quest progress
        H2Quest.Set("Quest1", 10);

        //Set panel inactive
        scene7_Garage_MiniGame_Manager.gameObject.SetActiveRecursively(false);

        StartCoroutine(Scene7_Garage_HideSearchPanelAndShowInventory());
    }

    /// <summary>
    /// Scene7s the garage_ hide search panel and show inventory.
    /// </summary>
    /// <returns>The garage_ hide search panel and show inventory.</returns>
    IEnumerator Scene7_Garage_HideSearchPanelAndShowInventory()
    {
        H2Action aWhenHidedSearchPanel = () =>
        {
            StartCoroutine(H2Inventory.Instance.ShowInventory());                   //Show inventory
        };

        H2SearchPanel.Instance.Hide(aWhenHidedSearchPanel);						//Hide search panel, perform action when hided

        while (!H2Inventory.Instance.inventoryVisible) { yield return new WaitForSeconds(0.1f); }      //Wait while inventory show

        H2InventoryObject invObj = Globals.FindObjectOfType<H2InventoryObject>();
        invObj.actionWhenAdded = () =>
        {
            H2Inventory.Instance.DontDestroy();
            StartCoroutine(H2Inventory.Instance.HideInventory(() =>
            {
                scn_controller.ControllerInstance.GoToLevel("Scene7_Alley");        //Go to scene after inventory hided
            }));
        };
        invObj.Activate();
    }

    #endregion

    #region Scene7 Garden

    /// <summary>
    /// Init scene 7 Garden.
    /// </summary>
    void Init_Scene7_Garden()
    {
        if (H2Inventory.Instance.inventoryVisible)
        {
            H2Inventory.Instance.Hide();
        }

        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;

        searchManager = GetComponent<H2CommonTextSearchManager>();
        searchManager.actionWhenItemsCollected = () =>
        {
            //Set MiniGame mode
            Globals.Instance.SetH2GameMode(GameMode.MiniGame);

            //Set panel active
            scene7_Garden_MiniGame_Manager.gameObject.SetActiveRecursively(true);

            //init panel
            scene7_Garden_MiniGame_Manager.Init();

            scene7_Garden_MiniGame_Manager.actionWhenWin = Scene7_Garden_MiniGameCompleted;
        };

        Globals.Instance.SetH2GameMode(GameMode.Search);

    }

    /// <summary>
    /// Scene7s the garden_ mini game completed.
    /// </summary>
    void Scene7_Garden_MiniGameCompleted()
    {
        //Set common mode
        Globals.Instance.SetH2GameMode(GameMode.Common);

        //Start coroutine
        StartCoroutine(Scene7_Garden_MiniGameCompleted_Cor());
    }

    /// <summary>
    /// Scene7s the garden_ mini game completed_ cor.
    /// </summary>
    /// <returns>The garden_ mini game completed_ cor.</returns>
    IEnumerator Scene7_Garden_MiniGameCompleted_Cor()
    {
        yield return new WaitForSeconds(0.01f);

        //Set quest progress
        H2Quest.Set("Quest1", 10);

        //Set panel inactive
        scene7_Garden_MiniGame_Manager.gameObject.SetActiveRecursively(false);

        StartCoroutine(Scene7_Garden_HideSearchPanelAndShowInventory());
    }

    /// <summary>
    /// Scene7s the garden_ hide search panel and show inventory.
    /// </summary>
    /// <returns>The garden_ hide search panel and show inventory.</returns>
    IEnumerator Scene7_Garden_HideSearchPanelAndShowInventory()
    {
        H2Action aWhenHidedSearchPanel = () =>
        {
            StartCoroutine(H2Inventory.Instance.ShowInventory());                   //Show inventory
        };

        H2SearchPanel.Instance.Hide(aWhenHidedSearchPanel);						//Hide search panel, perform action when hided

        while (!H2Inventory.Instance.inventoryVisible) { yield return new WaitForSeconds(0.1f); }      //Wait while inventory show

        H2InventoryObject invObj = Globals.FindObjectOfType<H2InventoryObject>();
        invObj.actionWhenAdded = () =>
        {
            H2Inventory.Instance.DontDestroy();
            StartCoroutine(H2Inventory.Instance.HideInventory(() =>
            {
                scn_controller.ControllerInstance.GoToLevel("Scene7_Backyard");        //Go to scene after inventory hided
            }));
        };
        invObj.Activate();
    }

    #endregion

    #region Scene7 Arbor

    /// <summary>
    /// Init scene 7 Arbor.
    /// </summary>
    void Init_Scene7_Arbor()
    {
        if (H2Inventory.Instance.inventoryVisible)
        {
            H2Inventory.Instance.Hide();
        }

        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;

        searchManager = GetComponent<H2CommonTextSearchManager>();
        searchManager.actionWhenItemsCollected = () =>
        {
            //Set MiniGame mode
            Globals.Instance.SetH2GameMode(GameMode.MiniGame);

            //Set panel active
            scene7_Arbor_MiniGame_Manager.gameObject.SetActiveRecursively(true);

            //init panel
            scene7_Arbor_MiniGame_Manager.Initialize();

            // The arbor manager is started with Initialize, and its win is wired after that call
            // returns.
            scene7_Arbor_MiniGame_Manager.actionWhenWin = Scene7_Arbor_MiniGameCompleted;
        };

        Globals.Instance.SetH2GameMode(GameMode.Search);

    }

    /// <summary>
    /// Scene7s the arbor_ mini game completed.
    /// </summary>
    void Scene7_Arbor_MiniGameCompleted()
    {
        //Set common mode
        Globals.Instance.SetH2GameMode(GameMode.Common);

        //Start coroutine
        StartCoroutine(Scene7_Arbor_MiniGameCompleted_Cor());
    }

    /// <summary>
    /// Scene7s the arbor_ mini game completed_ cor.
    /// </summary>
    /// <returns>The arbor_ mini game completed_ cor.</returns>
    IEnumerator Scene7_Arbor_MiniGameCompleted_Cor()
    {
        yield return new WaitForSeconds(0.01f);

        //Set quest progress
        H2Quest.Set("Quest1", 10);

        //Set panel inactive
        scene7_Arbor_MiniGame_Manager.gameObject.SetActiveRecursively(false);

        StartCoroutine(Scene7_Arbor_HideSearchPanelAndShowInventory());
    }

    /// <summary>
    /// Scene7s the arbor_ hide search panel and show inventory.
    /// </summary>
    /// <returns>The arbor_ hide search panel and show inventory.</returns>
    IEnumerator Scene7_Arbor_HideSearchPanelAndShowInventory()
    {
        H2Action aWhenHidedSearchPanel = () =>
        {
            StartCoroutine(H2Inventory.Instance.ShowInventory());                   //Show inventory
        };

        H2SearchPanel.Instance.Hide(aWhenHidedSearchPanel);						//Hide search panel, perform action when hided

        while (!H2Inventory.Instance.inventoryVisible) { yield return new WaitForSeconds(0.1f); }      //Wait while inventory show

        H2InventoryObject invObj = Globals.FindObjectOfType<H2InventoryObject>();
        invObj.actionWhenAdded = () =>
        {
            H2Inventory.Instance.DontDestroy();
            StartCoroutine(H2Inventory.Instance.HideInventory(() =>
            {
                scn_controller.ControllerInstance.GoToLevel("Scene7_Backyard");        //Go to scene after inventory hided
            }));
        };
        invObj.Activate();
    }

    #endregion

    #region Scene7 Alley

    /// <summary>
    /// Init scene 7 Alley.
    /// </summary>
    void Init_Scene7_Alley()
    {
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        VerifyScene7_Alley_Colliders();
    }

    /// <summary>
    /// Verifies the scene7__ alley_ colliders.
    /// </summary>
    void VerifyScene7_Alley_Colliders()
    {
        H2Inventory inventory = H2Inventory.Instance;
        if (inventory)
        {
            // Alley targets whose item is already held are hidden on entry.
            if (inventory.ContainsId("s6")) { garage.gameObject.SetActiveRecursively(false); }
            if (inventory.ContainsId("s4")) { benches.gameObject.SetActiveRecursively(false); }
            if (inventory.ContainsId("s3")) { fence.gameObject.SetActiveRecursively(false); }
        }
        if (!inventory.inventoryVisible)
        {
            inventory.ShowInv(0.001f);
        }
    }

    /// <summary>
    /// Scene7s the alley_ click.
    /// </summary>
    /// <param name="pos">Position.</param>
    void Scene7_AlleyClick(Vector2 pos)
    {
        // Alley clicks follow the backyard pattern but are not gated on the game mode or Quest1.
        if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == garage.name && !H2Inventory.Instance.ContainsId("s6"))
        {
            H2Quest.Set("Quest1", 10);
            ControllerInstance.GoToLevel("Scene7_Garage");
            return;
        }
        else if (H2Inventory.Instance.ContainsId("s6"))
        {
            H2Console.Instance.AddLine("Fire with id s6  contains in inventory");
        }
        if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == benches.name && !H2Inventory.Instance.ContainsId("s4"))
        {
            H2Quest.Set("Quest1", 10);
            ControllerInstance.GoToLevel("Scene7_Benches");
            return;
        }
        else if (H2Inventory.Instance.ContainsId("s4"))
        {
            H2Console.Instance.AddLine("Life with id s4 already in Inventory");
        }
        if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == fence.name && !H2Inventory.Instance.ContainsId("s3"))
        {
            H2Quest.Set("Quest1", 10);
            ControllerInstance.GoToLevel("Scene7_Fence");
            return;
        }
        else if (H2Inventory.Instance.ContainsId("s3"))
        {
            H2Console.Instance.AddLine("Fence with id s3 already in inventory");
        }
    }

    #endregion

    #region Scene 7 mini-game

    /// <summary>
    /// Init scene 7.
    /// </summary>
    void Init_Scene7()
    {
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;

        H2Inventory inventory = H2Inventory.Instance;
        // The door shows when s1 to s4 are held. Opening it in Scene7_Click also needs s5 and s6,
        // through Scene7_Inventory_Valid.
        if (!inventory.ContainsIds(new string[] { "s1", "s2", "s3", "s4" }))
        {
            // Without s1 to s4 the door object is disabled, so the click never names the door
            // collider.
            scene7DoorCollider.gameObject.SetActiveRecursively(false);
        }
        if (!inventory.inventoryVisible)
        {
            inventory.ShowInv(0.001f);
        }
    }

    /// <summary>
    /// Scene 7 click.
    /// </summary>
    /// <param name="pos">Position.</param>
    void Scene7_Click(Vector2 pos)
    {
        // All four conditions must hold. Any miss falls to the else branch, which only logs the
        // mode, Quest1, the hit object name and the item count.
        if (Globals.Instance.GetH2GameMode() == GameMode.Common
            && H2Quest.Get("Quest1") == 0
            && Scene7_Inventory_Valid()
            && (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == scene7DoorCollider.name))
        {
            // Quest1 moves from 0 to 10 and the door collider is disabled before anything else. A
            // second click then fails the gate and cannot restart the mini-game.
            H2Quest.Set("Quest1", 10);
            Globals.Instance.SetH2GameMode(GameMode.MiniGame);
            scene7DoorCollider.gameObject.SetActiveRecursively(false);
            // All six scene 7 items are consumed here, once the gate has confirmed each one is
            // present.
            H2Inventory.Instance.RemoveInventoryElement("s1");
            H2Inventory.Instance.RemoveInventoryElement("s2");
            H2Inventory.Instance.RemoveInventoryElement("s3");
            H2Inventory.Instance.RemoveInventoryElement("s4");
            H2Inventory.Instance.RemoveInventoryElement("s5");
            H2Inventory.Instance.RemoveInventoryElement("s6");
            scene7_MiniGame_Manager.gameObject.SetActiveRecursively(true);
            // The win handler is wired before Init, so a win raised during Init still reaches it.
            scene7_MiniGame_Manager.actionWhenWin = delegate
            {
                StartCoroutine(Scene7_MiniGameCompleted_Cor());
            };
            scene7_MiniGame_Manager.Init();
        }
        else
        {
            H2Console.Instance.AddLine("Not allowed: ");
            H2Console.Instance.AddLine("Game Mode: " + Globals.Instance.GetH2GameMode());
            H2Console.Instance.AddLine("Quest1: " + H2Quest.Get("Quest1"));
            H2Console.Instance.AddLine("Collider name: " + Globals.GetObjectNameFromScreenPoint(Camera.main, pos));
            H2Console.Instance.AddLine("Inventory items count: " + H2Inventory.Instance.ResourcesIds.Count);
        }
    }

    /// <summary>
    /// Checks that all six scene 7 items are in the inventory.
    /// </summary>
    /// <returns><c>true</c>, if all items are collected, <c>false</c> otherwise.</returns>
    bool Scene7_Inventory_Valid()
    {
        H2Inventory inventory = H2Inventory.Instance;
        if (inventory)
        {
            // True only when all six items s1 to s6 are held. It returns false when there is no
            // inventory instance.
            return inventory.ContainsId("s1") && inventory.ContainsId("s2") && inventory.ContainsId("s3")
                && inventory.ContainsId("s4") && inventory.ContainsId("s5") && inventory.ContainsId("s6");
        }

        return false;
    }

    /// <summary>
    /// Scene 7 mini-game completed_ cor.
    /// </summary>
    /// <returns>The_ mini game completed_ cor.</returns>
    IEnumerator Scene7_MiniGameCompleted_Cor()
    {
        // The tag reset and Common mode are applied before the 0.3 second wait. Input that arrives
        // while the level change is pending is therefore handled in Common mode.
        H2Inventory.Instance.tag = 0;
        Globals.Instance.SetH2GameMode(GameMode.Common);
        yield return new WaitForSeconds(0.3f);
        ControllerInstance.GoToLevel("Scene8_Stairs");
    }

    #endregion
}

/// <summary>
/// This controller manage scene 17 in H2
/// </summary>
[AddComponentMenu("H2/Scene 17 controllers")]
public class sc17_c_universal : scn_controller, IObserver<Vector2>
{
    #region H2 Reference

    public Collider sc17_bedroom_tbl_collider;      // s10

    #endregion


    #region common_methods

    /// <summary>
    /// Start method.
    /// </summary>
    public void Start()
    {
        // Only Scene17_Bedroom is set up. Any other level name leaves this controller idle.
        if (Application.loadedLevelName == "Scene17_Bedroom")
        {
            InitScene17Bedroom();
        }
    }

    #endregion

    /// <summary>
    /// Event when cliks on scene.
    /// </summary>
    /// <param name="info"></param>
    public void OnNext(Vector2 info)
    {
        if (Application.loadedLevelName == "Scene17_Bedroom")
        {
            Scene17BedroomClick(info);
        }
    }

    #region Scene17_Bedroom

    //Init scene 17 Bedroom
    void InitScene17Bedroom()
    {
        // Clicks come through Globals.RegisterInput into OnNext, not through an added
        // H2MouseReceiver as in UniversalController.
        Globals.RegisterInput(this);

        H2CommonTextSearchManager searchManager = GetComponent<H2CommonTextSearchManager>();
        // Without a search manager the mode stays unchanged and this code never activates the
        // table collider.
        if (searchManager)
        {
            searchManager.actionWhenItemsCollected = ()=>
            {
                // After the search, Common mode, the active table collider and Quest1 at 10
                // together satisfy the gate in Scene17BedroomClick.
                Globals.Instance.SetH2GameMode(GameMode.Common);
                sc17_bedroom_tbl_collider.gameObject.SetActiveRecursively(true);
                H2Quest.Set("Quest1", 10);
            };
            Globals.Instance.SetH2GameMode(GameMode.Search);
        }
    }

    //Scene 17 Bedroom Click
    void Scene17BedroomClick(Vector2 info)
    {
        // This requires Common mode, Quest1 exactly 10 and a hit on the table collider. After one
        // search it can pass only once.
        if (Globals.Instance.GetH2GameMode() == GameMode.Common && H2Quest.Get("Quest1") == 10 && Globals.GetObjectNameFromScreenPoint(Camera.main, info) == sc17_bedroom_tbl_collider.name)
        {  
            // Quest1 moves to 20 and the collider is disabled before leaving, so a repeated click
            // fails the gate.
            H2Quest.Set("Quest1", 20);
            sc17_bedroom_tbl_collider.gameObject.SetActiveRecursively(false);
            scn_controller.GoToLvl("Scene17_Table");
        }
    }
    #endregion
        
    /// <summary>
    /// Empty: completion of the input stream needs no handling here.
    /// </summary>
    public void OnCompleted()
    {
        
    }

    /// <summary>
    /// Empty: input errors are ignored by this controller.
    /// </summary>
    public void OnError()
    {
        
    }
}

/*
 * Runs one puzzle scene in stages. On the first Update it puts item "n1" in the inventory,
 * switches to drag mode, collects every PuzzleElement and subscribes to each one's mouse Drop and
 * to quest stage changes. Each first drop of a piece snaps it into place, and when all pieces
 * counted at start are placed the quest is set to 10. Stage 10 starts a timed background swap that
 * connects the drop collider to `dropped` and shows the inventory (stage 20). Dropping the item
 * there fades it out and sets stage 30, which moves the quest to 40 and loads `nextLevel`.
 */
using UnityEngine;
using System.Collections;



public class PuzzleGameMirror : MonoBehaviour {

    public string nextLevel;
    public UIPanel endScenePanelPrefab;
    public GameObject background_1;
    public GameObject background_1_5;
    public GameObject background_2;
    public DraggableObject note;

    public UIPanel inventoryPanel;
    public Collider dropCollider;

    private bool initialized = false;
    private PuzzleElement[] puzzleElements;
    /// <summary>
    /// Number of pieces placed so far; compared against needCount after every drop.
    /// </summary>
    public int puzzleElementCounter = 0;
    private int needCount = 0;

    /// <summary>
    /// Acts only when the quest stage is below 30, the mode is InventoryAction and "Quest1" is
    /// still 0. Setting "Quest1" to 10 before starting the fade means a repeated drop cannot start
    /// a second fade.
    /// </summary>
    void dropped(H2DraggableActionReceiver r, H2DraggableActionElement e) {
        if (Quest.Get() < 30) {
            if (Globals.gm() == GameMode.InventoryAction) {
                if (H2Quest.Get("Quest1") == 0) {

                    H2Quest.Set("Quest1", 10);
                    print("called");
                    // Releases the dragged object from the cursor but keeps it alive, so the
                    // coroutine can fade and then destroy it.
                    GameObject g = e.DeselectWithoutDestroyingMouse();
                    StartCoroutine(anim(g));
                }
            }
        }
    }

    /// <summary>
    /// Builds a linear curve on the material's alpha from its current value to 0 over one second
    /// and plays it. It waits that same second, then destroys the object, removes "n1" and sets
    /// stage 30.
    /// </summary>
    IEnumerator anim(GameObject g) {
        // AddClip and Play below need an Animation component, so one is added when absent.
        if (!g.animation) g.AddComponent<Animation>();
        AnimationCurve c = AnimationCurve.Linear(0f, g.renderer.material.GetColor("_Color").a, 1f, 0f);
        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Material), "_Color.a", c);
        g.animation.AddClip(clip, "anim");

        g.animation.Play("anim");

        yield return new WaitForSeconds(1f);

        Destroy(g);

        H2Inventory.Instance.RemoveInventoryElement("n1");
        Quest.Set(30);
    }


    void Initialize() {
        Quest.New();

        H2Inventory.Instance.HideInventIf();

        if (!H2Inventory.Instance.ContainsId("n1"))
            H2Inventory.Instance.AddToInventory("n1");

        H2InventoryElement ie1 = H2Inventory.Instance.GetElement("n1");
        if (ie1) {
            ie1.GetComponent<H2JournalInventoryElement>().allowed = false;
            ie1.GetComponent<H2DraggableActionElement>().enabled = true;
        }

        Globals.SetGameMode(SearchHelper.SearchMode.Drag);

        puzzleElementCounter = 0;
        puzzleElements = FindObjectsOfType(typeof(PuzzleElement)) as PuzzleElement[];
        // The target is fixed to the pieces that exist now; pieces created later are not counted.
        needCount = puzzleElements.Length;

        for (int i = 0; i < puzzleElements.Length; i++) {
            // Only the MouseDraggableObject Drop is subscribed, so every piece must carry that
            // component.
            puzzleElements[i].GetComponent<MouseDraggableObject>().Drop += new DropDelegate(PuzzleGame_Drop);
        }

        Quest.GetQuest().StageChanged += new QuestStageChanged(PuzzleGameMirror_StageChanged);
        initialized = true;
    }

    void note_Drop(object sender, DropEventArgs e) {
        Quest.Set(30);
    }

    void PuzzleGameMirror_StageChanged(object sender, QuestStageChangedEventArgs e) {
        switch (e.NewStage) {
            case 10:
                StartCoroutine(ChangeBackgrounds());
                break;
            case 30:
                Quest.Set(40);
                scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
                break;
        }
    }

    /// <summary>
    /// The first drop of a piece moves it to finalPosition wherever it was released, counts it and
    /// disables both its drag components, so it cannot be counted twice. With 4 pieces, the 4th
    /// first-time drop sets stage 10.
    /// </summary>
    void PuzzleGame_Drop(object sender, DropEventArgs e) {

        DraggableObject drObj = (DraggableObject)sender;
        if (drObj != null) {
            PuzzleElement pe = drObj.gameObject.GetComponent<PuzzleElement>();
            if (!pe.puzzled) {

                pe.puzzled = true;
                drObj.gameObject.transform.position = pe.finalPosition;
                puzzleElementCounter++;

                pe.GetComponent<TouchDraggableObject>().Enabled = false;
                pe.GetComponent<MouseDraggableObject>().Enabled = false;
            }
            print("puzzle element count increased: " + puzzleElementCounter);
        }
        if (puzzleElementCounter == needCount) {
            Quest.Set(10);
        }
    }

    /// <summary>
    /// Waits 0.5 s, hides all pieces, shows the intermediate background for 1 s, then the final
    /// one.
    /// </summary>
    IEnumerator ChangeBackgrounds() {

        yield return new WaitForSeconds(0.5f);
        PuzzleElement[] pElements = FindObjectsOfType(typeof(PuzzleElement)) as PuzzleElement[];
        for (int i = 0; i < pElements.Length; i++) {
            pElements[i].gameObject.SetActiveRecursively(false);
        }
        background_1.SetActiveRecursively(false);
        background_1_5.SetActiveRecursively(true);
        yield return new WaitForSeconds(1f);
        background_1_5.SetActiveRecursively(false);
        background_2.SetActiveRecursively(true);

        // The item drop handler is connected only now, so drops made before the final background
        // do not reach `dropped`.
        dropCollider.GetComponent<H2DraggableActionReceiver>().paramAction2 = dropped;

        // Stage 20 and drag mode are set in the callback, after the inventory has been shown.
        H2Inventory.Instance.ShowInv(0.01f, () => {
            Quest.Set(20);
            Globals.SetGameMode(SearchHelper.SearchMode.Drag);
        });
    }

    /// <summary>
    /// Setup is deferred to the first Update, and the flag limits it to one run.
    /// </summary>
    void Update() {
        if (!initialized)
            Initialize();

    }





}

/*
 * Runs a drag puzzle: each PuzzleElement snaps to its finalPosition when dropped, and pieces are
 * counted until all are placed and the next level loads. Initialize, run from the first Update,
 * takes the Shield out of the inventory, enters drag mode and hooks the mouse and touch Drop
 * events of every element to one handler.
 */
using UnityEngine;

public class PuzzleGame : MonoBehaviour {

    public string nextLevel;
    public UIPanel endScenePanelPrefab;

    private bool initialized = false;
    PuzzleElement[] puzzleElements;
    
    public int puzzleElementCounter = 0;

    int needCount;

    private void Initialize()
    {
        if (H2Inventory.Instance.ContainsId("Shield"))
        {
            H2Inventory.Instance.RemoveInventoryElement("Shield");
        }
        Quest.New();
        Globals.SetGameMode(SearchHelper.SearchMode.Drag);
        puzzleElementCounter = 0;
        puzzleElements = FindObjectsOfType(typeof(PuzzleElement)) as PuzzleElement[];
        // The target is the element count at start. Every PuzzleElement is expected to carry both
        // a MouseDraggableObject and a TouchDraggableObject.
        needCount = puzzleElements.Length;
        for (int i = 0; i < puzzleElements.Length; i++)
        {                        
            puzzleElements[i].GetComponent<MouseDraggableObject>().Drop += PuzzleGame_Drop;
            puzzleElements[i].GetComponent<TouchDraggableObject>().Drop += PuzzleGame_Drop;
        }
        initialized = true;
    }

    void PuzzleGame_Drop(object sender, DropEventArgs e)
    {
        DraggableObject draggablePuzzleElement = (DraggableObject)sender;
        if (draggablePuzzleElement != null)
        {
            PuzzleElement puzzleElement = draggablePuzzleElement.gameObject.GetComponent<PuzzleElement>();
            // The puzzled flag and the disabling of both drag components make each element count
            // once, wherever it was dropped.
            if (!puzzleElement.puzzled)
            {
                puzzleElement.puzzled = true;
                draggablePuzzleElement.gameObject.transform.position = puzzleElement.finalPosition;
                puzzleElementCounter++;
                puzzleElement.GetComponent<TouchDraggableObject>().Enabled = false;
                puzzleElement.GetComponent<MouseDraggableObject>().Enabled = false;
            }
        }

        // Example: with 5 elements, the first drop of the fifth one brings the counter to 5 and
        // the level ends.
        if (puzzleElementCounter == needCount)
        {
            Quest.Set(int.MaxValue);            
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
    }

    void Update()
    {
        if (!initialized) Initialize();
    }
}

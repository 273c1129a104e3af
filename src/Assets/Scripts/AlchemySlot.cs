/*
 * Acts as a source slot for one element type. In MiniGame mode, while active, a mouse press asks
 * the AlchemyManager singleton to spawn an element under the cursor, and dragging moves it by
 * world-space deltas. On release, an element over a merge position replaces any element already
 * there, is scaled up, and triggers manager.Validate 0.3 seconds later. Otherwise it animates back
 * to the slot and is destroyed. Hovering shows a tooltip with the type name.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/MG/Alchemy Slot")]
public class AlchemySlot : MonoBehaviour {

	/// <summary>
	/// Read by Initialize to choose between ActivateSlot and DiactivateSlot.
	/// </summary>
	public bool activeAtStart;
    public enum SlotType { Air, Earth, Fire, Water, Sand,
                            Beam, Glass, Energy, Diamond }
    public SlotType slotType;

    /// <summary>
    /// Gates all three mouse handlers.
    /// </summary>
    bool isActive;

    /// <summary>
    /// Holds the previous drag sample, not the press point, because OnMouseDrag overwrites it on
    /// every call.
    /// </summary>
    Vector3 _startMousePosition;
    Vector3 _currMousePosition;

    /// <summary>
    /// Keeps one press from spawning a second element before release.
    /// </summary>
    bool _dragged;

    /// <summary>
    /// Set to null once placed on a merge position, so later releases never touch an element that
    /// belongs to that position.
    /// </summary>
    AlchemyElement draggedElement;

    public void OnEnable() {
    }

    public void Start() {
        Initialize();
    }

    public void Initialize() {
	    if(activeAtStart) {
			ActivateSlot();
		} else {
			DiactivateSlot();
		}
    }

    public void OnMouseDown() {
        if(Globals.gm() == GameMode.MiniGame
            && isActive
            && !_dragged) {

            _dragged = true;
            _startMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The spawn point follows the cursor in x and y, with z one less than the slot's.
            Vector3 pos = new Vector3(_startMousePosition.x, _startMousePosition.y,
                transform.position.z - 1);
            draggedElement = manager.CreateElementInPosition(slotType, pos);
            
        }

    }

    public void OnMouseDrag() {
        if(Globals.gm() == GameMode.MiniGame
            && isActive
            && _dragged ) {

            _currMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Incremental delta since the last sample; the element moves by exactly what the
            // cursor moved.
            Vector3 dx = _currMousePosition - _startMousePosition;
            _startMousePosition = _currMousePosition;

            if(draggedElement) {
                draggedElement.transform.localPosition += dx;
            }
        }
    }

    public void OnMouseUp() {
        if(Globals.gm() == GameMode.MiniGame
            && isActive
            && _dragged ) {

            _dragged = false;

            if(draggedElement) {
                AlchemyMergePosition mergePos =
                    manager.GetAlchemyMergePositionInPoint(draggedElement.transform.position);
                if(mergePos) {
                    // An occupied merge position has its old element destroyed before the new one
                    // takes its place.
                    if(!mergePos.isEmpty) {
                        mergePos.isEmpty = true;
                        mergePos.currentElement.DestroySelf();
                    }
                    mergePos.isEmpty = false;
                    mergePos.currentElement = draggedElement;

                    // Snaps to the merge position, with z 0.5 less than that position's.
                    draggedElement.transform.localPosition =
                        new Vector3(mergePos.transform.localPosition.x,
                                    mergePos.transform.localPosition.y,
                                    mergePos.transform.localPosition.z - 0.5f);

                    StartCoroutine(draggedElement.AnimatedScaleAndSetPosition(2.5f));
                    draggedElement = null;

                    // The 0.3 second delay runs alongside the 0.1 second scale-up, so that
                    // animation has finished before validation.
                    StartCoroutine(Validate());
                } else {
                    StartCoroutine(draggedElement.AnimateInPositionAndDestroy(transform.localPosition));
                }
            }
        }
    }

    IEnumerator Validate() {
        yield return new WaitForSeconds(0.3f);
        manager.Validate();
    }

    public void ActivateSlot() {
        isActive = true;
    }

    /// <summary>
    /// Deactivating the GameObject also stops its mouse events and rendering.
    /// </summary>
    public void DiactivateSlot() {
        isActive = false;
        gameObject.SetActiveRecursively(false);
    }

    public bool IsActive() {
        return isActive;
    }

    /// <summary>
    /// Resolves the singleton on every access rather than caching it.
    /// </summary>
    public AlchemyManager manager {
        get {
            return AlchemyManager.Instance;
        }
    }

    bool show_text;

    public void OnMouseEnter() {
        show_text = true;
    }
    public void OnMouseExit() {
        show_text = false;
    }
    string get_text() {
        switch(slotType) {
            case SlotType.Air: return "Air";
            case SlotType.Beam: return "Beam";
            case SlotType.Diamond: return "Diamond";
            case SlotType.Earth: return "Earth";
            case SlotType.Energy: return "Energy";
            case SlotType.Fire: return "Fire";
            case SlotType.Glass: return "Glass";
            case SlotType.Sand: return "Sand";
            case SlotType.Water: return "Water";
        }

        // Reached only if slotType holds a value outside the enum's named members.
        return "";
    }

    public void OnGUI() {
        if(show_text) {
            // Input.mousePosition has its origin at the bottom-left while GUI uses the top-left,
            // hence Screen.height minus y. The 60x20 box sits 10 px right of and above the cursor.
            GUI.Box(new Rect(Input.mousePosition.x + 10, Screen.height - Input.mousePosition.y - 10, 60, 20), get_text());
        }
    }
}

/*
 * Runs a merging minigame: Validate checks the elements on two merge positions against a fixed
 * recipe table. On a match it clears both positions and starts a coroutine that animates the
 * inputs into the result spot, spawns the product, flies it to the slot of its type and activates
 * that slot. After each landing, win checks the Diamond slot and runs actionWhenWin if that slot
 * is active. Init also wires a child timer to the same action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("H2/MG/Alchemy Manager")]
public class AlchemyManager : MonoBehaviour {

    public AlchemyElement[] alchemyElementPrefabs;
    /// <summary>
    /// Searched in array order by GetSlot and win, so with duplicate types only the first entry is
    /// used.
    /// </summary>
    public AlchemySlot[] slots;

    public H2Action actionWhenWin;

    public AlchemyMergePosition mergePosition1;
    public AlchemyMergePosition mergePosition2;

    /// <summary>
    /// Inputs fly to its localPosition, and the product spawns at its world position shifted by -1
    /// in z.
    /// </summary>
    public AnimatedAlchemyResult alchemyResult;

    /// <summary>
    /// Cached by Instance; the scene is searched again while it is null or points at a destroyed
    /// object, since Unity's object test is false for both.
    /// </summary>
    static AlchemyManager _instance;
    public static AlchemyManager Instance {
        get {
            if(!_instance) {
                _instance = 
                    FindObjectOfType(typeof(AlchemyManager)) as AlchemyManager;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clones the first prefab whose type matches, with no rotation, and parents the clone under
    /// this manager.
    /// </summary>
    public AlchemyElement CreateElementInPosition(
        AlchemySlot.SlotType type, Vector3 position) {

        AlchemyElement el = null;
        for(int i = 0; i < alchemyElementPrefabs.Length; i++) {
            if(alchemyElementPrefabs[i].alchemyElementType == type) {
                el = alchemyElementPrefabs[i];
                break;
            }
        }
        AlchemyElement alchemyEl = 
            (AlchemyElement)Instantiate(el, position, Quaternion.identity);

            alchemyEl.transform.parent = this.transform;

        return alchemyEl;
    }

    public AlchemyMergePosition GetAlchemyMergePositionInPoint(Vector3 pos) {
        // The ray starts at the camera's z at pos.x, pos.y and runs along +z.
        Vector3 origin = new Vector3(pos.x, pos.y, Camera.main.transform.position.z);
        Vector3 direction = Vector3.forward;
        Ray ray = new Ray(origin, direction);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        // Returns the first hit with an AlchemyMergePosition in RaycastAll's order, which is not
        // sorted by distance, or null if there is none.
        for(int i = 0; i < hits.Length; i++) {
            if(hits[i].transform.GetComponent<AlchemyMergePosition>()) {
                return hits[i].transform.GetComponent<AlchemyMergePosition>();
            }
        }

        return null;
    }

    /// <summary>
    /// Five recipes, each accepted in either order: Air+Fire gives Beam, Earth+Water gives Sand,
    /// Fire+Sand gives Glass, Water+Beam gives Energy, and Glass+Energy gives Diamond. With an
    /// empty position or an unknown pair nothing changes.
    /// </summary>
    public void Validate() {
        if(!mergePosition1.isEmpty && !mergePosition2.isEmpty) {
            AlchemySlot.SlotType type1 = mergePosition1.currentElement.alchemyElementType;
            AlchemySlot.SlotType type2 = mergePosition2.currentElement.alchemyElementType;

            if((type1 == AlchemySlot.SlotType.Air && type2 == AlchemySlot.SlotType.Fire) ||
                (type1 == AlchemySlot.SlotType.Fire && type2 == AlchemySlot.SlotType.Air)) {
                    //BEAM!!
                    mergePosition1.isEmpty = true;
                    mergePosition2.isEmpty = true;
                    // The elements are passed before the fields are nulled below, so the coroutine
                    // keeps its own references; reversing these steps would hand it nulls.
                    StartCoroutine(
                        ActivateSlotProcess(
                            mergePosition1.currentElement, 
                            mergePosition2.currentElement,
                            AlchemySlot.SlotType.Beam));
                    mergePosition1.currentElement = null;
                    mergePosition2.currentElement = null;

                    return;
                } else if((type1 == AlchemySlot.SlotType.Earth && type2 == AlchemySlot.SlotType.Water) ||
                (type1 == AlchemySlot.SlotType.Water && type2 == AlchemySlot.SlotType.Earth)) {
                    //SAND!!
                    mergePosition1.isEmpty = true;
                    mergePosition2.isEmpty = true;
                    StartCoroutine(
                        ActivateSlotProcess(
                            mergePosition1.currentElement,
                            mergePosition2.currentElement,
                            AlchemySlot.SlotType.Sand));
                    mergePosition1.currentElement = null;
                    mergePosition2.currentElement = null;

                    return;
                } else if((type1 == AlchemySlot.SlotType.Fire && type2 == AlchemySlot.SlotType.Sand) ||
                (type1 == AlchemySlot.SlotType.Sand && type2 == AlchemySlot.SlotType.Fire)) {
                    //GLASS!!
                    mergePosition1.isEmpty = true;
                    mergePosition2.isEmpty = true;
                    StartCoroutine(
                        ActivateSlotProcess(
                            mergePosition1.currentElement,
                            mergePosition2.currentElement,
                            AlchemySlot.SlotType.Glass));
                    mergePosition1.currentElement = null;
                    mergePosition2.currentElement = null;

                    return;
                } else if((type1 == AlchemySlot.SlotType.Water && type2 == AlchemySlot.SlotType.Beam) ||
                (type1 == AlchemySlot.SlotType.Beam && type2 == AlchemySlot.SlotType.Water)) {
                    //ENERGY!!
                    mergePosition1.isEmpty = true;
                    mergePosition2.isEmpty = true;
                    StartCoroutine(
                        ActivateSlotProcess(
                            mergePosition1.currentElement,
                            mergePosition2.currentElement,
                            AlchemySlot.SlotType.Energy));
                    mergePosition1.currentElement = null;
                    mergePosition2.currentElement = null;

                    return;
                } else if((type1 == AlchemySlot.SlotType.Glass && type2 == AlchemySlot.SlotType.Energy) ||
                (type1 == AlchemySlot.SlotType.Energy && type2 == AlchemySlot.SlotType.Glass)) {
                    //DIAMOND!!
                    mergePosition1.isEmpty = true;
                    mergePosition2.isEmpty = true;
                    // Diamond needs Glass (made from Sand) and Energy (made from Beam), so
                    // reaching it takes five successful merges.
                    StartCoroutine(
                        ActivateSlotProcess(
                            mergePosition1.currentElement,
                            mergePosition2.currentElement,
                            AlchemySlot.SlotType.Diamond));
                    mergePosition1.currentElement = null;
                    mergePosition2.currentElement = null;

                    return;
                }
        }
    }

    IEnumerator ActivateSlotProcess(AlchemyElement el1, 
        AlchemyElement el2, AlchemySlot.SlotType destType) {
        // Only el1's flight is timed, plus 0.3 s; el2 flies at the same time and is not waited on
        // separately.
        float time = el1.GetAnimatedTime2(alchemyResult.transform.localPosition) + 0.3f;
        StartCoroutine(el1.AnimateInResultAndDestroy(
                alchemyResult.transform.localPosition));
        StartCoroutine(el2.AnimateInResultAndDestroy(
                alchemyResult.transform.localPosition));

        yield return new WaitForSeconds(time);

        AlchemyElement ae = CreateElementInPosition(
            destType, alchemyResult.transform.position + new Vector3(0, 0, -1));
        StartCoroutine(ae.AnimatedScaleAndSetPosition(2.0f));

        yield return new WaitForSeconds(0.2f);

        // Read before the flight starts so that the wait below matches it.
        time = ae.GetAnimatedTime(GetSlot(destType).transform.localPosition);
        StartCoroutine(
            ae.AnimateInPositionAndDestroy(
                GetSlot(destType).transform.localPosition));

        yield return new WaitForSeconds(time);
        AlchemySlot slot = GetSlot(destType);
        print("activate slot of type: " + slot.slotType);
        // The slot and its children are switched on before ActivateSlot; win then runs after every
        // product, not only after Diamond.
        slot.gameObject.SetActiveRecursively(true);
        slot.ActivateSlot();
        win();
    }

    public AlchemySlot GetSlot(AlchemySlot.SlotType sType) {
        for(int i = 0; i < slots.Length; i++) {
            if(slots[i].slotType == sType) {
                return slots[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Fires actionWhenWin only when a Diamond slot exists and reports IsActive.
    /// </summary>
    void win() {
        AlchemySlot diamond = null;
        for(int i = 0; i < slots.Length; i++) {
            if(slots[i].slotType == AlchemySlot.SlotType.Diamond) {
                diamond = slots[i];
                break;
            }
        }
        if(diamond && diamond.IsActive()) {
            print("YOU WIN");
            if(actionWhenWin != null) {
                actionWhenWin();
            }
        }
    }

    /// <summary>
    /// Starts the first H2ButtonTimer on this object or its children, if there is one, and makes
    /// its expiry invoke actionWhenWin, so running out of time leads to the same callback as
    /// winning.
    /// </summary>
    public void Init() {
        H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
        if(timer) {
            timer.actionWhenTimePassed = () => {
                if(actionWhenWin != null) actionWhenWin();
            };
            timer.StartTimer();
        }
    }
}

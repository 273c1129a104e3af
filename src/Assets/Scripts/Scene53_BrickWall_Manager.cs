/*
 * Starts the scene in search mode with the inventory hidden; when the text search reports all
 * items collected, it switches to common mode and loads Scene56 two seconds later. Separately,
 * AnimateBricks slides a brick object away with a clip that CreateBricksAnimations must build
 * first, adds a brick item to the inventory and loads Credits two seconds after the item is added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("H2/SC/Scene 53 BrickWall Controller")]
public class Scene53_BrickWall_Manager : scn_controller {

    public GameObject brickStuff;
    public GameObject brickInventory;

    public BlockMiniGameManager_new blockMiniGame;

    public void Start() {
        H2Inventory.Instance.HideInventIf();

        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;

        H2CommonTextSearchManager ctsm = GetComponent<H2CommonTextSearchManager>();
        ctsm.actionWhenItemsCollected = () => { collected(); };

        Globals.setgm(GameMode.Search);
    }

    void collected() {
        Globals.setgm(GameMode.Common);
        // Started by name, so the string must match the method name.
        StartCoroutine("collected_cor");
    }

    IEnumerator collected_cor() {
        yield return new WaitForSeconds(2);

        scn_controller.GoToLvl("Scene56");
    }
    
    public void Click(Vector2 pos) {
    }

    /// <summary>
    /// Each run removes the old BrickStuff clip and builds a one-second clip from the current local
    /// position: +700 in x, -700 in y, z unchanged. For example, from (100, 50, 0) it ends at (800,
    /// -650, 0).
    /// </summary>
    void CreateBricksAnimations() {
        //remove if exists
        AnimationClip oldClip = brickStuff.animation.GetClip("BrickStuff");
        if(oldClip) {
            brickStuff.animation.RemoveClip(oldClip);
        }
        AnimationCurve xc= AnimationCurve.Linear(
            0,brickStuff.transform.localPosition.x,
            1,brickStuff.transform.localPosition.x + 700);

        AnimationCurve yc = AnimationCurve.Linear(
            0, brickStuff.transform.localPosition.y,
            1, brickStuff.transform.localPosition.y - 700);

        AnimationCurve zc = AnimationCurve.Linear(
            0, brickStuff.transform.localPosition.z,
            1, brickStuff.transform.localPosition.z);

        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);

        brickStuff.animation.AddClip(clip, "BrickStuff");
    }

    IEnumerator AnimateBricks() {
        yield return new WaitForSeconds(1.0f);
        H2InventoryObject iObj = brickInventory.GetComponent<H2InventoryObject>();
        // Set before AddSelfToInventory so the handler is in place when the item is added.
        iObj.actionWhenAdded = () => {
            StartCoroutine("InventoryAdded");
        };

        iObj.Activate();
        brickStuff.animation.Play("BrickStuff");
        iObj.AddSelfToInventory();
    }

    IEnumerator InventoryAdded() {
        yield return new WaitForSeconds(2.0f);
        
        scn_controller.GoToLvl("Credits");
    }
}

/*
 * Controls the cemetery scene. It registers a click handler, hides each zoom hotspot whose item id
 * is already in the inventory, and shows the crypt pointer once ContainsIds reports the three ids.
 * Clicks act only in Common mode while Quest1 is 0. A click on a hotspot sets Quest1 to 10 and
 * loads that hotspot's zoom scene.
 */
using UnityEngine;

[AddComponentMenu("H2/SC/Scene61 Cemetery Controller")]
public class Scene61_Cemetery_Controller : scn_controller {

    public Collider cemeteryZoom1;
    public Collider cemeteryZoom2;
    public Collider cemeteryZoom3;
    public GameObject crypt_pointer;

    public void Start() {
        // The added H2MouseReceiver calls Click with the click position.
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = Click;

        InitZoomColliders();

    }

    public void Click(Vector2 pos) {
        if(Globals.gm() == GameMode.Common
            && H2Quest.Get("Quest1") == 0) {
            // Matches by object name, so the three hotspots need distinct names; the first match
            // wins.
            if(Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == cemeteryZoom1.name) {
                // Quest1 becomes nonzero before the scene changes, which blocks further hotspot
                // clicks.
                H2Quest.Set("Quest1", 10);
                scn_controller.GoToLvl("Scene61_Cemetery_Zoom1");
            } else if(Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == cemeteryZoom2.name) {
                H2Quest.Set("Quest1", 10);
                scn_controller.GoToLvl("Scene61_Cemetery_Zoom2");
            } else if(Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == cemeteryZoom3.name) {
                H2Quest.Set("Quest1", 10);
                scn_controller.GoToLvl("Scene61_Cemetery_Zoom3");
            }
        }
    }

    void InitZoomColliders() {
        // Each id already held disables its hotspot.
        if(H2Inventory.Instance.ContainsId("s20")) {
            cemeteryZoom1.gameObject.SetActiveRecursively(false);
        }

        if(H2Inventory.Instance.ContainsId("s21")) {
            cemeteryZoom2.gameObject.SetActiveRecursively(false);
        }

        if(H2Inventory.Instance.ContainsId("s22")) {
            cemeteryZoom3.gameObject.SetActiveRecursively(false);
        }

        if(H2Inventory.Instance.ContainsIds(new string[] { "s20", "s21", "s22" })) {
            crypt_pointer.gameObject.SetActiveRecursively(true);
        }
    }
}

/*
 * Toggles a hint panel on clicks: a click while it is shown sends it back, and a click on the
 * panel's parent object while it is hidden brings it forward with the current level's hint text.
 * It opens only when the inventory allows hints and the game is in Common mode.
 */
using UnityEngine;

[AddComponentMenu("H2/Hint Panel")]
public class H2HintPanel : MonoBehaviour {

    bool visible = false;

    void Start() {
        // Click is wired only when this step adds the receiver; a receiver already on the object
        // keeps whatever action it had.
        if (!GetComponent<H2MouseReceiver>()) {
            H2MouseReceiver rcv = gameObject.AddComponent<H2MouseReceiver>();
            rcv.actionWhenClick = new H2MouseReceiver.ClickAction(Click);
        }
    }

    public void Click(Vector2 pos) {
        if (visible) {
            GetComponent<UIPanel>().StartTransition("Bring In Back");
            visible = false;
            return;
        }
        if (H2Inventory.Instance && H2Inventory.Instance.hintsAllowed) {
            if (Globals.gm() == GameMode.Common) {
                if (!visible) {
                    if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == transform.parent.name) {
                        print(Globals.GetObjectNameFromScreenPoint(Camera.main, pos));
                        visible = true;
                        if (Localizator.Instance) {
                            GetComponentInChildren<SpriteText>().Text = Localizator.Instance.GetHintText(Application.loadedLevelName);
                            GetComponent<UIPanel>().StartTransition("Bring In Forward");
                        }
                    }
                }
            }
        }
    }
}

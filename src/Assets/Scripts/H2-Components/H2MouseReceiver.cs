/*
 * Forwards a click position to the callback in actionWhenClick; Click does nothing when none is
 * assigned.
 */
using UnityEngine;

[AddComponentMenu("H2/Mouse Receiver")]
public class H2MouseReceiver : MonoBehaviour { 
    public delegate void ClickAction(Vector2 pos);
    public ClickAction actionWhenClick;

    public void Click(Vector2 pos){
        if(actionWhenClick != null) {
            actionWhenClick(pos);
        }
    }
}

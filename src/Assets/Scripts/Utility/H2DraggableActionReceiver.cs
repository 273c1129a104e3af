/*
 * Runs its configured actions when clicked while an inventory item is held. In InventoryAction
 * mode, if the item selected in H2Inventory has this receiver's resource id, it invokes
 * actionWhenClicked, paramAction and paramAction2 in that order. The last two receive this
 * receiver, and paramAction2 also gets the item. on_up picks whether release or press triggers;
 * the two handlers are otherwise the same.
 */
using UnityEngine;
using System;

[AddComponentMenu("H2/Draggable Action Receiver")]
public class H2DraggableActionReceiver : MonoBehaviour
{
	public H2Action actionWhenClicked = null;
	public string inventoryResourceId;
    public H2DraggableAction paramAction = null;
    public H2DraggableAction2 paramAction2 = null;
    public bool bloccked = false;
    public bool on_up = true;

    public void OnMouseUp()
    {
        if (on_up)
        {
        print("Called");
            if (Globals.Instance && Globals.gm() == GameMode.InventoryAction)
            {
                H2DraggableActionElement de = H2Inventory.Instance.SelectedElement;
                // If nothing is selected or the id differs, nothing happens and the item stays
                // selected.
                if (de && de.InventoryElement.resourceId == inventoryResourceId)
                {
                    if (actionWhenClicked != null)
                        actionWhenClicked.Invoke();

                    if (paramAction != null)
                        paramAction.Invoke(this);

                    if (paramAction2 != null)
                        paramAction2.Invoke(this, de);
                }
            }
        }
    }
    public void OnMouseDown()
    {
        if (on_up == false)
        {
        print("Called");
            if (Globals.Instance && Globals.gm() == GameMode.InventoryAction)
            {
                H2DraggableActionElement de = H2Inventory.Instance.SelectedElement;
                if (de && de.InventoryElement.resourceId == inventoryResourceId)
                {
                    if (actionWhenClicked != null)
                        actionWhenClicked.Invoke();

                    if (paramAction != null)
                        paramAction.Invoke(this);

                    if (paramAction2 != null)
                        paramAction2.Invoke(this, de);
                }
            }
        }
    }
}

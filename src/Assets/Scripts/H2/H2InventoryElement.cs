/*
 * Component that stores a resource identifier string for an inventory entry.
 */
using UnityEngine;

[AddComponentMenu("H2/Inventory Element")]
public class H2InventoryElement : MonoBehaviour {
    public string resourceId;
}

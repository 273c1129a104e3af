/*
 * Adds nothing to LocalizableElement; it only gives the component its own menu entry.
 */
using UnityEngine;

[AddComponentMenu("H2/Text item")]
public class H2TextItem : LocalizableElement {
    
    public H2TextItem() {}
}

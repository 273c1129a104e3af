/*
 * Adds a count to the item text: counts 0 and 1 show the text alone, while a count of 3 gives "Key
 * x 3".
 */
using UnityEngine;

[AddComponentMenu("H2/Text item container with counter")]
public class H2TextItemWithCounter : LocalizableElement {
    public int count = 0;

    public H2TextItemWithCounter() {}

    public string GetText()
    {
        if(count == 0 || count == 1) {
            return itemText;
        }else {
            return itemText + " x " + count.ToString();
        }
    }
}

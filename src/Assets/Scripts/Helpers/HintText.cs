/*
 * Stores localized hint strings for the names in ItemNames, taken only from entries for the
 * currently loaded scene, and shows one on the attached SpriteText; Localize must run first, or
 * SetItemText finds no text.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (SpriteText))]
public class HintText : MonoBehaviour
{
    private const string ItemType = "Hint";
    public List<string> ItemNames;
    Dictionary<string, string> ItemTexts = new Dictionary<string, string>();

    public void Localize(List<LocalizationInfo> resourceData)
    {
        foreach (string itemName in ItemNames)
        {
            foreach (var data in resourceData)
            {
                // The first entry matching id, "Hint" type and scene wins; the ContainsKey check
                // skips later duplicates.
                if (itemName == data.Id 
                    && ItemType == data.Type
                    && Application.loadedLevelName == data.Scene 
                    && !ItemTexts.ContainsKey(itemName))
                {
                    ItemTexts.Add(itemName, data.GetTextWithoutNewLineAndTabs());
                }
            }
        }
        
        if (ItemNames.Count > 0)
        {
            // Shows the first listed name's hint straight away.
            SetItemText(ItemNames[0]);
        }

    }

    public void SetItemText(string itemName)
    {
        try
        {
            // A name without stored text throws; the catch prints the name and leaves the text
            // unchanged.
            gameObject.GetComponent<SpriteText>().Text = ItemTexts[itemName].Trim();
        }
        catch
        {
            print(itemName);
        }
    }

    void Start () {
	
	}
}

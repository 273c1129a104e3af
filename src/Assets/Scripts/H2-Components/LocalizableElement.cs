/*
 * Localize sets itemText from the entries that match the loaded scene, the trimmed item name and
 * the item type; the last match wins, and no match leaves itemText unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("H2/Localizable element")]
public class LocalizableElement : MonoBehaviour {
    public string itemName;
	public string itemText;
	public Localizator.LocalizedItemType localizedItemType;

    public LocalizableElement() {}

    public virtual void Localize(List<Localizator.LocalizationInfo> localizationInfos){
        foreach(Localizator.LocalizationInfo li in localizationInfos){
            if(li.SceneName == Application.loadedLevelName && li.ItemName.Trim() == itemName.Trim() && li.ItemType == localizedItemType){
                itemText = li.Text;
            }
        }
    }
}

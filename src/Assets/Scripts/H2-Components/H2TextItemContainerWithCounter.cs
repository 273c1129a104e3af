/*
 * Builds a grid of counter labels from the Localizator's item-with-counter entries for the loaded
 * scene, and updates them as items are found. SetTextItems creates one child per entry, each with
 * a SpriteText showing H2TextItemWithCounter.GetText. DecreaseCountForItem is called when an
 * object is collected: it lowers the matching counts, refreshes the text and recolours finished
 * items.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("H2/Text item container with counter")]
public class H2TextItemContainerWithCounter : MonoBehaviour {
    public float columnWidth;
    public bool fillOnStart = true;

    public Color textColor;
    public Color foundedTextColor;
    public float spaceBetweenColumns = 20;
    public float spaceBetwwenRows = 10;
    public int numberColumns = 3;
    public float characterSize = 15;
    public Material fontMaterial;
    public TextAsset font;

    public H2TextItemContainerWithCounter() {}

	public void Start () {
		if(fillOnStart){
			SetTextItems();
		}
	}

	/// <summary>
	/// Labels fill each row left to right, with j as the column and nextI as the row's y. With 3
	/// columns, columnWidth 100 and spaceBetweenColumns 20, the first three labels sit at x 0, 120
	/// and 240 with y 0. With character size 15 and spaceBetwwenRows 10, the fourth label starts
	/// the next row at x 0, y -25.
	/// </summary>
	public void SetTextItems(){
        float nextI = 0;
        int j = 0;
		int k = 0;

		List<Localizator.LocalizationInfo> localizedItems = Localizator.Instance.GetItemsWithCounters();
        print("localized items: " + localizedItems.Count);

		if(localizedItems == null){
			return;
		} else {
			foreach (Localizator.LocalizationInfo li in localizedItems) {
                GameObject textGameObject = new GameObject(li.Text.Trim());
                SpriteText spriteText = (SpriteText) textGameObject.AddComponent("SpriteText");
                H2TextItemWithCounter textItem = (H2TextItemWithCounter) textGameObject.AddComponent("H2TextItemWithCounter");
				MeshFilter mf = (MeshFilter) textGameObject.AddComponent("MeshFilter");
				MeshRenderer mr = (MeshRenderer) textGameObject.AddComponent("MeshRenderer");
                textGameObject.layer = 8;
                textGameObject.transform.parent = this.gameObject.transform;
                textGameObject.transform.localPosition = new Vector3(j*(columnWidth + spaceBetweenColumns),nextI,-1);
			    textItem.itemName = li.ItemName;
                textItem.localizedItemType = Localizator.LocalizedItemType.ItemWithCounter;
                textItem.itemText = li.Text;
                // The starting count comes from the Count attribute in the localization data.
                textItem.count = li.Count;
                spriteText.SetFont(font, fontMaterial);
                spriteText.SetCharacterSize(characterSize);
                spriteText.SetColor(textColor);
                spriteText.Text = textItem.GetText();

                k++;
                if(j == numberColumns - 1)
                {
                    j = 0;
                    nextI -= (spriteText.characterSize + spaceBetwwenRows);
                }
                else
                {
                    j++;
                }
			}
		}
    }

    public static H2TextItemContainerWithCounter Instance {
		get {
			return FindObjectOfType(typeof(H2TextItemContainerWithCounter)) as H2TextItemContainerWithCounter;
		}
	}

    public void DecreaseCountForItem(string itemName)
    {
        H2TextItemWithCounter[] items = this.GetComponentsInChildren<H2TextItemWithCounter>();

        for (int i = 0; i < items.Length; i++) {
			// Names are compared after trimming, and every child with a matching name is
			// decremented, not just the first. A count of zero or below switches that label to
			// foundedTextColor.
			if(items[i].itemName.Trim() == itemName.Trim()){
                items[i].count--;
                items[i].GetComponent<SpriteText>().Text = items[i].GetText();
				if(items[i].count <= 0){
                    SpriteText st = items[i].GetComponent<SpriteText>();
                    st.SetColor(foundedTextColor);
				}
			}
		}
    }
}

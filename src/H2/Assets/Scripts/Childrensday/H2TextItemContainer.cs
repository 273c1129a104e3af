/*
 * Lays out localized text entries as child text objects in a grid under this object, and recolors
 * children found by item name. When fillOnStart is set, Start calls SetTextItems, which reads the
 * list from Localizator.Instance and creates one child per entry with SpriteText, H2TextItem,
 * MeshFilter and MeshRenderer components. Children fill columns left to right and then wrap down a
 * row. SetColorForItem and ChangeColorForItem search the LocalizableElement components under this
 * object and recolor the SpriteText of every one whose trimmed name matches.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("H2/Text item container")]
public class H2TextItemContainer : MonoBehaviour 
{
    public bool fillOnStart = true;
    public float spaceBetweenColumns = 20f;
    /// <summary>
    /// Column origins are columnWidth + spaceBetweenColumns apart; with width 100 and the default
    /// gap of 20, columns start at x = 0, 120 and 240.
    /// </summary>
    public float columnWidth;
    public float spaceBetwwenRows = 10f;
    /// <summary>
    /// Entries wrap after this many columns; with 0 or less the wrap test never matches, so all
    /// entries stay on one row.
    /// </summary>
    public int numberColumns = 3;
    public float characterSize = 15f;
    public Color textColor;
    public Material fontMaterial;
    public TextAsset font;
    /// <summary>
    /// Color applied by ChangeColorForItem.
    /// </summary>
    public Color foundedTextColor;

    public void Start()
    {
        if (fillOnStart)        // Нужно заполнить списком при старте
        {
            SetTextItems();
        }
    }

    /// <summary>
    /// Устанавливает напечатанные на экране элемены из языковой базы.
    /// </summary>
    public void SetTextItems()
    {
        // Layout cursor: the row y starts at 0 and only decreases, so rows grow downward from the
        // container's origin.
        float currentRowY = 0f;
        int currentColimnNumber = 0;
        int currentNumber = 0;
        List<Localizator.LocalizationInfo> infoList = Localizator.Instance.GetItems();
        if (infoList == null)       // Если не нашли инфо по этой технологии, то ничего не делаем
        {
            return;
        }
        foreach (Localizator.LocalizationInfo info in infoList)      // Перебираем всю инфу
        {
            GameObject textItemObject = new GameObject(info.Text.Trim());  // Создаем объект и делаем название по тексту
            SpriteText textController = textItemObject.AddComponent<SpriteText>();  // Запариваем по компонентам
            H2TextItem textInfo = textItemObject.AddComponent<H2TextItem>();
            MeshFilter meshFilter = textItemObject.AddComponent<MeshFilter>();
            MeshRenderer meshRenderer = textItemObject.AddComponent<MeshRenderer>();
            textItemObject.layer = 8;       // Устанавливаем как GUI элемент
            // Because the child is parented first, the localPosition below is measured in this
            // container's space; it is also offset by -1 on the local z axis.
            textItemObject.transform.parent = gameObject.transform;
            textItemObject.transform.localPosition = new Vector3(currentColimnNumber*(columnWidth+spaceBetweenColumns), currentRowY, -1f);    // Устанавливаем позицию
            textInfo.itemName = info.ItemName;
            textInfo.localizedItemType = Localizator.LocalizedItemType.Item;
            textInfo.itemText = info.Text;
            textController.SetFont(font, fontMaterial);
            textController.SetCharacterSize(characterSize);
            textController.SetColor(textColor);
            textController.Text = textInfo.itemText;
            currentNumber++;
            // With numberColumns = 3, items take columns 0, 1 and 2; after the third, the row
            // drops by the SpriteText's character size plus spaceBetwwenRows (15 + 10 = 25 with
            // the defaults) and the next item starts at column 0.
            if (currentColimnNumber == numberColumns-1)
            {
                currentColimnNumber = 0;
                currentRowY = currentRowY - (textController.characterSize + spaceBetwwenRows);
            }
            else
            {
                currentColimnNumber++;
            }
        }
    }

    /// <summary>
    /// Доступ к объекту - экземпляру класса
    /// </summary>
    public static H2TextItemContainer Instance
    {
        get
        {
            // The scene is searched on every access, with no caching; the result is null when no
            // container exists.
            return FindObjectOfType(typeof(H2TextItemContainer)) as H2TextItemContainer;
        }
    }

    /// <summary>
    /// Меняем цвет текста для элемента с определенным именем.
    /// </summary>
    public void SetColorForItem(string itemName, Color color)
    {
        // Only elements under this object are searched, and both names are trimmed before
        // comparing, so surrounding whitespace is ignored. Every match is recolored, and each
        // match must carry a SpriteText because GetComponent's result is used directly.
        LocalizableElement[] localizableElements = GetComponentsInChildren<LocalizableElement>();
        for (int i = 0; i < localizableElements.Length; i++)
        {
            if (localizableElements[i].itemName.Trim() == itemName.Trim())
            {
                localizableElements[i].GetComponent<SpriteText>().SetColor(color);
            }
        }
    }

    /// <summary>
    /// Same search and matching as SetColorForItem, but it always applies foundedTextColor.
    /// </summary>
    public void ChangeColorForItem(string itemName)
    {
        LocalizableElement[] localizableElements = GetComponentsInChildren<LocalizableElement>();
        for (int i = 0; i < localizableElements.Length; i++)
        {
            if (localizableElements[i].itemName.Trim() == itemName.Trim())
            {
                localizableElements[i].GetComponent<SpriteText>().SetColor(foundedTextColor);
            }
        }
    }
}

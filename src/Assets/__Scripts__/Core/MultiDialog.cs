/*
 * Shows localized dialog text on the attached SpriteText, either whole or a page at a time.
 * Localize must run first: it gathers this scene's MultiDialog texts for the ids in ItemNames and
 * cuts each into pages sized from the SpriteText's maxWidth and characterSize. SetItemText shows a
 * whole text. Repeated SetNextItemText calls with one name step through its pages and push the
 * shared Quest stage forward, and a different name starts again at page 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

[RequireComponent(typeof(SpriteText))]
public class MultiDialog : MonoBehaviour {
	
	private const string ItemType = "MultiDialog";
	
	public List<string> ItemNames;
	
	private Dictionary<string,string> ItemTexts = new Dictionary<string,string>();
	
	private Dictionary<string, List<string>> pagesItems;

    /// <summary>
    /// Any negative value turns paging off, so each text becomes a single page.
    /// </summary>
    public int numberLinesInPage = -1;
	
    private string currentItemName = String.Empty;
    private int currentItemPageIndex = int.MinValue;

	
    public void Localize(List<LocalizationInfo> resourceData)
    {
			foreach(string itemName in this.ItemNames)
			{
				foreach(LocalizationInfo info in resourceData)
				{
					// Dictionary.Add below throws if one name matches several entries or if
					// Localize runs twice.
					if (itemName == info.Id && ItemType == info.Type && Application.loadedLevelName == info.Scene)
					{
						ItemTexts.Add(itemName,  info.GetTextWithoutNewLineAndTabs());
					}
				}
			}

            float theMaxWidth = gameObject.GetComponent<SpriteText>().maxWidth;
            float theCharacterSize = gameObject.GetComponent<SpriteText>().characterSize;

            pagesItems = ConvertMultiDialogDictionaryToPagesDictionary(ItemTexts, numberLinesInPage, theMaxWidth, theCharacterSize);
	}
	
	public void SetItemText(string itemName)  //use ItemId 
	{
		try{
		
		gameObject.GetComponent<SpriteText>().Text = ItemTexts[itemName];
		}catch{
			print(itemName);
		}
	}

    /// <summary>
    /// Packs words into pages greedily. The budget is lineWidth / characterSize times
    /// numberLinesInPage, truncated to int, and each word costs its length plus one space. A page
    /// closes once the count reaches the budget, so its last word can run past it. Example: width
    /// 100, size 10 and 2 lines give 20, and 8-letter words count 9, 18, 27, so page one holds
    /// three words. Text with no words gives an empty list.
    /// </summary>
    private List<String> ConvertStringToList(string text, int numberLinesInPage, float lineWidth, float characterSize)
    {
        List<String> result = new List<string>();
        if (numberLinesInPage < 0)
        {
            result.Add(text);
            return result;
        }

        int numberCharacters = (int)((lineWidth / characterSize) * numberLinesInPage);
        int count = 0;

        char[] charSeparators = new char[] { ' ', '\n', '\t' };
        string[] array = text.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < array.Length; i++)
        {
            StringBuilder sb = new StringBuilder();

            count = 0;

            while (count < numberCharacters)
            {
                sb.Append(array[i] + " ");
                count += array[i].Length + 1;
                if (i == array.Length - 1 || count >= numberCharacters) break;
                // After the inner loop breaks, the for loop's own i++ moves on to the word after
                // the page's last one.
                i++;
            }

            
            result.Add(sb.ToString());

        }

        return result;
    }

    private Dictionary<string, List<string>> ConvertMultiDialogDictionaryToPagesDictionary(Dictionary<string, string> inputTexts,
        int numberLinesInPage, float lineWidth, float characterSize)
    {
        Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();

        foreach (string itemName in inputTexts.Keys)
        {
            
            List<String> pages=ConvertStringToList(inputTexts[itemName], numberLinesInPage, lineWidth, characterSize);
            result.Add(itemName, pages);
        }

        return result;
    }

    /// <summary>
    /// Returns the smallest multiple of 10 above number, even if number is one already: 23 gives 30
    /// and 30 gives 40.
    /// </summary>
    private int GetNearestMultiple10ForNumber(int number)
    {
        int result = number+1;
        while (result % 10 != 0)
        {
            result++;
        }
        return result;
    }

	/// <summary>
	/// itemName must be a key built by Localize. Example: from stage 20 with a three-page text,
	/// calls show pages 0, 1 and 2 at stages 21, 22 and 23. The next call keeps the last page and
	/// sets stage 30, and each later call adds ten more.
	/// </summary>
	public void SetNextItemText(string itemName) 
	{
        if (String.IsNullOrEmpty(currentItemName) || itemName != currentItemName)
        {
            this.currentItemPageIndex = 0;
            this.currentItemName = itemName;
            Quest.GetQuest().SetStage(Quest.GetQuest().GetCurrentStage() + 1);


            this.gameObject.GetComponent<SpriteText>().Text = pagesItems[this.currentItemName][this.currentItemPageIndex];
            return;
        }

        if (itemName == currentItemName)
        {
            if(this.currentItemPageIndex==this.pagesItems[this.currentItemName].Count-1) 
              Quest.GetQuest().SetStage(GetNearestMultiple10ForNumber(Quest.GetQuest().GetCurrentStage()));
            else
                if (this.currentItemPageIndex < this.pagesItems[this.currentItemName].Count - 1)
                {
                    this.currentItemPageIndex++;
                    Quest.GetQuest().SetStage(Quest.GetQuest().GetCurrentStage() + 1);
                    this.gameObject.GetComponent<SpriteText>().Text = this.pagesItems[this.currentItemName][this.currentItemPageIndex];
                }
        }
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is used by localization manager and provides
/// possibility to localize any Sprite text
/// </summary>
[RequireComponent(typeof(SpriteText))]
[AddComponentMenu("CGQuestGame/Localizable item")]
public class LocalizableItem : MonoBehaviour 
{
	/// <summary>
	/// Type of the localizable text(Dialog for example)
	/// </summary>
	public string Type = "Dialog";
	/// <summary>
	/// Id of localizable object(can be used for identifiing localizations for one GameObject)
	/// </summary>
	public string Id = string.Empty;
	/// <summary>
	/// The max lines in page - it allows to split big texts in a few pages
	/// </summary>
	public int maxLinesInPage = -1;

	#region privates
	private  SpriteText spriteText; //-- link to sprite text component
	private string fullText; //-- full text(without splitting)
	private List<string> pages = new List<string>(); //-- each element contains text for one page
	private int currentPage; //-- number of current page
	private bool needSetFullText; //-- if this variable is set to true - full text will be set(and any action around lines splitting will be ignored)
	#endregion

	#region MonoBehaviour callbacks
	private void Start () 
	{
	  spriteText = gameObject.GetComponent<SpriteText>();
	  if(spriteText == null)
	  	Debug.Log("I don't sssa");
    }
    #endregion

	/// <summary>
	/// Sets full text and splits it to pages
	/// </summary>
	public void SetText(string text)
    {
      spriteText = gameObject.GetComponent<SpriteText>();
      fullText = text;
      
      SetPages(RemoveSpaces(fullText));
      SetPage(0);
    }

	/// <summary>
	/// Splits text to pages and saves series lines in list "pages"
	/// </summary>
	private void SetPages(string text)
	{
	  pages.Clear();

	  Debug.Log(spriteText.maxWidth.ToString());

	  // Characters per line. For example, maxWidth 10 and characterSize 0.5 give 20.
	  int lw = (int) (spriteText.maxWidth/spriteText.characterSize);
	  
	  int itemSize = 0;
	  
	  // -1 puts the whole text on one page. Otherwise, 3 lines of 20 characters make 60 characters
	  // per page.
	  if(maxLinesInPage == -1)
	  {
	   itemSize = fullText.Length;
	  }
	  else
	  {
	   itemSize = lw * maxLinesInPage;
	  }
      int num = (int) System.Math.Ceiling((double)fullText.Length/itemSize);


      int count = 0;

      string[] words = fullText.Split(new char[]{' ', '\t', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);

      // The inner loop advances wordsIndex itself. After its break, the outer increment moves to
      // the first word of the next page.
      for(int wordsIndex = 0; wordsIndex < words.Length; wordsIndex++)
      {
         System.Text.StringBuilder str = new System.Text.StringBuilder();
         count = 0;
         // Only letters count toward itemSize, not spaces. The word that crosses the limit stays
         // on the current page, so a page can run past itemSize.
         while(count < itemSize)
         {
           str.Append(words[wordsIndex] + " ");
           
           count += words[wordsIndex].Length;
           if(wordsIndex == words.Length - 1 || count >= itemSize)
           {
             break;
           }
           wordsIndex++;
         }
         pages.Add(str.ToString());     
      }
	}

	/// <summary>
	/// Sets the text to specified page
	/// </summary>
	private void SetPage(int index)
	{
		if(index < pages.Count)
		{
			// Only the last page ends with a period.
			if(index != pages.Count-1)
			{
			  spriteText.Text = pages[index].Trim() + string.Empty;
			}
			else
			{
			  spriteText.Text = pages[index].Trim() + ".";
			}
			currentPage = index;
		}
	}

	/// <summary>
	/// Sets the next page.
	/// </summary>
	public void SetNextPage()
	{
	  SetPage(currentPage + 1);
	}
	
	public void SetFullText(string str)
	{
	  if(spriteText != null)
	  {
	    fullText = RemoveSpaces(str);
        spriteText.Text = RemoveSpaces(str);
      }
      else
      {
        // Before Start has cached the SpriteText, the text is held here and applied by the next
        // Update.
        needSetFullText = true;
        fullText = RemoveSpaces(str);
      }
	}

	public bool LastPageVisible()
	{
	   return currentPage == (pages.Count - 1);
	}


	private void Update()
	{
	  if(needSetFullText)
	  {
	    spriteText.Text = fullText;
	    needSetFullText = false;
	  }
	}

	/// <summary>
	/// Collapses runs of spaces, tabs and newlines into single spaces. The result ends with one
	/// trailing space, or is empty for blank input.
	/// </summary>
	private string RemoveSpaces(string inputStr)
	{
	  char[] chars = new char[]{' ', '\t', '\n'};

	  string[] words = inputStr.Split(chars, System.StringSplitOptions.RemoveEmptyEntries);

	  System.Text.StringBuilder str = new System.Text.StringBuilder();
	  for(int i = 0; i < words.Length; i++)
	  {
	   str.Append(words[i] + " ");
	  }
	  return str.ToString();
	}

	public void Localize()
    {
    }
}

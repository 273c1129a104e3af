using UnityEngine;

/// <summary>
/// This class takes from the needed object sprites with its names and compare
/// then with what we need. If comparason pass, we have to do some actions with 
/// that object. 
/// </summary>
[AddComponentMenu("CGQuestGame/Engine/In Game Item Sprite Text")]
[RequireComponent(typeof(SpriteText))]
public class InGameItemSpriteText : MonoBehaviour
{
    public string itemName; 	// name of the needed object

    /// <summary>
    /// Cached in Start. The getters and setters use it, so they must not be called before Start.
    /// </summary>
    private SpriteText thisText; // text component

    // Use this for initialization
    void Start()
    {
        // RequireComponent ensures a SpriteText is present.
        thisText = GetComponent<SpriteText>();
    }

    public Color GetColor()
    {
       return thisText.color;
    }

    public void SetColor(Color c)
    {
        thisText.SetColor(c);
    }

    public string GetText()
    {
        return thisText.Text;
    }

    public void SetText(string text)
    {
        thisText.Text = text;
    }
}

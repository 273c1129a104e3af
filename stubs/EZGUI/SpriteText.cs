// Stand-in for EZ GUI's SpriteText: a text label. Keeps its text, colour, character size, maximum line
// width and font, and whether it is hidden (panels hide their labels).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	[SerializeField]
	string text = "";
	public float characterSize = 1f;
	public float maxWidth;
	public Color color = Color.white;

	internal TextAsset font;
	internal Material fontMaterial;
	internal bool hidden;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public void SetFont(TextAsset font, Material fontMaterial)
	{
		this.font = font;
		this.fontMaterial = fontMaterial;
	}
}

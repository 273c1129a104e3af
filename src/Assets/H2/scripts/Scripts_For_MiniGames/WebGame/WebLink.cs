/*
 * Highlights a link: LightColor saves the material's current _Color and applies
 * WebManager.Instance.light, and RestoreColor puts the saved colour back.
 */
using UnityEngine;

[AddComponentMenu("H2/MG/Web Link")]
public class WebLink : MonoBehaviour
{
	public LinkColor color;
	public LinkDirection direction;

	/// <summary>
	/// Also captured on every enable.
	/// </summary>
	private Color oldColor;

	public void OnEnable()
	{
		oldColor = renderer.material.GetColor("_Color");
	}

	public void LightColor()
	{
		oldColor = renderer.material.GetColor("_Color");
		renderer.material.SetColor("_Color",WebManager.Instance.light);
	}

	public void RestoreColor()
	{
		renderer.material.SetColor("_Color",oldColor);
	}

	public enum LinkColor
	{
		Red,
		Blue
	}

	public enum LinkDirection
	{
		Up,
		Down,
		LeftUp,
		LeftDown,
		RightUp,
		RightDown
	}
}

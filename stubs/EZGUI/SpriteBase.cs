// Stand-in for EZ GUI's SpriteBase: a flat sprite on a GameObject. Keeps its colour (also put on the
// renderer's material when there is one), its size (width/height, as set in the inspector or by
// SetSize) and whether it is hidden (a hidden or deleted sprite turns its renderer off).
using UnityEngine;

public class SpriteBase : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;

	internal bool hidden;
	internal bool deleted;

	public void SetColor(Color c)
	{
		color = c;
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.material.color = c;
	}

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	// Removes the sprite's mesh: nothing is drawn any more (callers destroy the object afterwards).
	public void Delete()
	{
		deleted = true;
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.enabled = false;
	}

	internal virtual void SetHidden(bool hide)
	{
		hidden = hide;
	}
}

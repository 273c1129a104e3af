using UnityEngine;

public class TranslatePosition : MonoBehaviour {

	public int positionIndex;
	/// <summary>
	/// The width of position rect.
	/// </summary>
	public float width;
	/// <summary>
	/// The height of position rect.
	/// </summary>
	public float height;

	public bool isEmpty = true;

	public Rect PositionRect
	{
		get
		{
			return Rect.MinMaxRect(transform.position.x - width/2,transform.position.y + height/2,transform.position.x + width/2,transform.position.y - height/2);
		}
	}
}

using UnityEngine;
/// <summary>
/// Ball poiter.
/// </summary>
public class BallPointer:MonoBehaviour
{
	public enum Direction
	{
		Left,
		Up,
		Down,
		Right,
		None
	}

	//
	// Variables
	// 
	public BallPointer.Direction currentDirection=Direction.Right;
	/// <summary>
	/// The x axis.
	/// </summary>
	private Vector3 xAxis=new Vector3(1,0,0);
	/// <summary>
	/// The y axis.
	/// </summary>
	private Vector3 yAxis=new Vector3(0,1,0);

	//
	// Methods
	//
	/// <summary>
	/// Gets the direction.
	/// </summary>
	/// <returns>The direction.</returns>
	Direction GetDirection()
	{
		Vector3 wmpoint=Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector3 mpoint=wmpoint-transform.position;
		mpoint=new Vector3(mpoint.x,mpoint.y,0);
		float xAngle=Vector3.Angle(mpoint,xAxis);
		float yAngle=Vector3.Angle(mpoint,yAxis);
		//up
		if (yAngle<45 && xAngle>=45 && xAngle<135)
			return Direction.Up;
		//left
		if (yAngle>=45 && yAngle<135 && xAngle>=135)
			return Direction.Left;
		//down
		if (yAngle>=135 && xAngle>=45 && xAngle<135)
			return BallPointer.Direction.Down;
		//rigth
		if (yAngle>=45 && yAngle<135 && xAngle<45)
			return Direction.Right;
		return Direction.None;
	}

	/// <summary>
	/// Sets the rotation.
	/// </summary>
	void SetRotation()
	{
		switch (GetDirection()) {
		case Direction.Down:
			transform.rotation=Quaternion.Euler(0,0,90);
			this.currentDirection=Direction.Down;
			break;
		case Direction.Left:
			transform.rotation=Quaternion.Euler(0,0,0);	
			this.currentDirection=Direction.Left;
			break;
		case Direction.Up:
			transform.rotation=Quaternion.Euler(0,0,270);	
			this.currentDirection=Direction.Up;
			break;
		case BallPointer.Direction.Right:
			transform.rotation=Quaternion.Euler(0,0,180);	
			this.currentDirection=Direction.Right;
			break;
		}
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		SetRotation();
		gameObject.SetActiveRecursively(true);
		SetRotation();
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}


	public void Update()
	{
		SetRotation();
	}
}

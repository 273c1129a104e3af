using UnityEngine;

public class AngleBetweenVectors : MonoBehaviour {

	public enum Direction { Left, Up, Down, Right };

	// Задаем произ-е оси. Берем оси X и Y для прим.
	Vector3 xAxis = new Vector3(1, 0, 0);
	Vector3 yAxis = new Vector3(0, 1, 0);
	
	// Получаем направление от объекта на позицию мыши
	Direction GetDirection()
	{	
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		// Получаем вектор направленный в точку, на которую смотрит объект
		Vector3 objectPosition = mousePosition - transform.position;
		
		// Используя метод Vector3.Angle(), получаем угол между объектом исевого вектора
		float xxx = Vector3.Angle(objectPosition, xAxis);
		float yyy = Vector3.Angle(objectPosition, yAxis);
		
		if ( (yyy < 45) && (xxx >= 45) && (xxx < 135) ) return Direction.Up;
		if ( (yyy >= 45) && (yyy < 135) && (xxx >= 135) ) return Direction.Left;
		if ( (yyy >= 135) && (xxx >= 45) && (xxx < 135) ) return Direction.Down;
		if ( (yyy >= 45) && (yyy < 135) && (xxx < 45) ) return Direction.Right;
		
		// Если что-то пошло не так...

		return Direction.Up;
	}
	
	public void Update () 
	{


		
		if (Input.GetKeyUp (KeyCode.Alpha1))
		{
			Vector3 v45 = new Vector3(1, 0, 0);
			Vector3 v135 = new Vector3(0, 1, 0);
			Vector3 v225 = new Vector3(1, 1, 0);
			Vector3 v315 = new Vector3(-1, 1, 0);
			Vector3 v390 = new Vector3(-1, -1, 0);
			Vector3 v390q = new Vector3(1, -1, 0);
			
			float xxx = Vector3.Angle (v225, v45);
			float yyy = Vector3.Angle (v315, v45);
			float xxx2 = Vector3.Angle (v390, v45);
			float yyy2 = Vector3.Angle (v390q, v45);
			
			float xxxb = Vector3.Angle (v225, v135);
			float yyyb = Vector3.Angle (v315, v135);
			float xxx2b = Vector3.Angle (v390, v135);
			float yyy2b = Vector3.Angle (v390q, v135);
			
			print ("angle 45: " + xxx + ", " + xxxb);
			print ("angle 135: " + yyy + ", " + yyyb);
			print ("angle 225: " + xxx2 + ", " + xxx2b);
			print ("angle 315: " + yyy2 + ", " + yyy2b);
			
		}
		print (GetDirection());
	}
}

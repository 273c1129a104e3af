/*
 * Orbits the object around its parent's position about the Z axis at 150 degrees per second.
 */
using UnityEngine;

public class PEmitter : MonoBehaviour {

	private float currentAngle = 0;
	private float radius = 60;

	public void Update() {
		currentAngle =  150 * Time.deltaTime;
		currentAngle %= 360;
		transform.RotateAround (transform.parent.position,new Vector3(0,0,1) ,currentAngle);
		
	} 



}

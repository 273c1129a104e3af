/*
 * Pressing A plays a five-second camera effect that zooms in and shakes vertically, then resets
 * the camera two seconds later.
 */
using UnityEngine;
using System.Collections;

public class S67L_Camera : MonoBehaviour {

	// Update is called once per frame
	public void Update () {
	
		if (Input.GetKeyUp(KeyCode.A))
			StartCoroutine("cam_cor");
	}
	
	IEnumerator cam_cor()
	{
		float timer = 0;

		var cam = Camera.main;

		while (timer < 5)
		{
			// Orthographic size falls linearly from 383 at t=0 to about 244.7 at t=5.
			float orthoSize = -27.666666f*timer + 383;

			// dy is added to the current position each frame, so the offsets add up instead of
			// swinging around a fixed height.
			float dy = 0.5f * Mathf.Sin (2*Mathf.PI*timer);

			timer += Time.deltaTime;
			
			cam.orthographicSize = orthoSize;
			
			var pos = new Vector3(cam.transform.position.x,
			                      cam.transform.position.y + dy,
			                      cam.transform.position.z);
			cam.transform.position = pos;
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(2);
		
		cam.orthographicSize = 383;
		cam.transform.position = new Vector3(0, 0, -500);
	}

}

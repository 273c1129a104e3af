/*
 * Makes a spotlight follow the mouse pointer while the scene controller is in search mode. On the
 * first Update it reads the light's spot angle and its own z position to work out the radius of
 * the lit circle, and it finds the scene controller. After that, on every frame in search mode, it
 * converts the pointer to world space and eases the light toward it with SmoothDamp, keeping its
 * own z. curSpeed carries the damping velocity from one frame to the next.
 */
using UnityEngine;


public class MoveSpotLight : MonoBehaviour {
    
	
	public Camera camera;
	
	public float offsetAlongRadius = 0.8f; // from 0 to 1.0f
	public float angleFingerToHorizont = 45.0f; // degrees	

	public float speed = 100;
	private float spotRadius;
	private Light thisLight;
	private Vector3 offsetVec;
	
	private Vector3 curSpeed = Vector3.zero;

	private scn_controller controller;
	
	private bool initialized = false;
	
	private bool followBeginned = false;
	
	private int fid;
	
	// Use this for initialization
	void Start ()
	{
	}
		
	void Initialize ()
	{
		thisLight = gameObject.GetComponent<Light> ();
		// Radius of the cone where it meets the z = 0 plane, |z|·tan(spotAngle/2); for example z =
		// -10 and a 30° spot give 10·tan 15° ≈ 2.68.
		spotRadius = Mathf.Abs (gameObject.transform.position.z * Mathf.Tan (Mathf.Deg2Rad * thisLight.spotAngle / 2));
		// A point up and to the left at angleFingerToHorizont, offsetAlongRadius of the way to the
		// rim; with radius 2.68, 45° and 0.8 it is about (-1.52, 1.52, 0).
		offsetVec = new Vector3 (-spotRadius * Mathf.Cos (Mathf.Deg2Rad * angleFingerToHorizont) * offsetAlongRadius,
			spotRadius * Mathf.Sin (Mathf.Deg2Rad * angleFingerToHorizont) * offsetAlongRadius, 0.0f);
		
		controller = (scn_controller)FindObjectOfType (typeof(scn_controller));
		initialized = true;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		// Initialization runs once, on the first frame, before the controller is read.
		if (!initialized)
			Initialize ();
		if (controller != null && controller.SearchHelper.Mode==SearchHelper.SearchMode.Search) {
			SetMousePosition (Input.mousePosition);
		}
	}

	void SetPosition (Touch touch)
	{
		if (touch.phase != TouchPhase.Canceled) {
			
			Vector3 p = camera.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, 0.0f));
			
			p = new Vector3 (p.x, p.y, gameObject.transform.position.z);
			
			// The smooth time is eight frames' worth of smoothed delta, about 0.13 s at 60 fps.
			gameObject.transform.position = Vector3.SmoothDamp (gameObject.transform.position, p, ref curSpeed, Time.smoothDeltaTime * 8.0f);
		}
	}
	
	void SetMousePosition (Vector2 pos)
	{
			Vector3 p = camera.ScreenToWorldPoint (new Vector3 (pos.x, pos.y, 0.0f));
			
			p = new Vector3 (p.x, p.y, gameObject.transform.position.z);
			
			gameObject.transform.position = Vector3.SmoothDamp (gameObject.transform.position, p, ref curSpeed, Time.smoothDeltaTime * 8.0f);
	}

	bool NeedMove (Vector2 touchPos)
	{
		Vector2 spotPosition = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
		
		Vector3 res = Camera.main.ScreenToWorldPoint (touchPos);
		Vector2 touchInWorld = new Vector2 (res.x, res.y);
		
		// Returns false while the pointer is inside the lit circle.
		if (Vector2.Distance (spotPosition, touchInWorld) < spotRadius) {
			return false;
		} else {
			return true;
		}
	}
}

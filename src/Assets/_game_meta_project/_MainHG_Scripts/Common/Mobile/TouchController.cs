/*
 * Turns raw touches into single taps and sends each accepted tap's screen position to other
 * objects by SendMessage. A tap is a Began followed by an Ended of the same finger, short in time
 * and distance. Update collects these across frames in shared flags and, on the frame after both
 * flags are set, dispatches the tap and resets. Start reads the pinch flag from the scene's
 * scn_controller and creates one if the scene has none. MoveCamera pans the main camera with one
 * finger while pinched is set.
 */
using UnityEngine;

[AddComponentMenu("HG/Tap controller")]
public class TouchController : MonoBehaviour
{
	/// <summary>
	/// Receivers of "OnTouch" when allowOnAll is false; GameMenuActivator objects are also notified
	/// in that mode.
	/// </summary>
	public GameObject[] allowedObjects;
	
	/// <summary>
	/// Seconds since the current touch began; it only grows while startDetected is set, and Reset
	/// zeroes it.
	/// </summary>
	private float touchTimer;
	private bool startTimer;
    private bool startDetected = false; 
    private bool endDetected = false; 
    private Vector2 startPosition = Vector2.zero; 
    private Vector2 endPosition = Vector2.zero; 
    /// <summary>
    /// -1 means no touch has begun; it is compared with the ending touch's fingerId so that a
    /// different finger cannot complete the tap.
    /// </summary>
    private int startFingerId = -1; 
    private int endFingerId = -1;
    
    private bool pinchEnabled;
    
    private bool pinched = false;
    private bool moving = false;
	
    /// <summary>
    /// Longest press, in seconds, that still counts as a tap: with 0.5, a finger lifted after 0.6 s
    /// takes the Reset branch instead of being dispatched.
    /// </summary>
    public float maxDeltaBetweenTouch = 0.5f;
    /// <summary>
    /// Largest move, in screen pixels, between press and release; a release 60 px from its press
    /// fails against the default of 50.
    /// </summary>
    public float distanceBetweenTouch = 50f;

    public float KoefOfMovingSpeedCamera = 1;
    public bool allowOnAll = true;


    /// <summary>
    /// Lets the very first release after load count as a tap with no matching Began, timing or
    /// distance check.
    /// </summary>
    private bool isFirstTap = true;
    
    private float cameraSmoothSpeed = 10f;

    void Start()
    {
        scn_controller controller = (scn_controller)FindObjectOfType(typeof(scn_controller));
        // Creating a controller here, with pinch off, gives pinchEnabled a source, and later
        // lookups such as UpdatePinchState find it.
        if (controller == null)
        {
            GameObject controllerObject = new GameObject("Scene controller");
            controller = controllerObject.AddComponent<scn_controller>();
            controller.PinchEnabled = false;

        }
        this.pinchEnabled = controller.PinchEnabled;
    }

    /// <summary>
    /// Re-reads PinchEnabled after the scene controller's flag changes; it relies on a controller
    /// existing, which Start ensures.
    /// </summary>
    public void UpdatePinchState()
    {
        scn_controller controller = (scn_controller)FindObjectOfType(typeof(scn_controller));
        this.pinchEnabled = controller.PinchEnabled;
    }
    void Update ()
    {
        // The timer advances before touches are read, so in the frame a new touch begins, Reset
        // zeroes it afterwards.
        if (startDetected)
        {
            touchTimer += Time.deltaTime;
        }
 
        // This check runs before this frame's touches are read, so a tap that ends in one frame is
        // dispatched at the start of the next Update.
        if (startDetected && endDetected) 
        { 

            // Broadcast mode: every live object of each listed type gets the position, and
            // DontRequireReceiver skips objects that lack the method.
            if (allowOnAll)
            {

                foreach (InGameItemSprite obj in FindObjectsOfType(typeof(InGameItemSprite)))
                    obj.SendMessage("OnTouch", endPosition,SendMessageOptions.DontRequireReceiver);
                foreach (UIPanel obj in FindObjectsOfType(typeof(UIPanel)))
                    obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);

                foreach (scn_controller obj in FindObjectsOfType(typeof(scn_controller)))
                    obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);

                foreach (InGameInventoryObject obj in FindObjectsOfType(typeof(InGameInventoryObject)))
                    obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);

                foreach (Hint obj in FindObjectsOfType(typeof(Hint)))
                    obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);

                foreach (HintPanel obj in FindObjectsOfType(typeof(HintPanel)))
                    obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);

                foreach (GameMenuActivator obj in FindObjectsOfType(typeof(GameMenuActivator)))
                    obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);

                // MainMenuSystem objects receive the message under the name OnTouches, not
                // OnTouch.
                foreach (MainMenuSystem obj in FindObjectsOfType(typeof(MainMenuSystem)))
                    obj.SendMessage("OnTouches", endPosition, SendMessageOptions.DontRequireReceiver);
				
            }
            else
            {

                foreach (GameMenuActivator obj in FindObjectsOfType(typeof(GameMenuActivator)))
                    obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);

                foreach (GameObject obj in allowedObjects)
                    obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);
            }
            
			// Clears flags and positions so that the same tap is not dispatched again next frame.
			Reset();                 
        }
 		
		if (Input.touchCount > 0)
	        {
		            foreach (Touch touch in Input.touches)
		            {
			                switch (touch.phase)
			                { 
			                case TouchPhase.Began://—енсорна¤ панель была затронута конечностью этого кадра  
								// A new press discards any unfinished tap, so with two fingers the
								// later press wins and the earlier finger's release fails the
								// fingerId check.
								Reset();
								startDetected = true;
				                startPosition = touch.position;
				                startFingerId = touch.fingerId;
				                break;
			                
			                case TouchPhase.Ended://—итуаци¤ жеста TouchPhase.Began
                                if (this.isFirstTap)
                                {
                                    isFirstTap = false;
                                    endPosition = touch.position;
                                    endDetected = true;
                                    // startDetected is set as well because the dispatch in Update
                                    // needs both flags.
                                    startDetected = true;

                                }
                                else
                                if (startDetected && startFingerId == touch.fingerId && touchTimer < maxDeltaBetweenTouch && Vector2.Distance(startPosition, touch.position) < distanceBetweenTouch)
                                {
                                    endPosition = touch.position;
                                    endDetected = true;
                                }
                                else
                                {
                                    // Any release that does not end a valid tap, including another
                                    // finger's release, clears all tracking.
                                    Reset();
                                }
                                break;
			                }
			            }
		          } 		
	}

    /// <summary>
    /// Returns tap tracking to its no-touch state; isFirstTap is left alone, so the free first tap
    /// is not restored.
    /// </summary>
    private void Reset() 
    { 
	    touchTimer = 0.0f; 
	    startDetected = endDetected = false; 
	    startPosition = endPosition = Vector2.zero; 
	    startFingerId = endFingerId = -1;
    }
    protected void PinchZoom()
    {
    }
    /// <summary>
    /// Panning works in two steps. The first frame with one active finger only sets moving. Later
    /// frames shift the camera by the opposite of the finger's per-frame pixel delta times
    /// KoefOfMovingSpeedCamera, and a touch in any other phase clears moving. Example: with a
    /// factor of 1, a finger moving 10 px right moves the camera 10 units left.
    /// </summary>
    protected void MoveCamera()
    {
        if (pinched && Input.touchCount == 1)
        {
            if (!moving)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    moving = true;
                }
            }
            else
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    Vector3 vector = Camera.main.ScreenToWorldPoint(touch.position);

                    Camera.main.GetComponent<Camera>().gameObject.transform.position += new Vector3(-touch.deltaPosition.x, -touch.deltaPosition.y, 0) * KoefOfMovingSpeedCamera;


                }
                else
                {
                    moving = false;
                }
            }
        }
    }
}

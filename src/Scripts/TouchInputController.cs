/*
 * Detects taps from touch input and passes each tap position to subscribed observers and to a list
 * of receiver objects. Observers are added once each, by reference, and receive OnNext with the
 * tap's end position; receiver objects get an OnTouch message. Update times a touch from its
 * start, and once both a start and an accepted end are seen it broadcasts and resets. Camera
 * dragging depends on the scene controller's pinch flag, which Start reads through
 * UpdatePinchState. The static instance property finds an existing controller or creates one on a
 * new GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//
// Class is used for handling TAP gestures and camera movement
//
public class TouchInputController : MonoBehaviour, IObservable<Vector2>
{
	/// <summary>
	/// Array of GameObjects, which receive messages about tap on screen
	/// </summary>
  public GameObject[] receiverObjects;
	/// <summary>
	/// Max delta time between two fingers taps
	/// </summary>
  public float maxDeltaBetweenTouch = 0.5f;
	/// <summary>
	/// Max distance between first and second taps
	/// </summary>
  public float distanceBetweenTouch = 50.0f;

	private float touchTimer = 0;
	private bool startTimer = false;
  private bool startDetected = false;
  private bool endDetected = false;
  private Vector2 startPosition;
  private Vector2 endPosition;
  private int startFingerId;
  private int endFingerId;

  private List<IObserver<Vector2>> observers = new List<IObserver<Vector2>>();
  /// <summary>
  /// Makes the very first Ended touch count as a tap without any start, timing or distance check;
  /// every later tap must pass those checks.
  /// </summary>
  private bool isFirstTap = true;
  private float cameraSmoothSpeed = 10;

  #region = IObservable impl.

	public IDisposable Subscribe(IObserver<Vector2> observer)
	{
	  if(!ExistInObserver(observer))
	  {
        observers.Add(observer);
	  }

      return new DisposeObserver(observers, observer);
	}

	private bool ExistInObserver(IObserver<Vector2> obs)
	{
	  for(int i = 0; i < observers.Count; i++)
	  {
	    if(object.ReferenceEquals(observers[i], obs))
	    {
	      return true;
	    }
	  }
	  return false;
	}
  #endregion

	#region pinch related
	private bool pinchEnabled;
    private void Awake()
    {
		// Replaces the list the field initializer created, so any observer added before Awake runs
		// is lost.
		observers = new List<IObserver<Vector2>>();
    }

     public int ObserversCount { 
		get {
		 return observers.Count;
		}
	}


	private void Start()
	{
      UpdatePinchState();
	}

  public void Unsubscribe(IObserver<Vector2> obj)
  {
     observers.Remove(obj);
  }
  #endregion

	#region TAP signal detection
	/// <summary>
	/// Here tap gesture is detected. On tap "OnNext" is called for all subscribers 
	/// and "OnTouch" message is sent to receiver objects
	/// </summary>
	void Update () 
	{
		if ( startDetected )
			touchTimer += Time.deltaTime;  
		// The broadcast happens on the frame after the end is detected, because detection and
		// broadcasting sit in separate branches; the timer runs only from a Began touch until that
		// broadcast.
		if ( startDetected && endDetected )
		{
          for(int i = 0; i < observers.Count; i++)
          {
            observers[i].OnNext(endPosition);
          }


		  if(receiverObjects != null)
		  {
		    foreach(GameObject obj in receiverObjects)
		    {
            	obj.SendMessage("OnTouch", endPosition, SendMessageOptions.DontRequireReceiver);
          	}		    
		  }
          Reset();
          
		}
		else if ( Input.touchCount > 0 )
		{
			foreach ( Touch touch in Input.touches )
			{
				switch ( touch.phase )
				{
                  case TouchPhase.Began: 
                    // Each Began touch restarts detection, so when several fingers start in one
                    // frame, the last one in Input.touches is tracked.
                    Reset();
                    startDetected = true;
                    startPosition = touch.position;
                    startFingerId = touch.fingerId;
                  break;
                  case TouchPhase.Ended:
                  if(isFirstTap)
                  {
                    isFirstTap = false;
                    endPosition = touch.position;
                    endDetected = true;
                    startDetected = true;
                    break;
                  }
                  else
                  {
                    // A later tap counts only when the same finger lifts within
                    // maxDeltaBetweenTouch seconds and within distanceBetweenTouch pixels of where
                    // it went down. With the defaults, a lift after 0.3 s and 20 pixels away is a
                    // tap, while one after 0.6 s or 60 pixels away resets.
                    if(startDetected && (startFingerId == touch.fingerId) && touchTimer < maxDeltaBetweenTouch && 
                        Vector2.Distance(startPosition, touch.position) < distanceBetweenTouch)
                    {
                       endPosition = touch.position;
		               endDetected = true;
                    }
                    else
                    {
                      Reset();
                    }
                  }
                  break;
				}
			}
		}
	}

	/// <summary>
	/// Updates the pinch state from the scene controller
	/// </summary>
	public void UpdatePinchState()
	{
	 scn_controller sceneController = (scn_controller) FindObjectOfType(typeof(scn_controller));
	 if(sceneController != null)
	 {
	 	pinchEnabled = sceneController.PinchEnabled;
	 }
	 else
	 {
       // With no scene controller in the scene, camera dragging stays disabled.
       pinchEnabled = false;
	 }
	}

    private void Reset()
    {
      touchTimer = 0;
      startDetected = endDetected = false;
      startPosition = endPosition = Vector2.zero;
      startFingerId = endFingerId = -1;
    }
#endregion

#region Camera movement
	protected void PinchZoom()
	{
	}

	public float KoefOfMovingSpeedCamera = 1;
	private bool moving;

	protected void MoveCamera()
	{
	  // Only single-finger drags move the camera. The first qualifying frame just sets moving;
	  // later frames shift the camera opposite to the finger's deltaPosition, scaled by
	  // KoefOfMovingSpeedCamera. For example, a finger moving 10 pixels right with factor 1 moves
	  // the camera 10 world units left, until the touch ends or is cancelled.
	  if(pinchEnabled && Input.touchCount == 1)
	  {
 		if(!moving)
 		{
 		  Touch touch = Input.GetTouch(0);
 		  if((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
 		  {
 		  	moving = true;
 		  }
 		}
 		else
 		{
          Touch touch = Input.GetTouch(0);
 		  if((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
 		  {
              Vector3 point = Camera.main.ScreenToWorldPoint(touch.position);
              Camera.main.gameObject.transform.position +=
              new Vector3(-touch.deltaPosition.x, -touch.deltaPosition.y, 0) * KoefOfMovingSpeedCamera;
 		  }
 		  else
 		  {
 		  	moving = false;
 		  }
 		}
	  }
	}
#endregion

#region Singleton
	public static TouchInputController instance
	{
		get{
		   // Every read searches the scene again instead of caching a result, and it creates a new
		   // controller when none exists.
		   TouchInputController controller = (TouchInputController) FindObjectOfType(typeof(TouchInputController));
            if(controller == null)
			{
				GameObject obj = new GameObject("touch_input_controller");
				controller = obj.AddComponent<TouchInputController>();
			}
			return controller;
		}
    }
#endregion
}

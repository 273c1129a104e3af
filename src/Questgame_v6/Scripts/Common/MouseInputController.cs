/*
 * Turns a short press-and-release of Fire1 into a click and broadcasts the release position. A
 * click counts only when the pointer moved at most distanceBetweenClick pixels and was held less
 * than maxDeltaBetweenClick seconds. Then H2MouseReceiver components, subscribed observers and
 * receiverObjects are notified in that order, all in the release frame, and the press state is
 * cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MouseInputController : MonoBehaviour, IObservable<Vector2>
{
    public GameObject[] receiverObjects;
    /// <summary>
    /// Awake replaces this list, so observers subscribed before Awake are dropped.
    /// </summary>
    public List<IObserver<Vector2>> observers = new List<IObserver<Vector2>>();
    public float maxDeltaBetweenClick = 0.5f;
    public float distanceBetweenClick = 50.0f;

    private float clickTimer = 0.0f;
    private bool startDetected = false;
    private Vector2 startPosition;
    private Vector2 endPosition;
    private bool endDetected = false;
    private bool clickDetected = false;


    void Awake()
    {
        observers = new List<IObserver<Vector2>>();
    }

    void Start()
    {
    }

    public void Unsubscribe(IObserver<Vector2> obj)
    {
        // Removes one occurrence; an observer subscribed twice is still notified once.
        observers.Remove(obj);
    }

    void Update()
    {        
        if (Input.GetKeyUp(KeyCode.Q))
        {
            print("Number mouse controllers: " + Globals.FindObjectsOfType<MouseInputController>().Length);
        }

            if(Input.GetButtonDown("Fire1"))
            {
                clickTimer = 0.0f;
                startDetected = true;
                startPosition = Input.mousePosition;
            }

            if (Input.GetButtonUp("Fire1"))
            {
                if (startDetected)
                {
                    // Example: down at (100,100), up at (130,140) gives distance 50, which still
                    // passes the default limit; held 0.6 s it fails and the state resets.
                    float distance = Vector2.Distance(startPosition, Input.mousePosition); 

                    if (distance <= distanceBetweenClick && clickTimer < maxDeltaBetweenClick)
                    {
                        endDetected = true;
                        endPosition = Input.mousePosition;
                    }
                    else
                    {
                        Reload();
                    }
                }
                else
                {
                    // A release with no recorded press just clears state.
                    Reload();
                }
            } 
            
            if (startDetected && endDetected)
            {
                H2MouseReceiver[] objects = Globals.FindObjectsOfType<H2MouseReceiver>();

                foreach (H2MouseReceiver obj in objects)
                {
                    obj.Click(Input.mousePosition);
                }

                // Indexed loop over the live list; the position sent is the release-frame mouse
                // position with z dropped.
                for (int i = 0; i < observers.Count; ++i)
                {
                    observers[i].OnNext(Input.mousePosition);
                }

                if(receiverObjects != null)
                {
                    for(int i = 0; i < receiverObjects.Length; ++i)
                    {
                        if(receiverObjects[i] != null)
                        {
                            // Receivers without an OnTouch method are skipped silently.
                            receiverObjects[i].SendMessage("OnTouch", new Vector2(Input.mousePosition.x, Input.mousePosition.y), SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }

                Reload();
            }

            if(startDetected)
            {
                // Counted after the checks, so the press frame's delta is included in the next
                // release test.
                clickTimer += Time.deltaTime;
            }
    }

    private void Reload()
    {
        startDetected = endDetected = false;
        startPosition = endPosition = Vector2.zero;
        clickTimer = 0.0f;
    }

    public IDisposable Subscribe(IObserver<Vector2> observer)
    {
        observers.Add(observer);
        return new DisposeObserver(observers, observer);
    }


    /// <summary>
    /// Each access searches the scene and creates a new object only when none exists.
    /// </summary>
    public static MouseInputController instance
    {
        get
        {
            MouseInputController mirs = (MouseInputController)FindObjectOfType(typeof(MouseInputController));

            if (mirs == null)
            {
                GameObject objToSpawn = new GameObject("Mouse Input Controller");
                mirs = objToSpawn.AddComponent<MouseInputController>();
            }

            return mirs;
        }
    }
}

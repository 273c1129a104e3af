/*
 * Touch version of the drag component. While the game mode is Drag, one finger whose touch begins
 * on the object drags it, keeping the grab offset, until that finger lifts or is cancelled. On
 * lift, dropColliders are checked in array order, and the first one under the finger raises Drop.
 * With no hit, or on cancel, the object returns to the world position recorded at setup. Unlike
 * the mouse version, it sends no Drop message and has no local-position option.
 */
using UnityEngine;
public class TouchDraggableObject: DraggableObject
{
    #region Public Data Members
    public Camera worldCamera;
    [HideInInspector]
    public bool Enabled = true;
    public Collider[] dropColliders;
    public AudioClip take;
    public AudioClip drop;

    #endregion
    #region Private Data Members
    private AudioSource soundSource;
    private bool initialized;
    private Vector3 startPosition;
    private bool dragStarted;
    /// <summary>
    /// Id of the finger that started the drag; touches from other fingers are ignored until that
    /// drag ends.
    /// </summary>
    private int fingerId;
    private Vector3 offsetVector;
    private Vector3 previousPosition;
    #endregion

    #region Events
    public override event DropDelegate Drop;
    #endregion

    #region Private Methods
    private void Initialize()
    {
        startPosition = gameObject.transform.position;
        GameObject go = GameObject.FindGameObjectWithTag("soundsSource");
        if (go != null)
            soundSource = go.GetComponent<AudioSource>();
        if (worldCamera == null)
            worldCamera = Camera.main;
        initialized = true;
    }

    private void Start()
    {


    }
    #endregion

    #region Public Methods
    public Vector3 ConvertPosition(Camera cam, Vector2 mousePosition)
    {
        float z = gameObject.transform.position.z;
        Vector3 worldPoint = cam.ScreenToWorldPoint(mousePosition);
        return new Vector3(worldPoint.x, worldPoint.y, z);
    }

    private void Update()
    {
        if (!initialized) Initialize();
        if (Enabled && Globals.GetGameMode() == SearchHelper.SearchMode.Drag)
        {
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    // A new touch claims the drag only when none is in progress and it lands on
                    // this object.
                    if (touch.phase == TouchPhase.Began && !dragStarted)
                    {
                        string hit = Globals.GetObjectNameFromScreenPoint(worldCamera, touch.position); 
                        if (hit == gameObject.name)
                        {
                            dragStarted = true;
                            fingerId = touch.fingerId;
                            previousPosition = ConvertPosition(worldCamera, touch.position);
                            offsetVector = gameObject.transform.position - previousPosition;
                            if (soundSource != null && take != null)
                                soundSource.PlayOneShot(take);
                        }
                    }
                    // Stationary touches also reposition the object, which keeps it on the
                    // finger's point each frame.
                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        if (dragStarted && fingerId == touch.fingerId)
                        {
                            // Same depth-preserving offset as at drag start: grab 0.5 right of the
                            // pivot, and the pivot stays 0.5 left of the finger.
                            Vector3 sp = worldCamera.ScreenToWorldPoint(touch.position);
                            sp = new Vector3(sp.x, sp.y, gameObject.transform.position.z);
                            gameObject.transform.position = sp + offsetVector;
                        }
                    }
                    // A cancelled touch snaps back without any drop check.
                    if (touch.phase == TouchPhase.Canceled && dragStarted && fingerId == touch.fingerId)
                    {
                        dragStarted = false;
                        gameObject.transform.position = startPosition;
                    }
                    if (touch.phase == TouchPhase.Ended && dragStarted && fingerId == touch.fingerId)
                    {
                        dragStarted = false;

                       if (dropColliders == null)
                       {
                           gameObject.transform.position = startPosition;
                       }
                       else
                       {
                           print("collider length: " + dropColliders.Length);
                           for (int i = 0; i < dropColliders.Length; i++)
                           {
                               // The first collider in array order under the finger wins; its Drop
                               // handlers get this object and that collider.
                               if (Globals.NameExistInColliders(worldCamera, touch.position, dropColliders[i].gameObject.name))
                               {
                                   if (Drop != null)
                                   {
                                       // The drop sound plays only when Drop has subscribers.
                                       if (soundSource != null && drop != null)
                                           soundSource.PlayOneShot(drop);
                                       Drop(this, new DropEventArgs(this, dropColliders[i]));
                                   }
                                   else
                                       print("drop null");
                                   // Returning leaves the object at the drop point and skips the
                                   // remaining touches this frame.
                                   return;
                               }
                           }
                           gameObject.transform.position = startPosition;
                       }
                    }
                }
            }
        }
    }
    #endregion
}

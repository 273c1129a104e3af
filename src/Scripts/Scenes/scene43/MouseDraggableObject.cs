/*
 * Lets the mouse drag this object while the game mode is Drag. A Fire1 press over the object
 * starts a drag, and holding moves it while keeping the grab offset. On release, dropColliders are
 * checked in array order. The first one under the pointer raises Drop and sends a Drop message to
 * this object's components; with no hit, the object returns to startPosition. Setup runs lazily on
 * the first Update.
 */
using UnityEngine;


//доработаный класс DragableObject. Проверяет к какому из коллайдеров перетащен объект.
public class MouseDraggableObject: DraggableObject
{

    #region Public Data Members
    public Camera worldCamera;
    public AudioClip take;
    public AudioClip drop;
    [HideInInspector]
    public bool Enabled = true;
    public Collider[] dropColliders;
    public bool useLocalPosition;
    #endregion

    #region Private Data Members
    private bool dragStarted;
    /// <summary>
    /// Holds the world position taken at setup; with useLocalPosition it is replaced by the local
    /// position at each drag start.
    /// </summary>
    public Vector3 startPosition;
    private AudioSource soundSource;
    private bool initialized;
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
        // The object's own z is kept, so dragging never changes its depth.
        float z = gameObject.transform.position.z;
        Vector3 worldPoint = cam.ScreenToWorldPoint(mousePosition);
        return new Vector3(worldPoint.x, worldPoint.y, z);
    }

    private void Update()
    {
        if (!initialized) Initialize();
        if (Enabled && Globals.GetGameMode() == SearchHelper.SearchMode.Drag)
        {   
            if (Input.GetButtonDown("Fire1") && Globals.GetObjectNameFromScreenPoint(worldCamera, Input.mousePosition) == gameObject.name)
            {
                dragStarted = true;
                if (useLocalPosition)
                    startPosition = transform.localPosition;
                previousPosition = ConvertPosition(worldCamera, Input.mousePosition);
                // The offset keeps the grab point under the cursor. An object at (2,1) grabbed at
                // (2.5,1.2) gives offset (-0.5,-0.2), so a cursor at (4,3) puts the object at
                // (3.5,2.8).
                offsetVector = gameObject.transform.position - previousPosition;
                if (soundSource != null && take != null)
                    soundSource.PlayOneShot(take);
            }
            
            
            if (Input.GetButton("Fire1") && dragStarted)
            {
                Vector3 sp = worldCamera.ScreenToWorldPoint(Input.mousePosition);
                sp = new Vector3(sp.x, sp.y, gameObject.transform.position.z);
                gameObject.transform.position = sp + offsetVector;
            }
            if (Input.GetButtonUp("Fire1") && dragStarted)
            {
                dragStarted = false;             
               // Here the snap-back uses the world position even when useLocalPosition is set.
               if (dropColliders == null)
                {
                    gameObject.transform.position = startPosition;
                }
               else
               {
                   for (int i = 0; i < dropColliders.Length; i++)
                   {
                       if (Globals.NameExistInColliders(worldCamera, Input.mousePosition, dropColliders[i].gameObject.name))
                       {
                           // The drop sound plays only when Drop has subscribers.
                           if (Drop != null)
                           {
                               if (soundSource != null && drop != null)
                                   soundSource.PlayOneShot(drop);

                               Drop(this,new DropEventArgs(this, dropColliders[i]));
                           }
                           // The message goes out whether or not Drop has subscribers, and the
                           // return leaves the object where it was released.
                           SendMessage("Drop", dropColliders[i], SendMessageOptions.DontRequireReceiver);
                           return;
                       }
                       
                   }
                   // No drop collider was hit, so the object goes back in the same space its start
                   // was recorded in.
                   if (!useLocalPosition)
                       gameObject.transform.position = startPosition;
                   else
                       transform.localPosition = startPosition;
               }
            }
        }
    }
    #endregion
}

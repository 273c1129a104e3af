/*
 * Dial that the player drags around its centre in Roller mode, selecting one of ten number objects
 * by the dial's z angle. A press on the dial's own collider starts a drag. Each held frame rotates
 * the dial by the change in pointer direction and re-evaluates the active number, and the release
 * raises RollChnaged with the last args built. UpdateNumbers maps the angle to 36-degree sectors
 * and, on each sector change, plays a click sound and shows only that sector's number.
 */
using UnityEngine;

[AddComponentMenu("HG/Input/Mouse Roller")]
public class MouseRoller : MonoBehaviour
{
    public Camera worldCamera;

    /// <summary>
    /// Raised only on release after a drag, with the args from the latest number change.
    /// </summary>
    public event RollChangedDelegate RollChnaged;

    /// <summary>
    /// Indexed by sector 0 to 9, so ten entries are needed.
    /// </summary>
    public GameObject[] numbers;

    private bool rollStarted;

    

    private Vector2 previousDirection;
    private Vector2 currentDirection;
    private Vector2 centerPosition;
    /// <summary>
    /// Starts at 0, so a dial that begins in sector 0 leaves the numbers array untouched until it
    /// leaves that sector and returns.
    /// </summary>
    private int activeNumber = 0;

    public AudioClip changeNumberSound;
    public AudioSource source;

   

    void Start()
    {
        centerPosition = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);

        // Falls back to the main camera for hit tests and world conversion.
        if (worldCamera == null)
        {
            worldCamera = Camera.main;
        }

        UpdateNumbers();
    }

    private Vector2 ConvertMousePositionToDirection(Camera camera, Vector2 mousePosition)
    {
        // The result points from the pointer's world position to the dial centre; only x and y
        // matter for the in-plane rotation.
        Vector3 mp = camera.ScreenToWorldPoint(mousePosition);

        Vector3 result = gameObject.transform.position - mp;

        return new Vector2(result.x, result.y);   
    }

    void Update()
    {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Roller)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                // Only a press that hits this object's collider starts a drag.
                if (Globals.GetObjectNameFromScreenPoint(worldCamera, Input.mousePosition) == gameObject.name)
                {
                    rollStarted = true;
                    previousDirection = ConvertMousePositionToDirection(worldCamera, Input.mousePosition);
                }
            }

            if (Input.GetButton("Fire1"))
            {
                if (rollStarted)
                {
                    currentDirection = ConvertMousePositionToDirection(worldCamera, Input.mousePosition);


                    // Rotation taking last frame's direction to this one; for in-plane vectors its
                    // z component is the sine of half the turn, signed by direction.
                    Quaternion quat = Quaternion.FromToRotation(previousDirection, currentDirection);

                    float zRotationAmount = quat.z;
                    if (Mathf.Abs(zRotationAmount) > 15)
                    {
                        zRotationAmount = 15 * Mathf.Sign(zRotationAmount);
                    }
                    // Degrees applied are z times 60: a 10-degree pointer turn gives z of about
                    // 0.087, so the dial turns about 5.2 degrees.
                    gameObject.transform.Rotate(Vector3.forward, zRotationAmount * 60);

                    // Stored so the next frame measures only the new movement.
                    previousDirection = currentDirection;

                    UpdateNumbers();
                }
            }

            if (Input.GetButtonUp("Fire1"))
            {
                if (rollStarted && RollChnaged != null)
                {
                    // e holds the args from the last number change made while a subscriber
                    // existed.
                    RollChnaged(this, e);
                }

                rollStarted = false;
            }
        }
    }

    private void ActivateNumber(int ind)
    {
        if (numbers != null)
        {
            for (int i = 0; i < numbers.Length; ++i)
            {
                // Hides every number first so exactly one stays visible.
                numbers[i].SetActiveRecursively(false);
            }

            numbers[ind].SetActiveRecursively(true);
        }
    }

    RollChangedEventArgs e;

    private void UpdateNumbers()
    {
        // Euler z is in [0,360); each number owns a 36-degree sector centred on a multiple of 36.
        float angle = gameObject.transform.localRotation.eulerAngles.z;
        
        // Sector 0 wraps past 360, so it needs the OR test; angle 350 lands here.
        if (angle <= 18 || angle > 342)
        {
            if (activeNumber != 0)
            {
                if (RollChnaged != null)
                {
                    // Args and sound are made only when someone listens; the number still switches
                    // either way.
                    e = new RollChangedEventArgs(0);
                    if (source != null && changeNumberSound != null)
                    {
                        source.PlayOneShot(changeNumberSound);
                    }
                }

                activeNumber = 0;
                ActivateNumber(0);
            }
        }
        
        if (angle > 18 && angle <= 54 && activeNumber != 1)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(1);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 1;
            ActivateNumber(1);
        }
        
        if (angle > 54 && angle <= 90 && activeNumber != 2)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(2);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 2;
            ActivateNumber(2);
        }
        
        // Example: angle 100 is above 90 and at most 126, giving number 3.
        if (angle > 90 && angle <= 126 && activeNumber != 3)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(3);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 3;
            ActivateNumber(3);
        }
        
        if (angle > 126 && angle <= 162 && activeNumber != 4)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(4);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 4;
            ActivateNumber(4);
        }
        
        if (angle > 162 && angle <= 198 && activeNumber != 5)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(5);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 5;
            ActivateNumber(5);
        }
        
        if (angle > 198 && angle <= 234 && activeNumber != 6)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(6);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 6;
            ActivateNumber(6);
        }
        
        if (angle > 234 && angle <= 270 && activeNumber != 7)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(7);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 7;
            ActivateNumber(7);
        }
        
        if (angle > 270 && angle <= 306 && activeNumber != 8)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(8);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 8;
            ActivateNumber(8);
        }
        
        // The upper bound 342 meets sector 0's lower bound, so every angle falls in exactly one
        // sector.
        if (angle > 306 && angle <= 342 && activeNumber != 9)
        {
            if (RollChnaged != null)
            {
                e = new RollChangedEventArgs(9);
                if (source != null && changeNumberSound != null)
                {
                    source.PlayOneShot(changeNumberSound);
                }
            }
            activeNumber = 9;
            ActivateNumber(9);
        }
    }

    /// <summary>
    /// Same conversion as for the mouse, for a touch position.
    /// </summary>
    private Vector2 ConvertTouchPosToDirection(Camera cam, Vector2 pos)
    {
        Vector3 mp = cam.ScreenToWorldPoint(pos);

        Vector3 result = gameObject.transform.position - mp;

        return new Vector2(result.x, result.y);
    }
}

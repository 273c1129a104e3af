/*
 * Lets the player rotate WindRozeRotater objects by dragging a finger, and loads the next level
 * when every one rests near its finalAngle. SetRoller picks the object to turn and activates
 * bigCollider. Update then turns it while game mode is Roller. Each finger release starts
 * AllInPositions, which checks all rotaters, waits waitTime and checks again before setting quest
 * value 500 and loading.
 */
using UnityEngine;
using System.Collections;

public class WindRozeGame : MonoBehaviour {

    public Camera worldCamera;
    public Collider bigCollider;

    private WindRozeRotater roller;
    private bool rollStarted = false;

    public float waitTime = 5f;
    public string nextLevel;
    public UIPanel endScenePanelPrefab;

    public void SetRoller(WindRozeRotater rotater)
    {
        roller = rotater;
        bigCollider.gameObject.SetActiveRecursively(true);
    }

    private Vector3 previousDirection;
    private Vector3 currentDirection;

    private float totalRotation = 0;

    void Update()
    {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Roller && roller != null &&
            Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                // Only finger 0 is tracked, and a drag starts only when it touches down over
                // bigCollider.
                if (touch.phase == TouchPhase.Began && touch.fingerId == 0 && 
                    Globals.NameExistInColliders(worldCamera, touch.position, bigCollider.gameObject.name))
                {
                    rollStarted = true;
                    previousDirection = ConvertTouchPosToDirection(worldCamera, touch.position);
                }

                if (touch.phase == TouchPhase.Moved && rollStarted && touch.fingerId == 0)
                {
                    currentDirection = ConvertTouchPosToDirection(worldCamera, touch.position);
                    // The step is the z component of the rotation from the previous to the current
                    // direction, limited in size to 15 and scaled by 60 before it turns the roller
                    // about z.
                    float additionalAngle = Quaternion.FromToRotation(previousDirection, currentDirection).z;
                    if (Mathf.Abs(additionalAngle) > 15) additionalAngle = 15 * Mathf.Sign(additionalAngle);
                    roller.gameObject.transform.Rotate(new Vector3(0, 0, 1), additionalAngle * 60f);
                    totalRotation += additionalAngle;
                    previousDirection = currentDirection;
                }

                // Every release of finger 0 starts a separate check, so several may be waiting at
                // once.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (touch.fingerId == 0)
                    {
                        rollStarted = false;
                        StartCoroutine(AllInPositions());                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Example of the angle test: a local z rotation of -30 degrees becomes 330, and with
    /// finalAngle 320 the difference of 10 is within 15, so that rotater passes. Any rotater off by
    /// more than 15 ends the check before the wait.
    /// </summary>
    private IEnumerator AllInPositions()
    {
        print("all in positions called");
        bool allInPositions = true;
        
        WindRozeRotater[] rotaters = FindObjectsOfType(typeof(WindRozeRotater)) as WindRozeRotater [];
        
        for (int i = 0; i < rotaters.Length; i++)
        {
            float rot = rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z*Mathf.Rad2Deg % 360;
            if (rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg < 0)
            {
                rot = rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg + 360f;
            }
            if (Mathf.Abs(rot - rotaters[i].finalAngle) > 15)
            {
                allInPositions = false;
                break;
            }
        }
        if (!allInPositions) yield break;

        
        // The second pass repeats the test after waitTime, so a rotater moved away during the wait
        // cancels the load.
        yield return new WaitForSeconds(waitTime);

        allInPositions = true;
        for (int i = 0; i < rotaters.Length; i++)
        {
            float rot = rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg % 360;
            if (rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg < 0)
            {
                rot = rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg + 360f;
            }
            if (Mathf.Abs(rot - rotaters[i].finalAngle) > 15)
            {
                allInPositions = false;
                break;
            }
        }

        // Quest.Set(500) comes before the load, and a check that finds 500 already set does not
        // load again, which matters when several checks are pending.
        if (allInPositions && Quest.Get() != 500)
        {

            Quest.Set(500);
            
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
    }

    /// <summary>
    /// Searches the scene on each access and creates a "Wind Roze Game" object when none exists.
    /// </summary>
    public static WindRozeGame Instance
    {
        get
        {
            WindRozeGame gameController = FindObjectOfType(typeof(WindRozeGame)) as WindRozeGame;
            if (gameController == null)
            {
                GameObject gameObject = new GameObject("Wind Roze Game");
                gameController = gameObject.AddComponent<WindRozeGame>();
            }
            return gameController;
        }
    }

    /// <summary>
    /// Returns the x and y of the vector from the touch's world point to the roller's position. The
    /// change between successive directions drives the rotation in Update.
    /// </summary>
    Vector2 ConvertTouchPosToDirection(Camera cam, Vector2 pos)
    {
        Vector3 screenPoint = cam.ScreenToWorldPoint(pos);
        Vector3 direction = roller.gameObject.transform.position - screenPoint;
        return new Vector2(direction.x, direction.y);
    }
    
}

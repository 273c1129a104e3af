/*
 * Drives the dial puzzle in Roller mode. After a WindRozeRotater hands itself over through
 * SetRoller, a press on bigCollider starts a drag. Each frame the button is held, the roller turns
 * by the change in pointer direction around its centre. Release runs AllInPositions. The puzzle is
 * solved only when every dial's z angle is within 15 degrees of its finalAngle, both at release
 * and again waitTime seconds later. It then sets stage 500, removes inventory item n4 if present
 * and moves to nextLevel.
 */
using UnityEngine;
using System.Collections;

public class WindRozeGameMouse : MonoBehaviour
{
    public Camera worldCamera;
    public Collider bigCollider;

    WindRozeRotater roller;
    bool rollStarted = false;
    Vector3 previousDirection;
    Vector3 currentDirection;
    float totalRotation = 0f;

    public string nextLevel;

    public UIPanel endScenePanelPrefab;

    public float waitTime = 5f;

    /// <summary>
    /// Converts each dial's z angle from radians to degrees. Negative values get 360 added, so -30
    /// becomes 330, before the comparison with finalAngle. Any dial more than 15 degrees off ends
    /// the check.
    /// </summary>
    IEnumerator AllInPositions()
    {
        print ("all in positions called");
        bool allInPositions = true;
        WindRozeRotater[] rotaters = FindObjectsOfType (typeof(WindRozeRotater)) as WindRozeRotater[];

        for (int i=0; i<rotaters.Length; i++)
        {
            float rot = rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg % 360;
            if (rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg < 0)
            {
                rot = rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg + 360;
            }
            
            if (Mathf.Abs (rot-rotaters[i].finalAngle) > 15f)
            {
                allInPositions = false;
                break;
            }
        }

        if (!allInPositions)
            yield break;

        // Checks again after the wait, so a dial turned during the delay cancels the finish. Each
        // release starts its own coroutine, and the stage-500 test keeps overlapping coroutines
        // from triggering the level change more than once.
        yield return new WaitForSeconds (waitTime);
        allInPositions = true;
        for (int i=0; i<rotaters.Length; i++)
        {
            float rot = rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg % 360;
            if (rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg < 0)
            {
                rot = rotaters[i].gameObject.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg + 360;
            }
            
            if (Mathf.Abs (rot-rotaters[i].finalAngle) > 15f)
            {
                allInPositions = false;
                break;
            }
        }

        if (allInPositions && Quest.Get() != 500)
        {
            Quest.Set (500);
            if (H2Inventory.Instance.ContainsId("n4"))
                H2Inventory.Instance.RemoveInventoryElement("n4");

            scn_controller.ControllerInstance.GoToLevel(nextLevel,endScenePanelPrefab);
        }
    }

    /// <summary>
    /// Enabling bigCollider is what lets a press start a drag in Update.
    /// </summary>
    public void SetRoller (WindRozeRotater rotater)
    {
        roller = rotater;
        bigCollider.gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Same lookup-or-create pattern as CellGrid.Instance, so the result is never null.
    /// </summary>
    public static WindRozeGameMouse Instance
    {
        get
        {
            WindRozeGameMouse sr = FindObjectOfType(typeof(WindRozeGameMouse)) as WindRozeGameMouse;
            if (!sr)
            {
                GameObject go = new GameObject("Wind Roze Game");
                sr = go.AddComponent<WindRozeGameMouse>();
            }
            return sr;
        }
    }

	void Update ()
    {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Roller && roller != null)
            {
            if (Input.GetButtonDown ("Fire1"))
            {
                if (Globals.NameExistInColliders (worldCamera, Input.mousePosition, bigCollider.gameObject.name))
                {
                    rollStarted = true;
                    previousDirection = ConvertMousePositionToDirection (worldCamera, Input.mousePosition);
                }
            }

            if (Input.GetButton ("Fire1") && rollStarted)
            {
                currentDirection = ConvertMousePositionToDirection (worldCamera,Input.mousePosition);
                
                // For a turn in the plane, the rotation's axis is plus or minus z. Its z component
                // is then the sine of half the turn, carrying the sign. For example, a 6-degree
                // turn gives about 0.052, and times 60 that is about 3.1 degrees applied to the
                // roller.
                Quaternion fromToRotation = Quaternion.FromToRotation (previousDirection, currentDirection);
                
                float angleSign = fromToRotation.z;
                
                if (Mathf.Abs (angleSign) > 15f)
                {
                    angleSign = 15f * Mathf.Sign (angleSign);
                }
          
                roller.gameObject.transform.Rotate (new Vector3 (0,0,1),angleSign*60);

                totalRotation += angleSign;
                // Moving the reference forward each frame makes every step measure only that
                // frame's movement.
                previousDirection = currentDirection;
            }

            if (Input.GetButtonUp ("Fire1"))
            {
                rollStarted = false;
                StartCoroutine(AllInPositions());
            }
        }
	}

    /// <summary>
    /// Returns the vector from the pointer's world point to the roller's centre, keeping only x and
    /// y.
    /// </summary>
    Vector2 ConvertMousePositionToDirection (Camera cam, Vector2 pos)
    {
        Vector3 v = cam.ScreenToWorldPoint (pos);
        Vector3 dir = roller.gameObject.transform.position - v;
        return new Vector2 (dir.x,dir.y);
    }
}

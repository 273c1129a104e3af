/*
 * A rotatable dial that responds to clicks in Roller mode. Clicking its own child collider tints
 * it light grey and registers it as the roller with both WindRozeGame and WindRozeGameMouse.
 * Clicking elsewhere restores its original colour. An active dial keeps its tint unless the click
 * lands on another dial's collider.
 */
using UnityEngine;

public class WindRozeRotater : MonoBehaviour,IObserver<Vector2>
{
    [HideInInspector]
    public bool activeRoller = false;
    public Camera worldCamera;
    public float finalAngle;

    bool initialized = false;

    Color sourceColor;

    void Initialize()
    {
        Globals.RegisterInput (this);

        if (worldCamera == null)
            worldCamera = Camera.main;

        // Renderer.material gives this dial its own material instance, so tinting one dial leaves
        // the others unchanged.
        sourceColor = GetComponent<MeshRenderer> ().material.color;

        initialized = true;
    }

	void Update ()
    {
        if (!initialized)
            Initialize ();
	}

    public void OnNext (Vector2 info)
    {
        if (Globals.GetGameMode () == SearchHelper.SearchMode.Roller)
        {
            if(Globals.GetObjectNameFromScreenPoint(worldCamera, info) == GetComponentInChildren<Collider>().gameObject.name)
            {
                GetComponent<MeshRenderer>().material.color = new Color (220/255f,220/255f,220/255f,1f);
                activeRoller = true;
                WindRozeGame.Instance.SetRoller (this);
                WindRozeGameMouse.Instance.SetRoller (this);
            }
            else
            {
                if (activeRoller)
                {
                    // Tests Input.mousePosition rather than info. activeRoller stays true after
                    // the click, so a selected dial remains selected until another dial is
                    // clicked.
                    if(ClickOnOtherWindRozeRotater(Input.mousePosition))
                    {
                        GetComponent<MeshRenderer>().material.color = sourceColor;
                        activeRoller = false;
                    }
                }
                else
                {
                    GetComponent<MeshRenderer> ().material.color = sourceColor;
                    activeRoller = false;
                }
            }
        }
    }

    public void OnCompleted ()
    {
    }

    public void OnError ()
    {
    }

    /// <summary>
    /// Compares the name under the point with each dial's child collider name, skipping a match
    /// with this dial's own collider name. Dials whose colliders share a name can't be told apart.
    /// </summary>
    public bool ClickOnOtherWindRozeRotater (Vector2 position)
    {
        WindRozeRotater[] rotaters = FindObjectsOfType (typeof(WindRozeRotater)) as WindRozeRotater[];
        
        for (int i=0; i<rotaters.Length; i++)
        {
            string name = rotaters[i].GetComponentInChildren<Collider>().gameObject.name;
            if (Globals.GetObjectNameFromScreenPoint(worldCamera, position) == name && name != GetComponentInChildren<Collider>().name)
                return true;
        }

        return false;
    }
}

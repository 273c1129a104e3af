using UnityEngine;

/// <summary>
/// Main class to transfer in and out panel
/// </summary>
public class HintPanel : MonoBehaviour, IObserver<Vector2>
{
    /// <summary>
    /// panel we are going to use this collider to check if mouse\touch 
    /// hit collider Object
    /// </summary>
    public Collider showPanelCollider;
    /// <summary>
    /// Set when the panel is brought forward, so the back transition plays only once per tap
    /// outside, not on every later tap.
    /// </summary>
    bool isVisible;

    void Start()
    {
        Globals.RegisterInput(this);
    }

    void Update()
    {

    }

    /// <summary>
    /// If player will touch panel, this method will hanle that.
    /// </summary>
    /// <param name="pos"></param>
    public void OnTouches(Vector2 pos)
    {
        // Matching is by object name, so any object sharing the collider's name also opens the
        // panel.
        if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == showPanelCollider.gameObject.name)
        {
            // In menu mode a tap on the collider leaves the panel where it is.
            if (Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
            {
                gameObject.GetComponent<UIPanel>().StartTransition("Bring In Forward");
                isVisible = true;
            }
        }
        else
        {
            if (isVisible)
            {
                isVisible = false;
                gameObject.GetComponent<UIPanel>().StartTransition("Bring In Back");
            }
        }
    }

    public void OnNext(Vector2 info)
    {
        OnTouches(info);
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}

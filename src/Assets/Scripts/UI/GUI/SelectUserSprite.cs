/*
 * Moves this marker between preset local positions when a touch ray hits one of the listed
 * colliders, then raises PositionChanged with the new and previous index; colliders[j] pairs with
 * positions[j].
 */
using UnityEngine;

public class SelectUserSprite : MonoBehaviour
{
    public Collider[] colliders;
    public Vector3[] positions;
    public int selectedPosition;


    #region Unity's Methods


    public event PositionChangedDelegate PositionChanged;

    // Use this for initialization
    private void Start()
    {
        // Needs at least one entry in positions; the marker starts at index 0.
        gameObject.transform.localPosition = positions[0];
        selectedPosition = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        TouchHandler();
    }

    #endregion

    private void TouchHandler()
    {
        if (Input.touchCount > 0)
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
                {
                    //Create Ray
                    var ray = Camera.main.ScreenPointToRay(touch.position);
                    // Make RaycastHit Array
                    var rayhit = Physics.RaycastAll(ray);
                    // Fire Raycast
                    for (var i = 0; i < rayhit.Length; ++i)
                    {
                        for (var j = 0; j < colliders.Length; ++j)
                        {
                            // Hits are matched by game object name, not by collider reference, so
                            // any object sharing a listed name also counts.
                            if (rayhit[i].collider.gameObject.name == colliders[j].gameObject.name)
                            {
                                gameObject.transform.localPosition = positions[j];
                                var e = new PositionChangedEventArgs(j, selectedPosition);
                                // Every matching hit in a frame moves the marker and raises the
                                // event, even when j equals the current index; the last match
                                // wins.
                                selectedPosition = j;
                                if (PositionChanged != null)
                                    PositionChanged(this, e);
                            }
                        }
                    }
                }
            }
        }
    }
}

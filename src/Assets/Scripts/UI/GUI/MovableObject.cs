/*
 * Holds per-object state for tilt-driven menu movement: Start records the start position, and the
 * object exposes its distance from it, a sign taken from depth and the angle of its drift. Another
 * component moves it and calls UpdateSpeed, so speed falls linearly as distance grows.
 */
using UnityEngine;

[AddComponentMenu("CGQuestGame/Main Menu/Movable object")]
public class MovableObject : MonoBehaviour
{
    public float CurrentSpeed = 15f;
    private float epsilon = 0.001f;
    public float MaximumDistanceFromStartPosition = 50f;
    public float StartSpeed = 15f;

    public float StopAngle = 70f;
    private Vector3 startPosition;

    public Vector3 StartPosition
    {
        get { return startPosition; }
    }

    public int Sign
    {
        // Returns -1 for positive z and 1 otherwise, including z exactly 0.
        get
        {
            if (gameObject.transform.position.z > 0)
            {
                return -1;
            }
            return 1;
        }
    }

    public float DistanceFromStartPosition
    {
        get { return Vector3.Distance(gameObject.transform.position, startPosition); }
    }

    // Use this for initialization
    private void Start()
    {
        startPosition = gameObject.transform.position;
        CurrentSpeed = StartSpeed;
    }

    private Vector3 ReduceToXY(Vector3 vec)
    {
        return new Vector3(vec.x, vec.y, 0);
    }

    public float AngleWithDirection(Vector3 dir)
    {
        Vector3 reducedDir = ReduceToXY(dir);
        Vector3 myCurrentPosition = ReduceToXY(gameObject.transform.position);
        Vector3 myStartPos = ReduceToXY(startPosition);
        return Vector3.Angle(dir, myCurrentPosition - myStartPos);
    }

    public void UpdateSpeed()
    {
        // With StartSpeed 15 and maximum 50, a distance of 25 gives coefficient 0.5 and speed 7.5;
        // at 50 or beyond the coefficient is zero or negative, so the clamp below sets speed to 0.
        float squeezCoef = 1 - DistanceFromStartPosition / MaximumDistanceFromStartPosition;
        CurrentSpeed = StartSpeed * squeezCoef;
        if (CurrentSpeed < epsilon)
        {
            CurrentSpeed = 0;
        }
    }
}

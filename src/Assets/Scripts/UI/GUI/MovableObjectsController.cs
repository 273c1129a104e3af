/*
 * Each frame moves every MovableObject found at start along the device tilt, turned a quarter turn
 * in the XY plane and flipped by the object's Sign, at a speed that resets or shrinks with
 * distance.
 */
using UnityEngine;

[AddComponentMenu("CGQuestGame/Main Menu/Movable objects controller")]
public class MovableObjectsController : MonoBehaviour
{
    private float accFactor = 1f;
    private float eps = 0.001f;
    private MovableObject[] movableObjects;

    #region Unity's Methods

    // Use this for initialization
    private void Start()
    {
        movableObjects = FindObjectsOfType(typeof(MovableObject)) as MovableObject[];
        if (movableObjects == null)
        {
            Debug.Log("MovableObjectsController: Movable objects is null");
        }
    }

    // Update is called once per frame
    private void Update()
    {
        for (var i = 0; i < movableObjects.Length; ++i)
        {
            var move = new Vector3(-Input.acceleration.x, -Input.acceleration.y, 0).normalized *
                       (movableObjects[i].Sign * Time.deltaTime);
            // Maps (x, y) to (y, -x), turning the tilt vector 90 degrees.
            move = new Vector3(move.y, -move.x, move.z);
            // Beyond StopAngle from the way the object has drifted, full StartSpeed applies;
            // otherwise speed shrinks with distance from start.
            if (movableObjects[i].AngleWithDirection(move) > movableObjects[i].StopAngle)
            {
                movableObjects[i].CurrentSpeed = movableObjects[i].StartSpeed;
            }
            else
            {
                movableObjects[i].UpdateSpeed();
            }
            move *= movableObjects[i].CurrentSpeed;
            movableObjects[i].gameObject.transform.Translate(move);
        }
    }

    #endregion
}

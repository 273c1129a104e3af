/*
 * Slides the object in the XY plane each frame along the device tilt, with the accelerometer's
 * axes swapped. It then clamps the object to a box of plus or minus horzDistance and vertDistance
 * around its start position.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    public float horzDistance = 100.0f; //CENTER - +100 || -100
    public float horzSpeed = 20.0f;
    public float vertDistance = 50.0f; //CENTER - +50 || -50
    public float vertSpeed = 10.0f;

    private Vector3 startPos;
    public float xspeed;
    public float yspeed;

    // Use this for initialization
    private void Start()
    {
        startPos = gameObject.transform.position;
    }

    // Update is called once per frame
    private void Update()
    {
        // Tilt y drives horizontal motion and tilt x drives vertical motion.
        Vector3 accelaration = new Vector3(Input.acceleration.y, Input.acceleration.x, 0);

        // Normalizing makes speed depend only on the direction of tilt, not on how far the device
        // is tilted, so motion per second stays within horzSpeed across and vertSpeed up or down.
        accelaration.Normalize();
        gameObject.transform.position += new Vector3(accelaration.x * horzSpeed * Time.deltaTime,
                                                     accelaration.y * vertSpeed * Time.deltaTime, 0);

        // With start x 0 and horzDistance 100, an object pushed to x 103 is set back to 100; z is
        // kept.
        if (gameObject.transform.position.x > startPos.x + horzDistance)
        {
            gameObject.transform.position = new Vector3(startPos.x + horzDistance, gameObject.transform.position.y,
                                                        gameObject.transform.position.z);
        }

        if (gameObject.transform.position.x < startPos.x - horzDistance)
        {
            gameObject.transform.position = new Vector3(startPos.x - horzDistance, gameObject.transform.position.y,
                                                        gameObject.transform.position.z);
        }

        if (gameObject.transform.position.y > startPos.y + vertDistance)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, startPos.y + vertDistance,
                                                        gameObject.transform.position.z);
        }

        if (gameObject.transform.position.y < startPos.y - vertDistance)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, startPos.y - vertDistance,
                                                        gameObject.transform.position.z);
        }
    }
}

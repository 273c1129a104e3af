/*
 * Moves this camera sideways according to the screen aspect ratio and sets its orthographic size
 * to 383, in both Awake and SetToStart. An aspect within 0.1 of 1024/768 puts x at 0, one within
 * 0.1 of 480/320 puts x at 62.5, and any other aspect leaves the position unchanged.
 */
using UnityEngine;

[AddComponentMenu("HG/Camera Positioner")]
public class CameraPositioner : MonoBehaviour
{
	private float realAspect;
	private float eps = 0.1f;
	private float ipadAspect = 1024.0f / 768.0f;
	private float iphoneAspect = 480.0f / 320.0f;

	public bool IsIPad()
	{
		if (Mathf.Abs(realAspect - ipadAspect) < eps)
			return true;

		return false;
	}

	public bool IsIPhone()
	{
		if (Mathf.Abs(realAspect - iphoneAspect) < eps)
			return true;

		return false;
	}

	void Awake()
	{
		// The two ranges overlap between 1.4 and about 1.433; IsIPad is tested first, so 1.42
		// counts as iPad, while 16:9 (1.78) matches neither.
		realAspect = (float)Screen.width / (float)Screen.height;

		if (IsIPad())
			gameObject.transform.position = new Vector3(0, 0, gameObject.transform.position.z);
		else
		if (IsIPhone())
			gameObject.transform.position = new Vector3(62.5f, 0, gameObject.transform.position.z);
	}

	void Start()
	{
		SetToStart();
	}

    public void SetToStart()
    {
        realAspect = (float)Screen.width / (float)Screen.height;

        if (IsIPad())
            gameObject.transform.position = new Vector3(0, 0, gameObject.transform.position.z);
        else
        if (IsIPhone())
            gameObject.transform.position = new Vector3(62.5f, 0, gameObject.transform.position.z);

        gameObject.GetComponent<Camera>().orthographicSize = 383;
    }
}

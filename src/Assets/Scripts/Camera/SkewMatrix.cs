using UnityEngine;

public class SkewMatrix : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var mat = new Matrix4x4();
		{
			mat.m10 = -2;
			mat.m01 = 2;
			mat.m02 = -1;
			mat.m20 = 1;
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

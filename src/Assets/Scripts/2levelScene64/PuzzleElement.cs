using UnityEngine;

public class PuzzleElement : MonoBehaviour {

    public Vector3 finalPosition;

    [HideInInspector]
    public bool puzzled = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Moves the attached object 10 units per frame along X or Y while W, A, S or D is held.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Move : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		Vector3 moveVector = Vector3.zero;
		// Each key is checked separately, so opposing keys cancel out and diagonal pairs apply
		// both steps.
		if(Input.GetKey(KeyCode.A)){
			moveVector = new Vector3(-10,0,0);
			gameObject.transform.position += moveVector;
				   }
		if(Input.GetKey(KeyCode.D)){
			moveVector = new Vector3(10,0,0);
			gameObject.transform.position += moveVector;
				   }
		if(Input.GetKey(KeyCode.W)){
			moveVector = new Vector3(0,10,0);
			gameObject.transform.position += moveVector;
		}
		if(Input.GetKey(KeyCode.S)){
			moveVector = new Vector3(0,-10,0);
			gameObject.transform.position += moveVector;
		}
	
	}
}

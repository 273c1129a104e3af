/*
 * Grid slot whose occupancy fields WebObject updates when tiles move or swap.
 */
using UnityEngine;

[AddComponentMenu("H2/MG/Web Position")]
public class WebPosition : MonoBehaviour {
	
	// index
	public int index = 0;
	
	// empty
	public bool isEmpty = false;
	
	// current object
	public WebObject currentObject = null;
}

/*
 * Labyrinth node linked to a next node; on enable it ensures an Animation component that does not
 * autoplay.
 */
using UnityEngine;

[AddComponentMenu("H2/Utility/S67LabObject")]

public class S67LabObject : MonoBehaviour {
	public S67LabObject next;


	
	public void OnEnable() {
		if (!animation) {
			Animation a=gameObject.AddComponent<Animation>();
			a.playAutomatically=false;
		}
	}
}

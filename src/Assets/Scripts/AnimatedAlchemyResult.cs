/*
 * An empty component; AlchemyManager uses its transform as the merge result point.
 */
using UnityEngine;

[AddComponentMenu("H2/MG/Alchemy Result")]
public class AnimatedAlchemyResult : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}

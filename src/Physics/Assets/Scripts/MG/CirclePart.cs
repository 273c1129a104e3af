/*
 * Tags a circle piece with one of three colour types.
 */
using UnityEngine;

[AddComponentMenu("H2/MG/Circle Part")]
public class CirclePart : MonoBehaviour {

	public enum CircleType{
		Red,Green,Yellow
	}
	
	public CircleType type;
}

/*
 * Gives a GameObject a public name string, defaulting to "None".
 */
using UnityEngine;

public class SilhouetteObject : MonoBehaviour 
{
	public string name="None";
}

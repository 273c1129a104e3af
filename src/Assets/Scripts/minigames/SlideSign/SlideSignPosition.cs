/*
 * Marks an anchor point that signs slide to, identified by index.
 */
using UnityEngine;

public class SlideSignPosition : MonoBehaviour {

	public int index;
}

// Stand-in for EZ GUI's UISlider: Value in 0..1. Pressing or dragging on the slider's collider sets
// Value from the pointer's x across the collider's width (left edge 0, right edge 1, through the main
// camera) and calls the value-changed delegate when it changes; setting Value in code does not.
using UnityEngine;

public class UISlider : ControlBase
{
	[SerializeField]
	float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}

	protected override void OnPress() { FollowPointer(); }
	protected override void OnDragged() { FollowPointer(); }

	void FollowPointer()
	{
		Camera cam = Camera.main;
		if (cam == null) cam = (Camera)FindObjectOfType(typeof(Camera));
		if (cam == null) return;
		// the collider's left and right edges (a plain collider is a unit box around the object)
		Vector3 center = Vector3.zero, size = Vector3.one;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) { center = box.center; size = box.size; }
		float left = cam.WorldToScreenPoint(transform.TransformPoint(center - new Vector3(size.x * 0.5f, 0f, 0f))).x;
		float right = cam.WorldToScreenPoint(transform.TransformPoint(center + new Vector3(size.x * 0.5f, 0f, 0f))).x;
		if (Mathf.Approximately(left, right)) return;
		float v = Mathf.Clamp01((Input.mousePosition.x - left) / (right - left));
		if (Mathf.Approximately(v, value)) return;
		value = v;
		FireValueChanged();
	}
}

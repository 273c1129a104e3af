// Stand-in internals shared by the EZ GUI controls (UIButton, UIRadioBtn, UIStateToggleBtn, UISlider,
// UITextField, UIListItem): a control is a sprite on a GameObject with a collider; the engine stand-in
// sends it OnMouseDown/Drag/Up/UpAsButton when the pointer acts on that collider. A control that is
// disabled (component off, inactive, hidden by its panel, deleted) ignores the pointer. It keeps one
// value-changed delegate (SetValueChangedDelegate replaces it) and calls it with itself.
using UnityEngine;

public abstract class ControlBase : SpriteBase, IUIObject
{
	EZValueChangedDelegate changeDelegate;

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	protected void FireValueChanged()
	{
		if (changeDelegate != null) changeDelegate(this);
	}

	// Whether the control reacts to the pointer now.
	protected virtual bool Accepts
	{
		get { return enabled && gameObject.activeInHierarchy && !hidden && !deleted; }
	}

	protected virtual void OnPress() { }
	protected virtual void OnDragged() { }
	protected virtual void OnRelease() { }
	protected virtual void OnTap() { }

	void OnMouseDown() { if (Accepts) OnPress(); }
	void OnMouseDrag() { if (Accepts) OnDragged(); }
	void OnMouseUp() { if (Accepts) OnRelease(); }
	void OnMouseUpAsButton() { if (Accepts) OnTap(); }
}

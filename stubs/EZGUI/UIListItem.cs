// Stand-in for EZ GUI's UIListItem: a button that sits in a UIScrollList. It carries the caller's
// `data`, shows its text in a SpriteText among its children (if any), and reports the pointer's
// press/drag/release/tap to the input delegate of the UIScrollList it sits under as well as acting as a button.
using UnityEngine;

public class UIListItem : UIButton
{
	public object data;

	internal bool dragged;

	internal void SetText(string text)
	{
		SpriteText label = GetComponentInChildren<SpriteText>();
		if (label != null) label.Text = text;
	}

	protected override void OnPress()
	{
		dragged = false;
		Report(POINTER_INFO.INPUT_EVENT.PRESS);
	}

	protected override void OnDragged()
	{
		dragged = true;
		Report(POINTER_INFO.INPUT_EVENT.DRAG);
	}

	protected override void OnRelease()
	{
		Report(dragged ? POINTER_INFO.INPUT_EVENT.DRAG_END : POINTER_INFO.INPUT_EVENT.RELEASE);
		dragged = false;
	}

	protected override void OnTap()
	{
		base.OnTap();
		Report(POINTER_INFO.INPUT_EVENT.TAP);
	}

	void Report(POINTER_INFO.INPUT_EVENT evt)
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UIScrollList list = t.GetComponent<UIScrollList>();
			if (list != null) { list.Report(evt); return; }
		}
	}
}

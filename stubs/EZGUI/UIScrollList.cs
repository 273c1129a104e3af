// Stand-in for EZ GUI's UIScrollList: a list of UIListItems kept in order (CreateItem clones a
// prefab item under the list, below the items already there; RemoveItem takes one out and can
// destroy it), a scroll position in 0..1, and one input delegate (SetInputDelegate replaces it) told
// of the pointer on the list's items (press, drag, release or drag end, tap).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	internal readonly List<UIListItem> items = new List<UIListItem>();
	EZInputDelegate inputDelegate;
	float scrollPos;

	public float ScrollPosition
	{
		get { return scrollPos; }
		set { scrollPos = Mathf.Clamp01(value); }
	}

	public void ScrollListTo(float pos)
	{
		ScrollPosition = pos;
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public IUIObject CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		go.SetActiveRecursively(true);
		UIListItem item = go.GetComponent<UIListItem>();
		if (item == null) item = go.AddComponent<UIListItem>();
		item.SetText(text);
		// laid out top to bottom under the list, each item as high as its sprite
		float y = 0f;
		foreach (UIListItem other in items)
			if (other != null) y -= other.height;
		go.transform.localPosition = new Vector3(0f, y, 0f);
		items.Add(item);
		return item;
	}

	public void RemoveItem(IUIObject item, bool destroy)
	{
		UIListItem li = item as UIListItem;
		if (li == null) return;
		items.Remove(li);
		if (destroy) Destroy(li.gameObject);
		else li.transform.parent = null;
	}

	internal void Report(POINTER_INFO.INPUT_EVENT evt)
	{
		if (inputDelegate == null) return;
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		inputDelegate(ref ptr);
	}
}

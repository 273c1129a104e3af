// Stand-in for EZ GUI's UIPanelBase: a panel of controls and sprites that comes in and goes out
// through named transitions. StartTransition("Bring In Forward") shows the panel at once (activates
// its GameObject tree if it is inactive, and undoes an earlier hiding); "Bring In Back" (the game's way
// to take a panel away) and the "Dismiss ..." transitions hide it at once, leaving its GameObjects
// active (scripts on the panel keep running): its renderers and colliders in the tree are turned
// off and its sprites, labels and controls are marked hidden (so they ignore the pointer).
// The transition ends on a later frame (the next frame's update, run by a hidden helper object, so it
// ends even when the panel is inactive); then the delegate given to SetTempTransitionDelegate runs
// once and is cleared.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	EZTransitionDelegate tempDelegate;
	readonly List<Component> turnedOff = new List<Component>();

	public void SetTempTransitionDelegate(EZTransitionDelegate del)
	{
		tempDelegate = del;
	}

	public void StartTransition(string transName)
	{
		if (transName == "Bring In Back" || transName.StartsWith("Dismiss"))
			HideContents();
		else
			ShowContents();
		EZGUIRunner.Get().Begin(this);
	}

	// Called by the runner when the transition is over.
	internal void EndTransition()
	{
		EZTransitionDelegate del = tempDelegate;
		tempDelegate = null;
		if (del != null) del(this, new EZTransition());
	}

	void ShowContents()
	{
		if (!gameObject.activeInHierarchy) gameObject.SetActiveRecursively(true);
		foreach (Component c in turnedOff)
		{
			if (c == null) continue;
			if (c is Renderer) ((Renderer)c).enabled = true;
			else if (c is Collider) ((Collider)c).enabled = true;
		}
		turnedOff.Clear();
		SetHidden(false);
	}

	void HideContents()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
			if (r.enabled) { r.enabled = false; turnedOff.Add(r); }
		foreach (Collider c in GetComponentsInChildren<Collider>())
			if (c.enabled) { c.enabled = false; turnedOff.Add(c); }
		SetHidden(true);
	}

	void SetHidden(bool hide)
	{
		foreach (SpriteBase s in GetComponentsInChildren<SpriteBase>(true)) s.hidden = hide;
		foreach (SpriteText t in GetComponentsInChildren<SpriteText>(true)) t.hidden = hide;
	}
}

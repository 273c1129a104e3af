// Stand-in internals (no EZ GUI counterpart): a hidden helper on a DontDestroyOnLoad "EZGUI" object
// that ends panel transitions one frame after they start (the panel's own Update may not run: it can
// be inactive). Made on first use, and again after the engine stand-in was reset (StandIn.Reset
// forgets every object, the helper too, and with it the transitions it had pending).
using System.Collections.Generic;
using UnityEngine;

internal class EZGUIRunner : MonoBehaviour
{
	// panels in transition, with the frame their latest transition started in
	readonly List<UIPanelBase> panels = new List<UIPanelBase>();
	readonly List<int> startFrames = new List<int>();

	internal static EZGUIRunner Get()
	{
		// looked up in the live scene each time: after StandIn.Reset the old helper is gone from it
		EZGUIRunner runner = (EZGUIRunner)FindObjectOfType(typeof(EZGUIRunner));
		if (runner == null)
		{
			GameObject go = new GameObject("EZGUI");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<EZGUIRunner>();
		}
		return runner;
	}

	internal void Begin(UIPanelBase panel)
	{
		int i = panels.FindIndex(p => ReferenceEquals(p, panel));
		if (i >= 0) { panels.RemoveAt(i); startFrames.RemoveAt(i); }
		panels.Add(panel);
		startFrames.Add(Time.frameCount);
	}

	void Update()
	{
		var done = new List<UIPanelBase>();
		for (int i = panels.Count - 1; i >= 0; i--)
		{
			if (startFrames[i] >= Time.frameCount) continue;
			done.Insert(0, panels[i]);
			panels.RemoveAt(i);
			startFrames.RemoveAt(i);
		}
		foreach (UIPanelBase panel in done)
			if (panel != null) panel.EndTransition();
	}
}

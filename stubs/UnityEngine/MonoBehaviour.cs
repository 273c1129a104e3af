// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. Runs the script's engine
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, found by
// reflection, non-public too) at the points the StandIn frame loop defines, and owns coroutines
// (StartCoroutine) and delayed calls (Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Every live MonoBehaviour in creation order (the update order).
		internal static readonly List<MonoBehaviour> All = new List<MonoBehaviour>();
		// Awoken behaviours still waiting for Start.
		internal static readonly List<MonoBehaviour> StartQueue = new List<MonoBehaviour>();

		internal bool awoken, started;

		internal bool ActiveAndEnabled { get { return !destroyed && _enabled && go != null && go.activeInHierarchy && !go.IsAsset; } }

		internal override void OnAttached() { All.Add(this); }

		internal override void OnBecameActive()
		{
			if (go.IsAsset) return;
			if (!awoken)
			{
				awoken = true;
				StartQueue.Add(this);
				Messages.Call(this, "Awake");
				if (destroyed || !go.activeInHierarchy) return;
			}
			if (_enabled) Messages.Call(this, "OnEnable");
		}

		internal override void OnBecameInactive()
		{
			if (awoken && _enabled) Messages.Call(this, "OnDisable");
			Scheduler.StopAll(this);
		}

		internal override void OnEnabledChanged()
		{
			if (!awoken || go == null || !go.activeInHierarchy || go.IsAsset) return;
			Messages.Call(this, _enabled ? "OnEnable" : "OnDisable");
		}

		internal override void OnDestroyed()
		{
			Scheduler.StopAll(this);
			Scheduler.CancelInvokes(this);
			if (awoken) Messages.Call(this, "OnDestroy");
			All.Remove(this);
			StartQueue.Remove(this);
		}

		// Runs Start once (a Start returning IEnumerator runs as a coroutine).
		internal void RunStart()
		{
			started = true;
			object r = Messages.Call(this, "Start");
			IEnumerator e = r as IEnumerator;
			if (e != null) StartCoroutine(e);
		}

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (destroyed || go == null || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Scheduler.Start(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r;
			if (!Messages.TryCall(this, methodName, value, value != null, out r) || !(r is IEnumerator))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)r);
		}

		public void StopAllCoroutines() { Scheduler.StopAll(this); }

		// ---- delayed calls ----
		public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time); }

		public static void print(object message) { Debug.Log(message); }
	}
}

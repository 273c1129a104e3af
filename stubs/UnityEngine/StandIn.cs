// The host of the engine stand-in (no Unity counterpart: the player's side). Resets the engine state,
// runs frames in Unity's order, registers prefabs and scene builders, and records what the scripts
// did (log lines, exceptions, levels loaded, Quit). Other parts of the host live in StandInInput.cs
// and StandInAssets.cs (the partial hooks below).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class StandIn
	{
		internal enum Phase { Idle, Input, Start, Update, Coroutines, Animation, LateUpdate, GUI, EndOfFrame, Destroy }
		internal static Phase phase = Phase.Idle;

		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Action> levelBuilders = new Dictionary<string, Action>();

		/// <summary>Every Debug.Log / LogWarning / LogError / print line, in order ("Warning: ", "Error: " prefixed).</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Exceptions thrown by scripts inside engine calls (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Names of the levels loaded by Application.LoadLevel, in order.</summary>
		public static readonly List<string> LoadedLevels = new List<string>();
		public static bool QuitCalled { get; internal set; }
		/// <summary>Where Resources.Load looks for text files (default: Resources beside the app).</summary>
		public static string ResourcesDirectory = Path.Combine(AppContext.BaseDirectory, "Resources");

		static partial void ResetInput();
		static partial void ResetAssets();
		static partial void BeforeUpdate();
		static partial void AfterUpdate();
		static partial void BeginGUI();
		static partial void EndGUI();
		static partial void EndFrame();

		/// <summary>Forgets every object (old references then compare == null), prefab, level builder, pref,
		/// log line, loaded level and the clock.</summary>
		public static void Reset()
		{
			phase = Phase.Idle;
			// Old objects count as destroyed (== null), so statics that cached them start again.
			foreach (GameObject go in GameObject.All)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			GameObject.All.Clear();
			MonoBehaviour.All.Clear();
			MonoBehaviour.StartQueue.Clear();
			Object.PendingDestroy.Clear();
			Scheduler.Reset();
			Time.Reset();
			PlayerPrefs.DeleteAll();
			Application.Reset();
			prefabs.Clear();
			levelBuilders.Clear();
			Log.Clear();
			Exceptions.Clear();
			LoadedLevels.Clear();
			QuitCalled = false;
			ResetInput();
			ResetAssets();
		}

		/// <summary>Runs one frame of dt seconds: mouse events, Start, Update, coroutines and Invoke,
		/// animations, LateUpdate, OnGUI, WaitForEndOfFrame coroutines, pending Destroy and LoadLevel.</summary>
		public static void Frame(float dt = 1f / 30f)
		{
			if (phase != Phase.Idle) throw new InvalidOperationException("StandIn.Frame called from inside a frame");
			try
			{
				Time.Advance(dt);
				phase = Phase.Input;
				BeforeUpdate();
				phase = Phase.Start;
				RunStarts();
				// This loop never sends FixedUpdate, which Unity sends at its fixed timestep.
				phase = Phase.Update;
				ForEachBehaviour("Update");
				phase = Phase.Coroutines;
				Scheduler.RunDue();
				phase = Phase.Animation;
				AfterUpdate();
				phase = Phase.LateUpdate;
				ForEachBehaviour("LateUpdate");
				phase = Phase.GUI;
				BeginGUI();
				// OnGUI runs once a frame here; Unity calls it at least twice a frame (Layout,
				// then Repaint).
				ForEachBehaviour("OnGUI");
				EndGUI();
				phase = Phase.EndOfFrame;
				Scheduler.RunEndOfFrame();
				phase = Phase.Destroy;
				Object.DestroyPending();
				Application.LoadPending();
				Object.DestroyPending();
				EndFrame();
			}
			finally { phase = Phase.Idle; }
		}

		public static void Frames(int n, float dt = 1f / 30f)
		{
			for (int i = 0; i < n; i++) Frame(dt);
		}

		/// <summary>Runs as many frames of dt as make up seconds of real time (Time.time moves by less
		/// when Time.timeScale is below 1).</summary>
		public static void RunFor(float seconds, float dt = 1f / 30f)
		{
			Frames((int)Math.Ceiling(seconds / dt - 1e-3), dt);
		}

		/// <summary>What Resources.Load(name) returns. The prefab's tree leaves the scene: it gets no
		/// messages and no Find sees it; Instantiate makes live copies.</summary>
		public static void RegisterPrefab(string name, Object prefab)
		{
			AsPrefab(prefab);
			prefabs[name] = prefab;
		}

		/// <summary>Makes a GameObject tree (given by the GameObject or one of its components) a prefab
		/// asset: out of the scene, to be handed to Instantiate (e.g. through an inspector field).</summary>
		public static T AsPrefab<T>(T prefab) where T : Object
		{
			GameObject go = prefab as GameObject;
			if ((object)go == null && prefab is Component) go = ((Component)(Object)prefab).gameObject;
			if ((object)go != null) go.transform.root.gameObject.assetFlag = true;
			return prefab;
		}

		/// <summary>A new empty GameObject that is a prefab asset from the start: components added to it
		/// (or to children parented to it first) get no Awake; only their Instantiate copies run.</summary>
		public static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name);
			go.assetFlag = true;
			return go;
		}

		/// <summary>Code that builds the scene of a level; run by Application.LoadLevel(name) after the old
		/// scene is gone and before OnLevelWasLoaded.</summary>
		public static void RegisterLevel(string name, Action build) { levelBuilders[name] = build; }

		static void RunStarts()
		{
			bool ran = true;
			while (ran)
			{
				ran = false;
				foreach (MonoBehaviour mb in MonoBehaviour.StartQueue.ToArray())
				{
					if (mb.destroyed) { MonoBehaviour.StartQueue.Remove(mb); continue; }
					if (mb.started || !mb.ActiveAndEnabled) continue;
					MonoBehaviour.StartQueue.Remove(mb);
					mb.RunStart();
					ran = true;
				}
			}
		}

		static void ForEachBehaviour(string message)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.All.ToArray())
				if (mb.started && mb.ActiveAndEnabled && Messages.Has(mb, message))
					Messages.Call(mb, message);
		}

		internal static void AddLog(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Log.Add(line);
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			AddLog("Exception: ", e);
		}
	}
}

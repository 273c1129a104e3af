// Stand-in for UnityEngine.Application: LoadLevel(name) (at the end of the running frame, or at once
// outside a frame) destroys every scene object not kept by DontDestroyOnLoad, records the level
// (loadedLevelName, StandIn.LoadedLevels), runs the scene builder the host registered for that name
// (StandIn.RegisterLevel) and sends OnLevelWasLoaded(index) to the scripts. Quit is recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		internal static string pendingLevel;
		static readonly List<string> levelIndexes = new List<string>();

		public static string loadedLevelName { get; private set; }

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static void LoadLevel(string name)
		{
			if (StandIn.phase != StandIn.Phase.Idle) pendingLevel = name;
			else DoLoad(name);
		}

		public static void Quit()
		{
			StandIn.QuitCalled = true;
			foreach (MonoBehaviour mb in MonoBehaviour.All.ToArray())
				if (mb.awoken && !mb.destroyed) Messages.Call(mb, "OnApplicationQuit");
		}

		internal static void Reset()
		{
			pendingLevel = null;
			loadedLevelName = "";
			levelIndexes.Clear();
		}

		internal static void LoadPending()
		{
			while (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				DoLoad(name);
			}
		}

		static void DoLoad(string name)
		{
			foreach (GameObject go in GameObject.All.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad && !go.assetFlag)
					go.DestroyNow();
			loadedLevelName = name;
			int index = levelIndexes.IndexOf(name);
			if (index < 0) { index = levelIndexes.Count; levelIndexes.Add(name); }
			StandIn.LoadedLevels.Add(name);
			Action build;
			if (StandIn.levelBuilders.TryGetValue(name, out build)) build();
			foreach (MonoBehaviour mb in MonoBehaviour.All.ToArray())
				if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy)
					Messages.Call(mb, "OnLevelWasLoaded", index);
		}
	}
}

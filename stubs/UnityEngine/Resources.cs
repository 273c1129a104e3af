// Stand-in for UnityEngine.Resources: Load(name[, type]) returns the prefab the host registered under
// that name (StandIn.RegisterPrefab; its component of the asked type), else a TextAsset read from
// <app dir>/Resources/<name>.<any extension>, else for art types (textures, sounds, materials, fonts
// ...) a blank placeholder of the asked type, else null. FindObjectsOfTypeAll also sees inactive
// objects and prefabs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			Object prefab;
			if (StandIn.prefabs.TryGetValue(path, out prefab) && prefab)
			{
				if (type.IsInstanceOfType(prefab)) return prefab;
				GameObject go = prefab as GameObject ?? (prefab is Component ? ((Component)prefab).gameObject : null);
				if (go != null)
				{
					if (type == typeof(GameObject)) return go;
					if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
				}
				return null;
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(path);
				if (file != null)
					return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
			}
			if (type != typeof(Object) && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract
				&& !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(TextAsset)
				&& type.GetConstructor(Type.EmptyTypes) != null)
			{
				var placeholder = (Object)Activator.CreateInstance(type);
				placeholder.name = Path.GetFileName(path);
				return placeholder;
			}
			return null;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(StandIn.ResourcesDirectory, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				if (!f.EndsWith(".meta")) return f;
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in GameObject.All.ToArray())
			{
				if (go.destroyed) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return Object.TypedArray(type, found);
		}
	}
}

// Stand-in for UnityEngine.Object: base of every engine object. Keeps a name and a "destroyed" flag
// (a destroyed object compares == null and converts to false), Destroy at the end of the frame,
// DestroyImmediate, DontDestroyOnLoad, Instantiate (clones a GameObject tree, see Cloner) and the
// FindObject(s)OfType searches over the live scene (inactive objects skipped, typed arrays returned).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o)
		{
			if (o == null) return destroyed;
			Object ob = o as Object;
			return (object)ob != null && this == ob;
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// This stub writes the bare class name, as in "Cube (GameObject)", while Unity includes
		/// the namespace, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// ---- destroy ----
		internal static readonly List<Object> PendingDestroy = new List<Object>();

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (!PendingDestroy.Contains(obj)) PendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) { go.DestroyNow(); return; }
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'"); return; }
				c.gameObject.RemoveComponentNow(c);
				return;
			}
			obj.destroyed = true;
		}

		internal static void DestroyPending()
		{
			while (PendingDestroy.Count > 0)
			{
				Object[] list = PendingDestroy.ToArray();
				PendingDestroy.Clear();
				foreach (Object o in list) DestroyImmediate(o);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// ---- instantiate ----
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		// ---- find ----
		// Live components and GameObjects of the scene that are active in the hierarchy.
		internal static IEnumerable<Object> ActiveSceneObjects()
		{
			foreach (GameObject go in GameObject.All.ToArray())
			{
				if (go.destroyed || go.IsAsset || !go.activeInHierarchy) continue;
				yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed) yield return c;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in ActiveSceneObjects())
				if (type.IsInstanceOfType(o)) return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (Object o in ActiveSceneObjects())
				if (type.IsInstanceOfType(o)) found.Add(o);
			return TypedArray(type, found);
		}

		public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }

		internal static Object[] TypedArray(Type type, List<Object> items)
		{
			Type elem = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Array a = Array.CreateInstance(elem, items.Count);
			for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
			return (Object[])a;
		}
	}
}

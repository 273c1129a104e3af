// Stand-in internals for UnityEngine.Object.Instantiate: copies a GameObject subtree with its
// components. Component fields (public and private, inherited ones too) are copied; engine Objects
// that point into the copied subtree are pointed at their copies, other Objects are shared; arrays,
// lists and dictionaries get new containers; [Serializable] plain classes are copied; delegates are
// not copied (as Unity does not serialize them). Awake/OnEnable then run on the active copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original).gameObject;
			if (src == null)
			{
				Object copy = original.ShallowCopy();
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var p in pairs) p.Value.OnCloned(p.Key);
			root.name = src.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;

			var subtree = new List<GameObject>();
			GameObject.CollectSubtree(root, subtree);
			foreach (GameObject g in subtree)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (!c.destroyed) c.OnBecameActive();
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.SetActiveFlagRaw(src.activeSelf);
			Transform st = src.transform, t = g.transform;
			if (parent != null) t.AttachRaw(parent);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				g.components.Add(copy);
				copy.OnAttached();
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.children.ToArray())
				CloneTree(child.gameObject, t, map, pairs);
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			Behaviour sb = src as Behaviour;
			if (sb != null) ((Behaviour)dst)._enabled = sb._enabled;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
				&& t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Every instance field is copied, including private ones without
					// SerializeField and NonSerialized ones, unlike Unity, whose Instantiate
					// copies only the fields its serializer keeps and leaves the others as a new
					// instance sets them.
					f.SetValue(dst, Map(f.GetValue(src), map));
				}
			}
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Type || v is Delegate) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array na = (Array)a.Clone();
				map[v] = na;
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
			{
				Type def = t.GetGenericTypeDefinition();
				if (def == typeof(List<>))
				{
					var nl = (IList)Activator.CreateInstance(t);
					map[v] = nl;
					foreach (object o in (IList)v) nl.Add(Map(o, map));
					return nl;
				}
				// Dictionaries are copied entry by entry here, unlike Unity, whose serializer
				// skips Dictionary fields, so a cloned component there keeps whatever its own
				// initializer gives.
				if (def == typeof(Dictionary<,>))
				{
					var nd = (IDictionary)Activator.CreateInstance(t);
					map[v] = nd;
					foreach (DictionaryEntry e in (IDictionary)v) nd[Map(e.Key, map)] = Map(e.Value, map);
					return nd;
				}
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType
				&& (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(Flags))
						f.SetValue(copy, Map(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}
}

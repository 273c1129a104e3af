// Stand-in for UnityEngine.GameObject: a named node of the scene with a Transform and components,
// tag/layer, activation (own flag and hierarchy), component lookup and AddComponent (with
// RequireComponent; Awake at once on an active object, else on its first activation), SendMessage,
// the static Find/FindWithTag searches, and the old shortcut properties (collider, renderer, animation).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live GameObject (scene and prefab assets), in creation order.
		internal static readonly List<GameObject> All = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		Transform _transform;
		bool _activeSelf = true;
		internal bool dontDestroyOnLoad;
		internal bool assetFlag;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws a
		/// UnityException when a tag not defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted as a layer here, unlike Unity, whose layer setter logs an error for
		/// values outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			All.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		// A prefab asset (registered with StandIn.RegisterPrefab / StandIn.AsPrefab): not part of the scene.
		internal bool IsAsset { get { return _transform.root.gameObject.assetFlag; } }

		// ---- activation ----
		public bool activeSelf { get { return _activeSelf; } }
		internal void SetActiveFlagRaw(bool value) { _activeSelf = value; }

		public bool activeInHierarchy
		{
			get
			{
				if (!_activeSelf) return false;
				Transform p = _transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		// Unity 3 property: reads the hierarchy state, writes the own flag.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			ChangeActive(() => _activeSelf = value);
		}

		public void SetActiveRecursively(bool state)
		{
			ChangeActive(() => SetFlagRecursively(this, state));
		}

		static void SetFlagRecursively(GameObject g, bool state)
		{
			g._activeSelf = state;
			foreach (Transform c in g._transform.children.ToArray()) SetFlagRecursively(c.gameObject, state);
		}

		// Applies a change of the active flags of this subtree, then tells the components whose
		// hierarchy state changed (OnDisable + coroutines stopped, or Awake/OnEnable).
		internal void ChangeActive(Action change)
		{
			var subtree = new List<GameObject>();
			CollectSubtree(this, subtree);
			var before = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].activeInHierarchy;
			change();
			for (int i = 0; i < subtree.Count; i++)
			{
				GameObject g = subtree[i];
				if (g.destroyed) continue;
				bool now = g.activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (c.destroyed) continue;
					if (now) c.OnBecameActive(); else c.OnBecameInactive();
				}
			}
		}

		internal static void CollectSubtree(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform c in g._transform.children) CollectSubtree(c.gameObject, into);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = FindType(className);
			if (t == null) { Debug.LogError("AddComponent: no script class named '" + className + "'"); return null; }
			return AddComponent(t);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return _transform;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (need != null && GetComponent(need) == null)
					{
						Type make = need;
						if (make.IsAbstract && make.Name == "Collider") make = FindType("BoxCollider");
						if (make != null && !make.IsAbstract) AddComponent(make);
					}
			var c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			return c;
		}

		internal void AttachComponent(Component c)
		{
			c.go = this;
			components.Add(c);
			c.OnAttached();
			if (activeInHierarchy && !IsAsset) c.OnBecameActive();
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		internal static Type FindType(string className)
		{
			Type t;
			if (typeCache.TryGetValue(className, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(className) ?? a.GetType("UnityEngine." + className);
				if (t != null && typeof(Component).IsAssignableFrom(t)) break;
				t = null;
			}
			typeCache[className] = t;
			return t;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T mine = GetComponent<T>();
			if (mine != null) return mine;
			foreach (Transform child in _transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in _transform.children)
				child.gameObject.CollectInChildren(list, includeInactive);
		}

		// Old shortcut properties.
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls the method (public or not, inherited too) named methodName on every MonoBehaviour of this
		// active object, with value as its argument if it takes one.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy && !destroyed)
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (Messages.Send(mb, methodName, value)) received = true;
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// ---- static searches (active scene objects only) ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] path = name.Trim('/').Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject go in All.ToArray())
			{
				if (go.destroyed || go.IsAsset || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go._transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == path[i];
				}
				if (ok && rooted && t.parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in All)
				if (!go.destroyed && !go.IsAsset && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, where Unity throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in All)
				if (!go.destroyed && !go.IsAsset && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		// ---- destruction ----
		internal void DestroyNow()
		{
			if (destroyed) return;
			var subtree = new List<GameObject>();
			CollectSubtree(this, subtree);
			foreach (GameObject g in subtree)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) if (!c.destroyed) c.OnBecameInactive();
			foreach (GameObject g in subtree)
				foreach (Component c in g.components.ToArray()) if (!c.destroyed) c.OnDestroyed();
			_transform.DetachFromParent();
			foreach (GameObject g in subtree)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				All.Remove(g);
			}
		}

		internal void RemoveComponentNow(Component c)
		{
			if (activeInHierarchy) c.OnBecameInactive();
			c.OnDestroyed();
			components.Remove(c);
			c.destroyed = true;
		}
	}
}

// Stand-in for UnityEngine.Component: something attached to a GameObject. Forwards name/tag,
// component lookup, SendMessage and the old shortcut properties to its GameObject. The internal
// virtual hooks are the engine's lifecycle points (other stand-in components may override them).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }

		public override string name
		{
			get { return go == null ? base.name : go.name; }
			set { if (go == null) base.name = value; else go.name = value; }
		}

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		// Engine hooks: added to a GameObject; its GameObject became active / inactive in the hierarchy
		// (also called once after adding when the object is active, and before destruction);
		// destroyed (after OnBecameInactive); cloned by Instantiate (fields already copied from original).
		internal virtual void OnAttached() { }
		internal virtual void OnBecameActive() { }
		internal virtual void OnBecameInactive() { }
		internal virtual void OnDestroyed() { }
		internal virtual void OnCloned(Component original) { }
	}
}

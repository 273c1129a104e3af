// Stand-in for UnityEngine.Transform: local position/rotation/scale relative to the parent, the world
// values derived from them, the parent/children hierarchy (Find by '/' path, GetChild, foreach) and
// the moves the scripts make (Translate, Rotate, RotateAround, TransformPoint, InverseTransformPoint).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		// ---- local ----
		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		// ---- world ----
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// Multiplies the local scales axis by axis and ignores rotations, while Unity derives
			// lossyScale from the whole world matrix, so under a rotated, non-uniformly scaled
			// parent the two differ.
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
			return _parent == null ? inParent : _parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// ---- moves ----
		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void Rotate(Vector3 axis, float angle)
		{
			_localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// Old form: turns about a world axis through the object's own position.
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		// ---- hierarchy ----
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (value == (object)_parent) return;
				for (Transform t = value; t != null; t = t._parent)
					if (t == (object)this) { Debug.LogError("Cannot make '" + name + "' a child of itself"); return; }
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				go.ChangeActive(() =>
				{
					DetachFromParent();
					_parent = value;
					if (value != null) value.children.Add(this);
				});
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		// Hierarchy link without keeping the world transform or notifying (used while cloning).
		internal void AttachRaw(Transform newParent)
		{
			_parent = newParent;
			newParent.children.Add(this);
		}

		internal void DetachFromParent()
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = null;
		}

		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// Child by name, or by a path of names separated by '/'; inactive children included.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}

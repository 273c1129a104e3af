// Stand-in for UnityEngine.Collider: a shape the pointer and Physics rays can hit. The plain Collider (e.g. added
// for [RequireComponent(typeof(Collider))]) is a unit box around the object, sized by its transform.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		// The box in the object's own space (center, size); BoxCollider overrides it.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		// World-space axis-aligned box around the local box (exact for rotations by multiples of 90°).
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c, s;
			LocalBox(out c, out s);
			Transform t = transform;
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(new Vector3(
					c.x + ((i & 1) == 0 ? -0.5f : 0.5f) * s.x,
					c.y + ((i & 2) == 0 ? -0.5f : 0.5f) * s.y,
					c.z + ((i & 4) == 0 ? -0.5f : 0.5f) * s.z));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}

		internal Vector3 WorldCenter()
		{
			Vector3 min, max;
			WorldBox(out min, out max);
			return (min + max) * 0.5f;
		}

		// Distance along the (normalized) ray to this collider's surface, if hit within maxDistance.
		internal virtual bool IntersectRay(Ray ray, float maxDistance, out float distance)
		{
			Vector3 min, max;
			WorldBox(out min, out max);
			Vector3 o = ray.origin, d = ray.direction;
			float t0 = 0f, t1 = maxDistance;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] - 1e-5f || o[i] > max[i] + 1e-5f)
						return false;
					continue;
				}
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				if (a > b) { float x = a; a = b; b = x; }
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, b);
				if (t0 > t1 + 1e-5f)
					return false;
			}
			distance = t0;
			return true;
		}
	}
}

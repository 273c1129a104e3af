// Stand-in for UnityEngine.Bounds: an axis-aligned box (center, extents) with ray intersection for the colliders.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }



		/// <summary>Slab test: true and the entry distance (0 when the origin is inside) when the ray hits the box.</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			distance = (float)Math.Max(0.0, tmin);
			return true;
		}

		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}
}

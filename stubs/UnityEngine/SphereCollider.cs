// Stand-in for UnityEngine.SphereCollider: a sphere (center, radius in the object's own space) for pointer and ray hits.
using System;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		Vector3 sphereCenter = Vector3.zero;
		float sphereRadius = 0.5f;

		public Vector3 center { get { return sphereCenter; } set { sphereCenter = value; } }
		public float radius { get { return sphereRadius; } set { sphereRadius = value; } }

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = sphereCenter;
			s = Vector3.one * (2f * sphereRadius);
		}

		internal override bool IntersectRay(Ray ray, float maxDistance, out float distance)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(sphereCenter);
			float r = Math.Max((t.TransformPoint(sphereCenter + new Vector3(sphereRadius, 0f, 0f)) - c).magnitude,
				Math.Max((t.TransformPoint(sphereCenter + new Vector3(0f, sphereRadius, 0f)) - c).magnitude,
					(t.TransformPoint(sphereCenter + new Vector3(0f, 0f, sphereRadius)) - c).magnitude));
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - (Vector3.Dot(oc, oc) - r * r);
			distance = 0f;
			if (disc < 0f)
				return false;
			float root = (float)Math.Sqrt(disc);
			if (-b + root < 0f)
				return false;
			// A ray that starts inside the sphere hits it at distance 0 here, while Unity's
			// Raycast does not detect colliders that contain its origin.
			distance = Math.Max(0f, -b - root);
			return distance <= maxDistance;
		}
	}
}

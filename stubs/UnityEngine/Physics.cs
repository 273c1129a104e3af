// Stand-in for UnityEngine.Physics: rays against the enabled colliders of active objects (nearest first).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Every layer but 2 ("Ignore Raycast").
		internal const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(ray, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, distance, layerMask).ToArray();
		}

		// All hits sorted by distance (ties keep creation order).
		internal static List<RaycastHit> Cast(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				var c = (Collider)o;
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float d;
				// A collider around the ray's origin is hit at distance 0 here, unlike Unity,
				// whose rays miss colliders they start inside.
				if (c.IntersectRay(ray, distance, out d))
					hits.Add(new RaycastHit { col = c, dist = d, pt = ray.origin + ray.direction * d });
			}
			var sorted = new List<RaycastHit>();
			foreach (RaycastHit h in hits)
			{
				int i = sorted.Count;
				while (i > 0 && sorted[i - 1].dist > h.dist)
					i--;
				sorted.Insert(i, h);
			}
			return sorted;
		}
	}
}

// Stand-in for UnityEngine.BoxCollider: a box (center, size in the object's own space) for pointer and ray hits.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		Vector3 boxCenter = Vector3.zero, boxSize = Vector3.one;

		public Vector3 center { get { return boxCenter; } set { boxCenter = value; } }
		public Vector3 size { get { return boxSize; } set { boxSize = value; } }

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = boxCenter;
			s = boxSize;
		}
	}
}

// Stand-in for UnityEngine.RaycastHit: what Physics.Raycast/RaycastAll found.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider col;
		internal Vector3 pt;
		internal float dist;

		public Collider collider { get { return col; } }
		/// <summary>
		/// Always gives the collider's own transform, while Unity gives the hit Rigidbody's
		/// transform when there is one.
		/// </summary>
		public Transform transform { get { return col != null ? col.transform : null; } }
		public Vector3 point { get { return pt; } }
		public float distance { get { return dist; } }
	}
}

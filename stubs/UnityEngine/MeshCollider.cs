// Stand-in for UnityEngine.MeshCollider: no meshes here, so it is the unit box of the object (scaled by its transform).
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
	}
}

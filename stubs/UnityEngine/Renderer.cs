// Stand-in for UnityEngine.Renderer, MeshRenderer and MeshFilter. `material` is the renderer's own copy of the
// shared material, made on first use (a blank white material when none was set), as in the engine, so a clone's
// colour changes don't reach the original.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// No sharedMaterial, materials or bounds here, unlike Unity's Renderer.
	/// </summary>
	public class Renderer : Component
	{
		Material shared;
		bool isEnabled = true;

		// which Material this renderer owns: kept outside the fields so a cloned renderer makes its own copy
		static readonly ConditionalWeakTable<Renderer, Material> owned = new ConditionalWeakTable<Renderer, Material>();

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		public Material material
		{
			get
			{
				Material mine;
				if (shared != null && owned.TryGetValue(this, out mine) && ReferenceEquals(mine, shared)) return shared;
				shared = new Material(shared);
				owned.AddOrUpdate(this, shared);
				return shared;
			}
			set
			{
				shared = value;
				if (value == null) owned.Remove(this); else owned.AddOrUpdate(this, value);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component { }
}

// Stand-in for UnityEngine.Texture and Texture2D: blank placeholder images with a size (no pixels).
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Unity's Texture2D has no constructor without a size.
		/// </summary>
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}

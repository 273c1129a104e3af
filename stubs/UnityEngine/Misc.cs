// Stand-in for small UnityEngine components with no behaviour here: Light (spotAngle), ParticleEmitter
// (emit flag; Emit() counts the particles asked for, for the host to check), GUIText (text), GUITexture.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float spotAngle = 30f;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;

		/// <summary>Host/test side: how many particles Emit calls asked for so far.</summary>
		public int EmittedCount { get; private set; }

		public void Emit() { EmittedCount += 10; }
		public void Emit(int count) { EmittedCount += count; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour { }
}

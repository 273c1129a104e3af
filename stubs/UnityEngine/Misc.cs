// Stand-in for small UnityEngine components with no behaviour here: Light (spotAngle), ParticleEmitter
// (emit flag; Emit does nothing, there is no renderer), GUIText (text), GUITexture.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float spotAngle = 30f;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;

		public void Emit() { }
		public void Emit(int count) { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour { }
}

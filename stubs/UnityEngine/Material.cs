// Stand-in for UnityEngine.Material: named colours and textures (main colour "_Color", default white;
// main texture "_MainTex"). A placeholder asset: constructible blank (Resources.Load) or as a copy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }

		public Material(Material source)
		{
			if ((object)source == null) return;
			name = source.name;
			foreach (KeyValuePair<string, Color> kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Texture> kv in source.textures) textures[kv.Key] = kv.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}
}

// Stand-in for UnityEngine.TextAsset: a text file under Resources, as Resources.Load returns it.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}

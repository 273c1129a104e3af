// Stand-in for UnityEngine.GUI (immediate-mode GUI drawn in OnGUI) and GUIStyle. Nothing is drawn: GUI.Box
// records its text in StandIn.GUILabels; GUI.TextField returns StandIn.TypedGUIText when the host set it,
// plus the characters typed this frame (Input.inputString, '\b' erases one).
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public GUIStyle() { }
	}

	public static class GUI
	{
		internal static readonly List<string> drawnLabels = new List<string>();
		internal static string typedText;

		public static void Box(Rect position, string text) { drawnLabels.Add(text); }
		public static void Box(Rect position, string text, GUIStyle style) { drawnLabels.Add(text); }

		public static string TextField(Rect position, string text) { return Edit(text); }
		public static string TextField(Rect position, string text, GUIStyle style) { return Edit(text); }

		static string Edit(string text)
		{
			string s = typedText ?? text ?? "";
			foreach (char c in Input.inputString)
			{
				if (c == '\b') { if (s.Length > 0) s = s.Substring(0, s.Length - 1); }
				else if (c != '\n' && c != '\r') s += c;
			}
			return s;
		}

		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }

		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }

		internal static void Reset()
		{
			drawnLabels.Clear();
			typedText = null;
		}
	}
}

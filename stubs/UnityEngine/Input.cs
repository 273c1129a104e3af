// Stand-in for UnityEngine.Input: reads the pointer, keys, touches and tilt that the host set through
// StandIn (StandInInput.cs). "Down"/"Up" edges last one frame (cleared by StandIn's EndFrame hook).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static Vector3 mousePos;
		internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static Vector3 accel;
		internal static string typed = "";

		public static Vector3 mousePosition { get { return mousePos; } }

		// Read by the EZ GUI stand-in as well as by scripts.
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }

		// The only virtual button the scripts use is "Fire1", the left mouse button.
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && GetMouseButton(0); }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && GetMouseButtonUp(0); }

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		// Text typed this frame (StandIn.Type).
		public static string inputString { get { return typed; } }

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static Vector3 acceleration { get { return accel; } }
	}
}

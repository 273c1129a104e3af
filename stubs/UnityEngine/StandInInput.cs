// Stand-in for the player's input side (no Unity counterpart): the host sets the pointer, keys, touches and tilt
// that UnityEngine.Input reports, and each frame the engine sends OnMouseEnter/Over/Exit/Down/Drag/Up/UpAsButton
// to the GameObject of the collider under the pointer, as Unity does. Part of the host class StandIn (StandIn.cs).
using System;

namespace UnityEngine
{
	public static partial class StandIn
	{
		static Collider hovered, pressed;

		// ---- mouse ----

		// Moves the pointer and presses a button (0 = left = "Fire1"); the next Frame sees the press.
		public static void MouseDown(Vector2 screenPos, int button = 0)
		{
			Input.mousePos = screenPos;
			Input.mouseHeld[button] = true;
			Input.mouseDown[button] = true;
		}

		public static void MouseMove(Vector2 screenPos)
		{
			Input.mousePos = screenPos;
		}

		public static void MouseUp(Vector2 screenPos, int button = 0)
		{
			Input.mousePos = screenPos;
			Input.mouseHeld[button] = false;
			Input.mouseUp[button] = true;
		}

		// Press, a frame, release, a frame.
		public static void Click(Vector2 screenPos)
		{
			MouseDown(screenPos);
			Frame();
			MouseUp(screenPos);
			Frame();
		}

		// Press at from (a frame), move to to in steps (a frame each), release at to (a frame).
		public static void Drag(Vector2 from, Vector2 to, int steps = 5)
		{
			MouseDown(from);
			Frame();
			for (int i = 1; i <= steps; i++)
			{
				MouseMove(Vector2.Lerp(from, to, i / (float)steps));
				Frame();
			}
			MouseUp(to);
			Frame();
		}

		// ---- keys and text ----

		public static void KeyDown(KeyCode key)
		{
			// Unlike Unity, a key pressed here adds no character to Input.inputString; only Type
			// does that.
			Input.keysHeld.Add(key);
			Input.keysDown.Add(key);
		}

		public static void KeyUp(KeyCode key)
		{
			Input.keysHeld.Remove(key);
			Input.keysUp.Add(key);
		}

		// Down for a frame, then up for a frame.
		public static void PressKey(KeyCode key)
		{
			KeyDown(key);
			Frame();
			KeyUp(key);
			Frame();
		}

		// Input.inputString during the next frame.
		public static void Type(string text)
		{
			Input.typed = text ?? "";
		}

		// ---- touches (kept until ended; Began/Moved turn Stationary after a frame, Ended ones go) ----

		public static void TouchBegan(Vector2 screenPos, int fingerId = 0)
		{
			SetTouch(fingerId, screenPos, TouchPhase.Began, false);
		}

		public static void TouchMoved(Vector2 screenPos, int fingerId = 0)
		{
			SetTouch(fingerId, screenPos, TouchPhase.Moved, true);
		}

		public static void TouchEnded(Vector2 screenPos, int fingerId = 0)
		{
			SetTouch(fingerId, screenPos, TouchPhase.Ended, true);
		}

		// Began (a frame), Ended (a frame).
		public static void Tap(Vector2 screenPos, int fingerId = 0)
		{
			TouchBegan(screenPos, fingerId);
			Frame();
			TouchEnded(screenPos, fingerId);
			Frame();
		}

		// Began at from (a frame), Moved in steps (a frame each), Ended at to (a frame).
		public static void TouchDrag(Vector2 from, Vector2 to, int steps = 5, int fingerId = 0)
		{
			TouchBegan(from, fingerId);
			Frame();
			for (int i = 1; i <= steps; i++)
			{
				TouchMoved(Vector2.Lerp(from, to, i / (float)steps), fingerId);
				Frame();
			}
			TouchEnded(to, fingerId);
			Frame();
		}

		static void SetTouch(int fingerId, Vector2 pos, TouchPhase phase, bool keepDelta)
		{
			int i = Input.touchList.FindIndex(t => t.finger == fingerId);
			var touch = new Touch { finger = fingerId, pos = pos, ph = phase };
			if (i < 0)
				Input.touchList.Add(touch);
			else
			{
				if (keepDelta)
					touch.delta = pos - Input.touchList[i].pos;
				Input.touchList[i] = touch;
			}
		}

		// ---- tilt ----

		public static void SetAcceleration(Vector3 acceleration)
		{
			Input.accel = acceleration;
		}

		// ---- where to click ----

		// Screen point of the object's collider centre (else its position), through cam; without cam, through
		// Camera.main if it sees the object's layer on screen, else the front-most camera that does.
		public static Vector2 ScreenPointOf(GameObject go, Camera cam = null)
		{
			Collider col = go.GetComponent<Collider>();
			Vector3 world = col != null ? col.WorldCenter() : go.transform.position;
			if (cam == null)
			{
				var cams = Camera.Enabled();
				Camera main = Camera.main;
				if (main != null)
					cams.Insert(0, main);
				foreach (Camera c in cams)
				{
					Vector3 s = c.WorldToScreenPoint(world);
					if ((c.cullingMask & (1 << go.layer)) != 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height)
						return s;
				}
				cam = main;
				if (cam == null)
					throw new InvalidOperationException("ScreenPointOf(" + go.name + "): no enabled camera");
			}
			return cam.WorldToScreenPoint(world);
		}

		// ---- engine hooks ----

		static partial void ResetInput()
		{
			Input.mousePos = Vector3.zero;
			for (int b = 0; b < 3; b++)
				Input.mouseHeld[b] = Input.mouseDown[b] = Input.mouseUp[b] = false;
			Input.keysHeld.Clear();
			Input.keysDown.Clear();
			Input.keysUp.Clear();
			Input.touchList.Clear();
			Input.accel = Vector3.zero;
			Input.typed = "";
			hovered = pressed = null;
		}

		// Mouse events, before Update (the left button only, as in Unity).
		static partial void BeforeUpdate()
		{
			// Touches never drive these mouse events here; Unity by default also sends them for
			// touches (Input.simulateMouseWithTouches).
			Collider hit = ColliderUnderPointer(Input.mousePos);
			if (Input.mouseDown[0])
			{
				pressed = hit;
				Send(pressed, "OnMouseDown");
			}
			if (!Input.mouseHeld[0])
			{
				if (pressed != null)
				{
					Collider was = pressed;
					pressed = null;
					Send(was, "OnMouseUp");
					if (was == hit)
						Send(was, "OnMouseUpAsButton");
				}
				pressed = null;
			}
			else if (!Input.mouseDown[0] && pressed != null)
				Send(pressed, "OnMouseDrag");

			if (hit != hovered)
			{
				Collider was = hovered;
				hovered = hit;
				Send(was, "OnMouseExit");
				Send(hit, "OnMouseEnter");
			}
			Send(hit, "OnMouseOver");
		}

		static partial void EndFrame()
		{
			for (int b = 0; b < 3; b++)
				Input.mouseDown[b] = Input.mouseUp[b] = false;
			Input.keysDown.Clear();
			Input.keysUp.Clear();
			Input.typed = "";
			Input.touchList.RemoveAll(t => t.ph == TouchPhase.Ended || t.ph == TouchPhase.Canceled);
			for (int i = 0; i < Input.touchList.Count; i++)
			{
				Touch t = Input.touchList[i];
				t.ph = TouchPhase.Stationary;
				t.delta = Vector2.zero;
				Input.touchList[i] = t;
			}
		}

		// The nearest collider under the screen point, asking the cameras from the highest depth down: the first
		// camera whose ray hits something (on the layers it sees) wins.
		internal static Collider ColliderUnderPointer(Vector3 screenPos)
		{
			foreach (Camera cam in Camera.Enabled())
			{
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, float.PositiveInfinity, cam.cullingMask & Physics.DefaultRaycastLayers))
					return hit.collider;
			}
			return null;
		}

		static void Send(Collider c, string message)
		{
			if (c != null)
				c.gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}

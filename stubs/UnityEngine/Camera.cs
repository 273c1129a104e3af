// Stand-in for UnityEngine.Camera: every camera projects orthographically (the games are 2D). Screen pixels
// (origin bottom-left, Screen.width x Screen.height) map onto a world rectangle orthographicSize high (half
// height) and aspect times as wide, centred on the camera and facing its forward (+z unrotated).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float size = 5f, depthValue;
		float? aspectValue;
		int mask = -1;

		public float orthographicSize { get { return size; } set { size = value; } }
		// Screen.width / Screen.height unless set.
		public float aspect
		{
			get { return aspectValue ?? (Screen.height > 0 ? Screen.width / (float)Screen.height : 1f); }
			set { aspectValue = value; }
		}
		// Cameras with a higher depth are drawn later and get the pointer first.
		public float depth { get { return depthValue; } set { depthValue = value; } }
		// Layers this camera sees (and picks for mouse events).
		public int cullingMask { get { return mask; } set { mask = value; } }

		// The first enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					var c = (Camera)o;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		// Enabled cameras of active objects, highest depth first.
		internal static List<Camera> Enabled()
		{
			var list = new List<Camera>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
			{
				var c = (Camera)o;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy)
					list.Add(c);
			}
			return list.OrderByDescending(c => c.depth).ToList();
		}

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float w = Screen.width > 0 ? Screen.width : 1, h = Screen.height > 0 ? Screen.height : 1;
			var local = new Vector3((position.x / w - 0.5f) * 2f * size * aspect, (position.y / h - 0.5f) * 2f * size, position.z);
			return transform.position + transform.rotation * local;
		}

		// z of the result is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (2f * size * aspect) + 0.5f) * Screen.width, (local.y / (2f * size) + 0.5f) * Screen.height, local.z);
		}

		// From the screen point on the camera's plane along its forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward);
		}
	}
}

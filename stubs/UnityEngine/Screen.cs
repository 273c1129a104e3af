// Stand-in for UnityEngine.Screen and Resolution: a 1024x768 window by default; SetResolution and the
// fullScreen/showCursor flags are just recorded.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;

		/// <summary>
		/// This is fixed at 1024x768 and 60 Hz, even after SetResolution, while Unity reports the
		/// display's actual mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1024, height = 768, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		public static Resolution[] GetResolution { get { return resolutions; } }

		public static void SetResolution(int w, int h, bool full)
		{
			width = w; height = h; fullScreen = full;
		}

		internal static void Reset()
		{
			width = 1024; height = 768; fullScreen = false; showCursor = true;
		}
	}
}

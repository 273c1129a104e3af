// Stand-in for UnityEngine.Time: the clock the StandIn host advances by the step it is given.
namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; internal set; }
		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset() { time = 0f; deltaTime = 0f; frameCount = 0; _timeScale = 1f; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * _timeScale;
			time += deltaTime;
		}
	}
}

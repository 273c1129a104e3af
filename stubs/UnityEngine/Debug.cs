// Stand-in for UnityEngine.Debug: log lines are kept in StandIn.Log.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { StandIn.AddLog("", message); }
		public static void LogWarning(object message) { StandIn.AddLog("Warning: ", message); }
		public static void LogError(object message) { StandIn.AddLog("Error: ", message); }
	}
}

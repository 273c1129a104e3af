// Stand-in for UnityEngine.YieldInstruction, WaitForSeconds, WaitForEndOfFrame and Coroutine: what a
// coroutine may yield. The Scheduler (in Coroutine.cs) reads them.
namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}

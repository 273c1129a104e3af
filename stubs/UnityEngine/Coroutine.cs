// Stand-in for UnityEngine.Coroutine (what StartCoroutine returns; yielding it waits for it to end)
// and the engine's scheduler of coroutines and Invoke calls, driven by StandIn.Frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Child }

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal Wait wait;
		internal int frame;          // earliest frame to resume in
		internal float time;         // Seconds: Time.time to resume at
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	internal static class Scheduler
	{
		internal static readonly List<Coroutine> Running = new List<Coroutine>();

		sealed class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public int frame;
		}
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();

		internal static void Reset() { Running.Clear(); invokes.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			Running.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { StandIn.ReportException(e); more = false; }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			c.frame = Time.frameCount + 1;
			// Only WaitForSeconds, WaitForEndOfFrame, Coroutine and IEnumerator get their own
			// wait. Any other yielded value, such as WaitForFixedUpdate or an AsyncOperation,
			// resumes on the next frame here, whereas Unity waits for the next fixed step or for
			// the operation to finish.
			if (y is WaitForSeconds)
			{
				c.wait = Coroutine.Wait.Seconds;
				c.time = Time.time + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				c.wait = Coroutine.Wait.EndOfFrame;
				c.frame = StandIn.phase < StandIn.Phase.EndOfFrame ? Time.frameCount : Time.frameCount + 1;
			}
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine;
				if (child == null)
				{
					child = new Coroutine { owner = c.owner, routine = (IEnumerator)y };
					Running.Add(child);
					child.waiters.Add(c);
					c.wait = Coroutine.Wait.Child;
					Step(child);
					return;
				}
				if (child.done) c.wait = Coroutine.Wait.NextFrame;
				else { c.wait = Coroutine.Wait.Child; child.waiters.Add(c); }
			}
			else c.wait = Coroutine.Wait.NextFrame;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			Running.Remove(c);
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.done && w.wait == Coroutine.Wait.Child && Alive(w.owner)) Step(w);
		}

		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.go != null && mb.go.activeInHierarchy; }

		static bool Due(Coroutine c)
		{
			if (Time.frameCount < c.frame) return false;
			if (c.wait == Coroutine.Wait.NextFrame) return true;
			if (c.wait == Coroutine.Wait.Seconds) return Time.time + 1e-4f >= c.time;
			return false;
		}

		// The coroutine phase (after Update): yield null and WaitForSeconds that are due, then Invokes.
		internal static void RunDue()
		{
			foreach (Coroutine c in Running.ToArray())
			{
				if (c.done) continue;
				if (!Alive(c.owner)) { c.done = true; Running.Remove(c); continue; }
				if (Due(c)) Step(c);
			}
			foreach (InvokeCall call in invokes.ToArray())
			{
				if (call.owner.destroyed) { invokes.Remove(call); continue; }
				if (Time.frameCount < call.frame || Time.time + 1e-4f < call.time) continue;
				invokes.Remove(call);
				if (!Messages.TryCall(call.owner, call.method, null, false, out _))
					Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
			}
		}

		internal static void RunEndOfFrame()
		{
			foreach (Coroutine c in Running.ToArray())
			{
				if (c.done || c.wait != Coroutine.Wait.EndOfFrame || Time.frameCount < c.frame) continue;
				if (!Alive(c.owner)) { c.done = true; Running.Remove(c); continue; }
				Step(c);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in Running.ToArray())
				if (c.owner == (object)owner) { c.done = true; Running.Remove(c); }
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + delay, frame = Time.frameCount + 1 });
		}

		internal static void CancelInvokes(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == (object)owner); }
	}
}

// Stand-in for Unity's coroutine types (engine stand-in): YieldInstruction, Coroutine (the runner state), WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, AsyncOperation. Coroutines run synchronously to their first yield and are resumed by PlayerLoop.Frame.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress here is only ever 0 or 1, and allowSceneActivation changes nothing. Unity
		/// reports in-between progress and holds at 0.9 while allowSceneActivation is false.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done, stopped, running;
		Coroutine child, waiter;	// child: a nested IEnumerator run for this one; waiter: the coroutine waiting for this one
		object waitObj;
		int waitFrame;
		double waitTime;
		bool waitEof;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal void Run()
		{
			while (!done)
			{
				bool more;
				running = true;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				finally { running = false; }
				if (stopped) { Dispose(); return; }
				if (!more) { Finish(); return; }
				if (Wait(routine.Current)) return;
			}
		}

		void Finish()
		{
			done = true;
			PlayerLoop.coroutines.Remove(this);
			Coroutine w = waiter;
			if (w != null && !w.done && w.waitObj == this && !w.running) { w.waitObj = null; w.Run(); }
		}

		void Dispose()
		{
			done = true;
			PlayerLoop.coroutines.Remove(this);
			try { IDisposable d = routine as IDisposable; if (d != null) d.Dispose(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal void Stop()
		{
			if (done) return;
			stopped = true;
			if (child != null) child.Stop();
			if (!running) Dispose();
		}

		// Sets what this coroutine waits for; false when it can go on at once.
		bool Wait(object y)
		{
			waitObj = null; waitEof = false; waitTime = 0; child = null;
			waitFrame = Time.frameCount + 1;
			if (y is WaitForSeconds) waitTime = Time.timeDouble + ((WaitForSeconds)y).seconds;
			else if (y is WaitForEndOfFrame) { waitEof = true; waitFrame = PlayerLoop.inFrame && !PlayerLoop.inEndOfFrame ? Time.frameCount : Time.frameCount + 1; }
			else if (y is Coroutine) { Coroutine c = (Coroutine)y; if (c.done) return false; c.waiter = this; waitObj = c; }
			else if (y is CustomYieldInstruction) { if (!((CustomYieldInstruction)y).keepWaiting) return false; waitObj = y; }
			else if (y is AsyncOperation) { if (((AsyncOperation)y).done) return false; waitObj = y; }
			else if (y is IEnumerator)
			{
				Coroutine c = new Coroutine(owner, (IEnumerator)y, null);
				c.Run();
				if (c.done) return false;
				c.waiter = this;
				waitObj = child = c;
				PlayerLoop.coroutines.Add(c);
			}
			return true;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (done || running || endOfFrame != waitEof) return false;
			if (waitObj is Coroutine) return ((Coroutine)waitObj).done;
			if (Time.frameCount < waitFrame) return false;
			if (waitObj is CustomYieldInstruction) return !((CustomYieldInstruction)waitObj).keepWaiting;
			if (waitObj is AsyncOperation) return ((AsyncOperation)waitObj).done;
			return Time.timeDouble + 1e-6 >= waitTime;
		}
	}
}

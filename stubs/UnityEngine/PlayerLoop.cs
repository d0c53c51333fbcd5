// Stand-in for Unity's player loop (engine stand-in): the host and tests drive simulated frames. Each frame: pending scene loads,
// Start for new behaviours, Update, OnFrame, coroutines, LateUpdate, end-of-frame coroutines, deferred Destroy, then Time advances.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// Stand-ins waiting on outside work increment this while waiting (RunUntilIdle keeps going while it is above 0).
		public static int Busy;
		/// Called once per frame after Update.
		public static event Action OnFrame;

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Action> pendingLoads = new List<Action>();
		internal static bool inFrame, inEndOfFrame;

		public static void Frame()
		{
			if (inFrame) throw new InvalidOperationException("PlayerLoop.Frame called from inside a frame");
			inFrame = true;
			try
			{
				Time.frameCount++;
				foreach (Action load in Take(pendingLoads)) load();
				RunStarts();
				List<Behaviour> behaviours = Behaviours();
				Send(behaviours, "Update");
				if (OnFrame != null) OnFrame();
				StepCoroutines(false);
				Send(behaviours, "LateUpdate");
				inEndOfFrame = true;
				StepCoroutines(true);
				inEndOfFrame = false;
				DestroyPending();
			}
			finally
			{
				inFrame = inEndOfFrame = false;
				Time.unscaledDouble += Time.unscaledDeltaTime;
				Time.timeDouble += Time.deltaTime;
			}
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// Runs frames until one whose Time.time is that much later than now has run (so a WaitForSeconds(seconds) started now is over).
		public static void Advance(float seconds)
		{
			double end = Time.timeDouble + seconds - 1e-6, frameTime;
			do { frameTime = Time.timeDouble; Frame(); } while (frameTime < end);
		}

		/// Runs frames until nothing is pending (no coroutine alive, Busy == 0, no scene load, no Start or Destroy due); false if maxFrames ran out first.
		public static bool RunUntilIdle(int maxFrames = 10000)
		{
			for (int i = 0; ; i++)
			{
				if (Idle()) return true;
				if (i >= maxFrames) return false;
				Frame();
			}
		}

		static bool Idle()
		{
			if (coroutines.Count > 0 || Busy > 0 || pendingLoads.Count > 0 || pendingDestroy.Count > 0) return false;
			foreach (Behaviour b in Behaviours()) if (!b.started && b.isActiveAndEnabled) return false;
			return true;
		}

		/// Sends OnApplicationPause(paused) to every live behaviour.
		public static void Pause(bool paused) { Send(Behaviours(), "OnApplicationPause", paused, false); }

		/// Sends OnApplicationQuit, then destroys every object (OnDisable/OnDestroy), as Unity does at shutdown.
		public static void Quit()
		{
			Send(Behaviours(), "OnApplicationQuit", null, false);
			DestroyAll();
		}

		/// Destroys every scene object and clears scenes, loop state and time (between tests). Prefab assets (CreatePrefab) stay valid.
		public static void Reset()
		{
			DestroyAll();
			foreach (Coroutine co in coroutines.ToArray()) co.Stop();
			coroutines.Clear();
			pendingLoads.Clear();
			GameObject.all.RemoveAll(go => go.destroyed || go.IsAsset);	// assets stay valid; only live objects need listing
			SceneManagement.SceneManager.ResetScenes();
			OnFrame = null;
			Busy = 0;
			inFrame = inEndOfFrame = false;
			Time.frameCount = 0;
			Input.Clear();	// a press waiting for a frame number of the last run
			Time.timeDouble = Time.unscaledDouble = 0;
			Time.timeScale = 1f;
		}

		static void DestroyAll()
		{
			pendingDestroy.Clear();
			foreach (GameObject go in GameObject.Live())
				if (!go.destroyed && go.transform.parent == null) go.DestroyNow();
			pendingDestroy.Clear();
		}

		static List<T> Take<T>(List<T> list) { List<T> copy = new List<T>(list); list.Clear(); return copy; }

		internal static List<Behaviour> Behaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in GameObject.Live())
				foreach (Component c in go.components) if (c is Behaviour) list.Add((Behaviour)c);
			return list;
		}

		static void RunStarts()
		{
			for (int round = 0; round < 100; round++)
			{
				bool any = false;
				foreach (Behaviour b in Behaviours())
					if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = any = true; Messages.Send(b, "Start"); }
				if (!any) return;
			}
		}

		static void Send(List<Behaviour> behaviours, string message, object arg = null, bool needStart = true)
		{
			foreach (Behaviour b in behaviours)
				if (b.isActiveAndEnabled && (b.started || !needStart)) Messages.Send(b, message, arg);
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.Ready(endOfFrame)) co.Run();
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
				foreach (Object o in Take(pendingDestroy)) if (!o.destroyed) o.DestroyNow();
		}
	}
}

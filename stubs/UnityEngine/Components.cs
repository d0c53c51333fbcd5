// Stand-in for Unity's built-in components (engine stand-in): Animator and Animation (clips are event timelines: playing a state
// sends its clip's animation events to the GameObject when their time comes), ParticleSystem, colliders and CanvasRenderer. No rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// A clip is a length plus animation events (function name and optional argument at a time in seconds).
	public class AnimationClip : Object
	{
		[Serializable]
		public class Event { public float time; public string functionName; public object parameter; }
		public float length = 1f;
		public readonly List<Event> events = new List<Event>();
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(float time, string functionName, object parameter = null) { events.Add(new Event { time = time, functionName = functionName, parameter = parameter }); }
	}

	// Runs one clip on a GameObject: sends its events as (scaled) time passes.
	class ClipRun
	{
		readonly AnimationClip clip;
		readonly double start;
		int next;
		public ClipRun(AnimationClip clip, float offset)
		{
			this.clip = clip;
			start = Time.timeDouble - offset;
			clip.events.Sort((a, b) => a.time.CompareTo(b.time));
			while (next < clip.events.Count && clip.events[next].time < offset) next++;
		}
		public void Tick(Behaviour owner)
		{
			while (next < clip.events.Count && owner.isActiveAndEnabled && Time.timeDouble + 1e-6 >= start + clip.events[next].time)
			{
				AnimationClip.Event e = clip.events[next++];
				owner.gameObject.SendMessage(e.functionName, e.parameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Animator : Behaviour
	{
		/// States by clip name; defaultState is played whenever the Animator is enabled.
		public List<AnimationClip> states = new List<AnimationClip>();
		public string defaultState;
		ClipRun run;
		/// Name of the state last played.
		public string CurrentState { get; private set; }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			AnimationClip c = states.Find(s => s != null && s.name == stateName);
			Begin(stateName, c, c == null || float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * c.length);
		}
		public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f)
		{
			Begin(stateName, states.Find(s => s != null && s.name == stateName), float.IsNegativeInfinity(fixedTime) ? 0f : fixedTime);
		}
		void Begin(string stateName, AnimationClip clip, float offset)
		{
			CurrentState = stateName;
			run = clip == null ? null : new ClipRun(clip, offset);
		}
		void OnEnable() { if (!string.IsNullOrEmpty(defaultState)) Play(defaultState); }
		void OnDisable() { run = null; }
		void Update() { if (run != null) run.Tick(this); }
	}

	/// Legacy Animation: plays `clip` on Play() and on enable when playAutomatically.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		ClipRun run;
		/// Number of Play() calls.
		public int PlayCount { get; private set; }

		public bool Play()
		{
			PlayCount++;
			if (clip == null) return false;
			run = new ClipRun(clip, 0f);
			return true;
		}
		void OnEnable() { if (playAutomatically && clip != null) Play(); }
		void OnDisable() { run = null; }
		void Update() { if (run != null) run.Tick(this); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class CanvasRenderer : Component
	{
		[SerializeField] float alpha = 1f;
		public void SetAlpha(float alpha) { this.alpha = alpha; }
		public float GetAlpha() { return alpha; }
	}
}

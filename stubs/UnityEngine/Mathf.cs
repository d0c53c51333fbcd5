// Stand-in for Unity's UnityEngine.Mathf, Random, AnimationCurve and Keyframe (engine stand-in).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Abs(float v) { return Math.Abs(v); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Floor(float v) { return (float)Math.Floor(v); }
	}

	public static class Random
	{
		/// <summary>
		/// Draws come from System.Random, so a seed gives other values than Unity's generator would
		/// for the same seed.
		/// </summary>
		static System.Random rng = new System.Random();
		/// Seeds the generator so draws repeat (tests).
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// [min, max) for ints; min when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// [min, max] for floats.
		public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	/// Curve evaluated linearly between keys (clamped outside them); tangents are ignored.
	[Serializable]
	public class AnimationCurve
	{
		/// <summary>
		/// Unlike Unity's keys property, which returns a copy, this is the live array; an array
		/// assigned here is not re-sorted for Evaluate.
		/// </summary>
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; Array.Sort(this.keys, (p, q) => p.time.CompareTo(q.time)); }
		public int length { get { return keys.Length; } }
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
				{
					Keyframe p = keys[i - 1], q = keys[i];
					return q.time > p.time ? p.value + (q.value - p.value) * (t - p.time) / (q.time - p.time) : q.value;
				}
			return keys[keys.Length - 1].value;
		}
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
	}
}

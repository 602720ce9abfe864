// Stand-in for Unity's Mathf (UnityEngine), written from the game's callers.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Epsilon = float.Epsilon;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		public static float Clamp01(float f) { return f < 0f ? 0f : (f > 1f ? 1f : f); }

		// t is clamped to 0..1.
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// Shortest signed difference from current to target, in degrees (-180..180].
		public static float DeltaAngle(float current, float target)
		{
			float fDelta = target - current;
			fDelta -= (float)Math.Floor(fDelta / 360f) * 360f;
			if (fDelta > 180f) fDelta -= 360f;
			return fDelta;
		}
	}
}

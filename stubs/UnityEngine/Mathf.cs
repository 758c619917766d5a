// Stand-in for the Unity engine (UnityEngine.Mathf): float maths.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Mathf also has Sin, Sqrt, Clamp and more; this stub lacks them.
	/// </summary>
	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;

		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }

		public static float Clamp01(float value)
		{
			return value < 0f ? 0f : (value > 1f ? 1f : value);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
	}
}

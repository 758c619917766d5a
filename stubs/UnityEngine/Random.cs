// Stand-in for the Unity engine (UnityEngine.Random): random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();

		// min inclusive, max exclusive (max is returned when min == max).
		public static int Range(int min, int max)
		{
			return max > min ? s_Random.Next(min, max) : min;
		}

		// min and max inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static float value
		{
			get { return (float)s_Random.NextDouble(); }
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}
	}
}

// Stand-in for Unity's Random (UnityEngine), written from the game's callers.
namespace UnityEngine
{
	public static class Random
	{
		// Fixed seed, so that a run repeats (PlayerLoop.Reset starts it again).
		internal static System.Random s_Rand = new System.Random(0);

		// min and max both included.
		public static float Range(float min, float max)
		{
			float t = s_Rand.Next(0, (1 << 24) + 1) / (float)(1 << 24);
			return min + (max - min) * t;
		}

		// max excluded; gives min when max == min.
		public static int Range(int min, int max)
		{
			if (max > min) return s_Rand.Next(min, max);
			if (max < min) return s_Rand.Next(max + 1, min + 1);
			return min;
		}
	}
}

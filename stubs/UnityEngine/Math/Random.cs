// Stands in for UnityEngine.Random (the engine's random numbers).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_rng = new System.Random();

		// max excluded; with min > max the result lies in (max, min], as Unity does.
		public static int Range(int min, int max)
		{
			if (min < max) return min + s_rng.Next(max - min);
			if (min > max) return min - s_rng.Next(min - max);
			return min;
		}

		// Both ends included (up to float rounding); min > max allowed.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(s_rng.Next(0x1000001) / (double)0x1000000);
		}
	}
}

// Stand-in for UnityEngine.Random (Unity engine is not available here). Seeded with a fixed
// value, so runs repeat; InitState reseeds.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value { get { return (float)rng.NextDouble(); } }

		// The int form excludes max; the float form includes both ends.
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}

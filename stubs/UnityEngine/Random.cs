// Stand-in for UnityEngine.Random: seeded pseudo-random numbers (min inclusive, int max exclusive).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(12345);

		/// <summary>Reseeds the generator (StandIn.Reset uses the same seed every time, so runs repeat).</summary>
		internal static void Reseed(int seed) { rng = new System.Random(seed); }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static int RandomRange(int min, int max) { return Range(min, max); }
	}
}

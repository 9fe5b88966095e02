// Engine stand-in: random numbers from one shared generator.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		// 0..1, both ends included.
		public static float value { get { return (float)(generator.Next(16777217) / 16777216.0); } }

		// min..max-1; min when max <= min.
		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}
	}
}

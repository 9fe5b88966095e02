// Engine stand-in: frame time, advanced by Engine.Frame.
namespace UnityEngine {
	public class Time {
		internal static double now, sinceLoad;
		internal static float delta;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }
		public static float timeSinceLevelLoad { get { return (float)sinceLoad; } }
		/// <summary>
		/// Fixed at 0.02 with no setter, unlike Unity.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
	}
}

// Engine stand-in: the platform the game runs on (settable; a desktop player by default).
namespace UnityEngine {
	public class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
}

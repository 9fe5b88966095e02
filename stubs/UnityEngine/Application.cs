// Engine stand-in: the platform the game runs on (settable; a desktop value by default).
using System;

namespace UnityEngine {
	public class Application {
		internal static RuntimePlatform Desktop {
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}

		public static RuntimePlatform platform = Desktop;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }
}

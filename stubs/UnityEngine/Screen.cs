// Engine stand-in: the screen size, 480x320 until SetResolution.
namespace UnityEngine {
	public class Screen {
		internal static int w = 480, h = 320;

		public static int width { get { return w; } }
		public static int height { get { return h; } }

		public static void SetResolution(int width, int height, bool fullscreen) {
			w = width;
			h = height;
		}
	}
}

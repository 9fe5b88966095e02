// Engine stand-in: immediate-mode GUI calls, printed instead of drawn.
using System;

namespace UnityEngine {
	public class GUI {
		public static void DrawTexture(Rect position, Texture image) {
			Console.WriteLine("GUI.DrawTexture: " + image + " at " + position);
		}
	}
}

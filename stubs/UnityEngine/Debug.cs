// Engine stand-in: logging to standard output; lines are printed, not drawn.
using System;

namespace UnityEngine {
	public class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) {
			Console.WriteLine("Debug.DrawLine: " + start + " -> " + end);
		}
	}
}

// Engine stand-in: keys and touches, set by the host (SetKey, touches) and read by the game.
using System.Collections.Generic;

namespace UnityEngine {
	public class Input {
		internal static List<KeyCode> keys = new List<KeyCode>();
		private static Touch[] currentTouches = new Touch[0];

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}

		// Host call: presses (true) or releases (false) a key.
		public static void SetKey(KeyCode key, bool down) {
			keys.Remove(key);
			if(down) { keys.Add(key); }
		}

		// This frame's touches, bottom-left origin; set by the host, never null.
		public static Touch[] touches {
			get { return currentTouches; }
			set { currentTouches = value == null ? new Touch[0] : value; }
		}
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape, Menu }
}

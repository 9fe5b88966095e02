// Engine stand-in: a script object that lives outside the scene; every live one is found by FindObjectsOfType.
using System;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public ScriptableObject() {
			Engine.assets.Add(this);
		}

		// Creates and registers one, then sends it Awake.
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject s = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Send(s, "Awake", null);
			return s;
		}
	}
}

// Engine stand-in: the base of game scripts (lifecycle messages found by name, coroutines).
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		// Runs the routine at once up to its first yield; Engine.Frame resumes it.
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine();
			c.owner = this;
			c.routine = routine;
			Engine.Step(c);
			if(!c.done) { Engine.routines.Add(c); }
			return c;
		}
	}

	// A running coroutine: what it last yielded, and when.
	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double since;
		internal int frame;
		internal bool done;
	}
}

// The host's driving calls, the stand-in's own (not engine API): Frame, Reset, MakePrefab; with the scene they drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<ScriptableObject> assets = new List<ScriptableObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		private static List<Collider[]> touching = new List<Collider[]>();
		private static int frame;
		private static double fixedTime;
		private static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// One frame: time, Start, FixedUpdate, Update, LateUpdate, OnGUI, coroutines, trigger messages.
		public static void Frame(float deltaTime) {
			frame++;
			Time.delta = deltaTime;
			Time.now += deltaTime;
			Time.sinceLoad += deltaTime;
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach(GameObject g in objects) {
				foreach(Component c in g.components) {
					if(c is MonoBehaviour) { all.Add((MonoBehaviour)c); }
				}
			}
			foreach(MonoBehaviour b in all) {
				if(Live(b) && !b.started) {
					b.started = true;
					Send(b, "Start", null);
				}
			}
			// One FixedUpdate per fixed step of the time accumulated so far.
			for(fixedTime += deltaTime; fixedTime + 1e-5 >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) {
				Call(all, "FixedUpdate");
			}
			Call(all, "Update");
			Call(all, "LateUpdate");
			Call(all, "OnGUI");
			foreach(Coroutine c in routines.ToArray()) {
				if(Ready(c)) { Step(c); }
			}
			routines.RemoveAll(new Predicate<Coroutine>(Finished));
			Triggers();
		}

		// Destroys every object and clears the statics (for tests); the clock runs on, the level's time starts again.
		public static void Reset() {
			GameObject[] all = objects.ToArray();
			foreach(GameObject g in all) {
				try {
					Object.Destroy(g);
				}
				catch(Exception e) {
					Console.WriteLine("Engine.Reset: " + e.Message);
				}
			}
			foreach(GameObject g in all) {
				g.dead = true;
				foreach(Component c in g.components) { c.dead = true; }
			}
			foreach(ScriptableObject s in assets) { s.dead = true; }
			objects.Clear();
			assets.Clear();
			routines.Clear();
			touching.Clear();
			fixedTime = 0;
			Time.sinceLoad = 0;
			Time.delta = 0;
			Input.keys.Clear();
			Input.touches = null;
			Screen.w = 480;
			Screen.h = 320;
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		// Takes the object and its children out of the scene: not found, not updated; Instantiate gives live copies.
		public static void MakePrefab(GameObject prefab) {
			prefab.prefab = true;
			objects.Remove(prefab);
			foreach(Transform t in prefab.transform) { MakePrefab(t.gameObject); }
		}

		private static bool Live(MonoBehaviour b) {
			return !b.dead && b.awoken && b.enabled && b.gameObject.on;
		}

		private static void Call(List<MonoBehaviour> all, string message) {
			foreach(MonoBehaviour b in all) {
				if(Live(b) && b.started) { Send(b, message, null); }
			}
		}

		// null waits one frame, WaitForSeconds its time, WWW until done.
		private static bool Ready(Coroutine c) {
			if(c.owner.dead || c.owner.gameObject.prefab) { c.done = true; }
			if(c.done || c.frame >= frame) { return false; }
			WaitForSeconds w = c.wait as WaitForSeconds;
			if(w != null) { return Time.now + 1e-5 >= c.since + w.seconds; }
			WWW www = c.wait as WWW;
			return www == null || www.isDone;
		}

		private static bool Finished(Coroutine c) {
			return c.done;
		}

		internal static void Step(Coroutine c) {
			c.frame = frame;
			c.since = Time.now;
			if(c.routine.MoveNext() && !c.done) { c.wait = c.routine.Current; }
			else { c.done = true; }
		}

		// Enter, Stay and Exit between each sphere or box collider and each character controller (a point).
		private static void Triggers() {
			List<Collider> zones = new List<Collider>();
			List<Collider> bodies = new List<Collider>();
			foreach(GameObject g in objects) {
				if(!g.on) { continue; }
				foreach(Component c in g.components) {
					Collider k = c as Collider;
					if(k == null || !k.enabled || k.dead) { continue; }
					if(k is CharacterController) { bodies.Add(k); }
					else if(k is SphereCollider || k is BoxCollider) { zones.Add(k); }
				}
			}
			List<Collider[]> now = new List<Collider[]>();
			foreach(Collider z in zones) {
				foreach(Collider b in bodies) {
					if(z.owner != b.owner && Inside(z, b.transform.position)) { now.Add(new Collider[] { z, b }); }
				}
			}
			List<Collider[]> before = touching;
			touching = now;
			foreach(Collider[] p in before) {
				if(Index(now, p) < 0) { Notify(p, "OnTriggerExit"); }
			}
			foreach(Collider[] p in now) {
				if(!p[0].dead && !p[1].dead) { Notify(p, Index(before, p) < 0 ? "OnTriggerEnter" : "OnTriggerStay"); }
			}
		}

		private static bool Inside(Collider z, Vector3 p) {
			Transform t = z.transform;
			Vector3 s = t.lossyScale;
			SphereCollider sphere = z as SphereCollider;
			if(sphere != null) {
				float r = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return (p - t.position).sqrMagnitude <= r * r;
			}
			Vector3 l = Quaternion.Inverse(t.rotation) * (p - t.position);
			Vector3 h = Vector3.Scale(((BoxCollider)z).size, s) * 0.5f;
			return Mathf.Abs(l.x) <= Mathf.Abs(h.x) && Mathf.Abs(l.y) <= Mathf.Abs(h.y) && Mathf.Abs(l.z) <= Mathf.Abs(h.z);
		}

		private static int Index(List<Collider[]> list, Collider[] p) {
			for(int i = 0; i < list.Count; i++) {
				if(ReferenceEquals(list[i][0], p[0]) && ReferenceEquals(list[i][1], p[1])) { return i; }
			}
			return -1;
		}

		// To every behaviour of both live, active objects, each getting the other's collider.
		private static void Notify(Collider[] p, string message) {
			for(int i = 0; i < 2; i++) {
				GameObject g = p[i].owner;
				if(g.dead || !g.on) { continue; }
				foreach(Component c in g.components.ToArray()) {
					if(c is MonoBehaviour && !c.dead) { Send(c, message, p[1 - i]); }
				}
			}
		}

		// Awake the first time.
		internal static void Wake(MonoBehaviour b) {
			if(!b.awoken) {
				b.awoken = true;
				Send(b, "Awake", null);
			}
		}

		// Calls the most derived method of that name (public or not, none or one parameter) declared by the game's types.
		internal static void Send(object target, string message, object arg) {
			Type type = target.GetType();
			Dictionary<string, MethodInfo> known;
			if(!methods.TryGetValue(type, out known)) {
				known = new Dictionary<string, MethodInfo>();
				methods[type] = known;
			}
			MethodInfo m;
			if(!known.TryGetValue(message, out m)) {
				m = Find(type, message);
				known[message] = m;
			}
			if(m == null) { return; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		private static MethodInfo Find(Type type, string message) {
			for(Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType) {
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(m.Name == message && m.GetParameters().Length < 2 && !m.IsGenericMethodDefinition) { return m; }
				}
			}
			return null;
		}

		// An array of the given type when it fits, else of the base type.
		internal static Array ToArray(ICollection list, Type type, Type baseType) {
			Array a = Array.CreateInstance(baseType.IsAssignableFrom(type) ? type : baseType, list.Count);
			list.CopyTo(a, 0);
			return a;
		}
	}
}

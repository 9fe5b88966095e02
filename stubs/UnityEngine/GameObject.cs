// Engine stand-in: a scene object holding components (a Transform first), with tag, layer and its own active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool on = true;
		internal bool prefab;
		private Transform myTransform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			myTransform = new Transform();
			myTransform.owner = this;
			components.Add(myTransform);
			Engine.objects.Add(this);
		}

		// Per object, not inherited by children. Activating sends Awake the first time, deactivating OnDisable.
		public bool active {
			get { return on; }
			set {
				if(on == value) { return; }
				on = value;
				if(prefab || dead) { return; }
				if(value) {
					// Activating sends no OnEnable here, unlike Unity, which calls it on each
					// enabled behaviour.
					Wake();
					return;
				}
				foreach(Component c in components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if(b != null && !b.dead && b.awoken && b.enabled) { Engine.Send(b, "OnDisable", null); }
				}
			}
		}

		internal void Wake() {
			foreach(Component c in components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if(b != null) { Engine.Wake(b); }
			}
		}

		public Transform transform { get { return myTransform; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }

		public bool CompareTag(string tag) {
			// A tag that is not defined simply gives false here, unlike Unity, which throws.
			return this.tag == tag;
		}

		public Component GetComponent(Type type) {
			foreach(Component c in components) {
				if(!c.dead && type.IsInstanceOfType(c)) { return c; }
			}
			return null;
		}

		public Component[] GetComponents(Type type) {
			List<Component> list = new List<Component>();
			foreach(Component c in components) {
				if(!c.dead && type.IsInstanceOfType(c)) { list.Add(c); }
			}
			return (Component[])Engine.ToArray(list, type, typeof(Component));
		}

		// Itself first, then its active children depth-first.
		public Component GetComponentInChildren(Type type) {
			Component c = GetComponent(type);
			if(c != null) { return c; }
			foreach(Transform t in myTransform) {
				if(!t.gameObject.active) { continue; }
				c = t.gameObject.GetComponentInChildren(type);
				if(c != null) { return c; }
			}
			return null;
		}

		// Itself and all its descendants.
		public Component[] GetComponentsInChildren(Type type) {
			List<Component> list = new List<Component>();
			AddComponents(type, list);
			return (Component[])Engine.ToArray(list, type, typeof(Component));
		}

		private void AddComponents(Type type, List<Component> list) {
			list.AddRange(GetComponents(type));
			// Inactive descendants are included, unlike Unity's one-argument
			// GetComponentsInChildren, which leaves them out.
			foreach(Transform t in myTransform) { t.gameObject.AddComponents(type, list); }
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		// Awake at once when the object is active in the scene.
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if(b != null && on && !prefab) { Engine.Wake(b); }
			return c;
		}

		// Calls the named method on every behaviour that has one.
		public void SendMessage(string methodName, object value) {
			// A name that no behaviour has is silently ignored, unlike Unity's default
			// SendMessage, which logs an error.
			foreach(Component c in components.ToArray()) {
				if(c is MonoBehaviour && !c.dead) { Engine.Send(c, methodName, value); }
			}
		}
	}
}

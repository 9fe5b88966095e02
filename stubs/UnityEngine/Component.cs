// Engine stand-in: a part of a GameObject, with shortcuts to its owner and the owner's other components.
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Camera camera { get { return owner.camera; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public bool CompareTag(string tag) {
			return owner.CompareTag(tag);
		}

		public Component GetComponent(Type type) {
			return owner.GetComponent(type);
		}
	}
}

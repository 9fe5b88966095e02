// Engine stand-in: the base of every engine object (name, null-equality when destroyed, Destroy, Instantiate, FindObjectsOfType).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool dead, dying;
		private string objName = "";
		private static MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		public virtual string name {
			get { return objName; }
			set { objName = value; }
		}

		public override string ToString() {
			return name + " (" + GetType().Name + ")";
		}

		private static bool IsNull(Object o) {
			return (object)o == null || o.dead;
		}

		public static bool operator ==(Object a, Object b) {
			if(IsNull(a) || IsNull(b)) { return IsNull(a) && IsNull(b); }
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		/// <summary>
		/// Destruction here is immediate: the object (and, for a GameObject, its components and
		/// children) compares equal to null as soon as this returns, whereas Unity defers the
		/// actual destroy until after the current update loop.
		/// </summary>
		public static void Destroy(Object o) {
			if(IsNull(o) || o.dying) { return; }
			GameObject go = o as GameObject;
			Component c = o as Component;
			// Destroying a Transform returns silently here; Unity also refuses but logs an error.
			if(c is Transform) { return; }
			o.dying = true;
			if(go != null) {
				foreach(Component gc in go.components.ToArray()) {
					gc.dying = true;
					DestroyComponent(gc);
				}
				foreach(Transform child in go.transform) { Destroy(child.gameObject); }
				if(go.transform.parentTransform != null) { go.transform.parentTransform.children.Remove(go.transform); }
				Engine.objects.Remove(go);
			}
			else if(c != null) {
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else if(o is ScriptableObject) {
				Engine.assets.Remove((ScriptableObject)o);
			}
			o.dead = true;
		}

		private static void DestroyComponent(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if(b != null && b.awoken) {
				if(b.enabled && c.gameObject.active) { Engine.Send(b, "OnDisable", null); }
				Engine.Send(b, "OnDestroy", null);
			}
			c.dead = true;
		}

		// Clones the whole hierarchy of a GameObject (or of a Component's GameObject) and returns the
		// counterpart of original. References into the hierarchy are remapped, other engine objects shared,
		// plain objects, arrays and lists copied.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject root = original as GameObject;
			if(root == null) { root = ((Component)original).gameObject; }
			List<GameObject> olds = new List<GameObject>();
			Collect(root, olds);
			HashSet<object> inside = new HashSet<object>(ReferenceEqualityComparer.Instance);
			foreach(GameObject g in olds) {
				inside.Add(g);
				foreach(Component c in g.components) { inside.Add(c); }
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = (GameObject)Copy(root, map, inside);
			copy.transform.parentTransform = null;
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			copy.on = true;
			List<GameObject> news = new List<GameObject>();
			foreach(GameObject g in olds) {
				GameObject n = (GameObject)map[g];
				n.prefab = false;
				news.Add(n);
				Engine.objects.Add(n);
				foreach(Component c in n.components) {
					MonoBehaviour b = c as MonoBehaviour;
					if(b != null) { b.awoken = b.started = false; }
					Renderer r = c as Renderer;
					if(r != null) { r.ownMaterial = false; }
				}
			}
			foreach(GameObject n in news) {
				if(n.active) { n.Wake(); }
			}
			return (Object)map[original];
		}

		private static void Collect(GameObject g, List<GameObject> list) {
			list.Add(g);
			foreach(Transform t in g.transform.children) { Collect(t.gameObject, list); }
		}

		private static object Copy(object v, Dictionary<object, object> map, HashSet<object> inside) {
			if(v == null || v is string || v is Delegate || v is MemberInfo || v.GetType().IsValueType) { return v; }
			object c;
			if(map.TryGetValue(v, out c)) { return c; }
			if(v is Object && !inside.Contains(v)) { return v; }
			Array a = v as Array;
			if(a != null) {
				Array b = (Array)a.Clone();
				map[v] = b;
				if(a.Rank == 1 && !a.GetType().GetElementType().IsValueType) {
					for(int i = 0; i < a.Length; i++) { b.SetValue(Copy(a.GetValue(i), map, inside), i); }
				}
				return b;
			}
			c = memberwiseClone.Invoke(v, null);
			map[v] = c;
			for(Type t = v.GetType(); t != null; t = t.BaseType) {
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(!f.FieldType.IsValueType) { f.SetValue(c, Copy(f.GetValue(c), map, inside)); }
				}
			}
			return c;
		}

		// Active GameObjects, components of active GameObjects, live ScriptableObjects.
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach(GameObject g in Engine.objects) {
				if(!g.active) { continue; }
				if(type.IsInstanceOfType(g)) { found.Add(g); }
				foreach(Component c in g.components) {
					if(type.IsInstanceOfType(c)) { found.Add(c); }
				}
			}
			foreach(ScriptableObject s in Engine.assets) {
				if(type.IsInstanceOfType(s)) { found.Add(s); }
			}
			return (Object[])Engine.ToArray(found, type, typeof(Object));
		}
	}
}

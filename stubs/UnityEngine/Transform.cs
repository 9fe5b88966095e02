// Engine stand-in: position, rotation and scale of a GameObject, local to its parent; enumerable over its children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() {
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		// Setting it keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if(parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if(value != null) { value.children.Add(this); }
				position = p;
				rotation = r;
				localScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) {
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			if(parentTransform != null) { p = parentTransform.InverseTransformPoint(p); }
			return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		public void LookAt(Transform target) {
			LookAt(target.position);
		}

		// Points forward at the target, with the world up.
		public void LookAt(Vector3 target) {
			Vector3 d = target - position;
			if(d.sqrMagnitude > 0) { rotation = Quaternion.LookRotation(d); }
		}

		// A zero scale axis gives 0 rather than infinity.
		private static Vector3 Divide(Vector3 v, Vector3 s) {
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		// Enumerates a snapshot of the children.
		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}
}

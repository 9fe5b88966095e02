// Engine stand-in: colliders. Sphere and box colliders act as triggers against character controllers (see Engine.Frame).
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	// Moves its transform without physics.
	public class CharacterController : Collider {
		public float radius = 0.5f;

		public void Move(Vector3 motion) {
			transform.position = transform.position + motion;
		}
	}
}

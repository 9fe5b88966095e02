// Engine stand-in: a renderer that draws nothing; visible while enabled.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		// The mesh size before scaling (the stand-in has no meshes).
		public Vector3 size = Vector3.one;
		internal bool ownMaterial;

		public bool isVisible { get { return enabled; } }

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }

		// The renderer's own copy of the shared material, made on first access.
		public Material material {
			get {
				if(!ownMaterial) {
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}
}

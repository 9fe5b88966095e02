// Engine stand-in: a camera's settings and matrices (camera space looks down -z, clip space is OpenGL's -1..1).
namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		// The first enabled camera on an active object tagged "MainCamera", else the first camera.
		public static Camera main {
			get {
				Camera first = null;
				foreach(GameObject g in Engine.objects) {
					Camera c = g.camera;
					if(!g.on || c == null || !c.enabled) { continue; }
					if(g.CompareTag("MainCamera")) { return c; }
					if(first == null) { first = c; }
				}
				return first;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Matrix4x4 projectionMatrix {
			get {
				float f = 1 / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
				Matrix4x4 m = new Matrix4x4();
				m.m00 = f / aspect;
				m.m11 = f;
				m.m22 = (farClipPlane + nearClipPlane) / (nearClipPlane - farClipPlane);
				m.m23 = 2 * farClipPlane * nearClipPlane / (nearClipPlane - farClipPlane);
				m.m32 = -1;
				return m;
			}
		}

		// The inverse of the camera's unscaled world pose, z negated.
		public Matrix4x4 worldToCameraMatrix {
			get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}
	}
}

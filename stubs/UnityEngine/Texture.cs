// Engine stand-in: a texture of a given size (no pixels).
namespace UnityEngine {
	public class Texture : Object {
		public int width;
		public int height;
	}
}

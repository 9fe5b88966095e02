// Engine stand-in: material settings read and written by the game (colour, texture tiling and offset).
namespace UnityEngine {
	public class Material : Object {
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset;

		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}
	}
}

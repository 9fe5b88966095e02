// Engine stand-in: a font asset (no glyphs).
namespace UnityEngine {
	public class Font : Object {
	}
}

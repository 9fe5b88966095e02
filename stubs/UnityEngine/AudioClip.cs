// Engine stand-in: a sound asset known by its name (no samples).
namespace UnityEngine {
	public class AudioClip : Object {
	}
}

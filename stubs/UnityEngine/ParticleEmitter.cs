// Engine stand-in: a particle emitter that only records whether it emits.
namespace UnityEngine {
	public class ParticleEmitter : Component {
		public bool emit = true;
	}
}

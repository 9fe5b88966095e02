// Engine stand-in: a component that can be enabled and disabled.
namespace UnityEngine {
	public class Behaviour : Component {
		private bool on = true;

		// Disabling sends OnDisable to a behaviour that is awake on an active object.
		public bool enabled {
			get { return on; }
			set {
				if(on == value) { return; }
				on = value;
				MonoBehaviour b = this as MonoBehaviour;
				if(!value && b != null && b.awoken && !dead && owner.active && !owner.prefab) { Engine.Send(b, "OnDisable", null); }
			}
		}
	}
}

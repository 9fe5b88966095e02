// Engine stand-in: a component that can be enabled and disabled.
namespace UnityEngine {
	public class Behaviour : Component {
		private bool on = true;

		// Changes send OnEnable/OnDisable to a behaviour that is awake on an active object.
		public bool enabled {
			get { return on; }
			set {
				if(on == value) { return; }
				on = value;
				MonoBehaviour b = this as MonoBehaviour;
				if(b != null && b.awoken && !dead && owner.active && !owner.prefab) { Engine.Send(b, value ? "OnEnable" : "OnDisable", null); }
			}
		}
	}
}

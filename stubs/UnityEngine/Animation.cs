// Engine stand-in: an animation component holding named states (nothing is animated).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Animation : Behaviour, IEnumerable {
		private List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] {
			get {
				foreach(AnimationState s in states) {
					if(s.name == name) { return s; }
				}
				return null;
			}
		}

		/// <summary>
		/// Unity's Animation has no AddState; there, states come from AddClip.
		/// </summary>
		public AnimationState AddState(string name) {
			AnimationState s = new AnimationState();
			s.name = name;
			states.Add(s);
			return s;
		}

		public IEnumerator GetEnumerator() {
			return states.ToArray().GetEnumerator();
		}
	}

	public class AnimationState {
		public string name;
		public bool enabled;
	}
}

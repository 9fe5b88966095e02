using UnityEngine;

/// <summary>A quest starts when its object first becomes active.</summary>
public class Quest : MonoBehaviour {
	private bool active;
	
	protected void Start() {
		if(!active) {
			Activate();
		}
	}
	
	public virtual void Activate() {
		active = true;
	}
	
	public virtual void Deactivate() {
		active = false;
	}
}

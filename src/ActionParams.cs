using UnityEngine;

/// <summary>What an Action does. Finished is false only while the action still holds up the next group.</summary>
public abstract class ActionParams : ScriptableObject {
	public abstract void Execute(MonoBehaviour parent);
	
	// Brings the action to its end state at once.
	public virtual void Skip(MonoBehaviour parent) {
		Execute(parent);
	}
	
	public virtual bool Finished {
		get { return true; }
	}
}

/*
 * A ScriptableObject step whose Type picks a matching ActionParams subclass and stores a new
 * instance of it. Execute, Skip and Finished all forward to that params object, and an action
 * without params does nothing and counts as finished.
 */
using UnityEngine;

public class Action : ScriptableObject, IAction {
	public float delay;
	public ActionParams actionParams;
	private ActionParamsType type;
	
	/// <summary>Setting the type gives the action new params of the matching class.</summary>
	public ActionParamsType Type {
		get { return type; }
		set {
			type = value;
			// Every type not tested below, ActivatePlayer included, gets ActivatePlayerAP.
			System.Type paramsType = typeof(ActivatePlayerAP);
			if(value == ActionParamsType.CameraPosition) {
				paramsType = typeof(CameraPositionAP);
			}
			else if(value == ActionParamsType.ActivateObject) {
				paramsType = typeof(ActivateObjectAP);
			}
			else if(value == ActionParamsType.ActivateBoss) {
				paramsType = typeof(ActivateBossAP);
			}
			// Each set makes a fresh params object, so set Type before filling in the params'
			// fields.
			actionParams = ScriptableObject.CreateInstance(paramsType) as ActionParams;
		}
	}
	
	public void Init(MonoBehaviour parent) {
		if(actionParams == null) {
			Debug.Log("Action.Init: action " + this + " on object " + parent.name + " has no params");
		}
	}
	
	public float Delay {
		get { return delay; }
	}
	
	public void Execute(MonoBehaviour parent) {
		if(actionParams != null) {
			actionParams.Execute(parent);
		}
	}
	
	public void Skip(MonoBehaviour parent) {
		if(actionParams != null) {
			actionParams.Skip(parent);
		}
	}
	
	/// <summary>
	/// True without params, so such an action never holds up what follows.
	/// </summary>
	public bool Finished {
		get { return actionParams == null || actionParams.Finished; }
	}
}

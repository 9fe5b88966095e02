using UnityEngine;

/// <summary>Moves the camera to a custom view (position and target) or back to a base view (index, -1: the current one).</summary>
public class CameraPositionAP : ActionParams {
	public bool custom;
	public Transform position;
	public Transform target;
	public float time = 1.0f;
	public int index = -1;
	
	public override void Execute(MonoBehaviour parent) {
		CameraScript cs = GameManager.CameraScript;
		if(cs == null) {
			Debug.Log("CameraPositionAP.Execute: no CameraScript, object " + parent.name);
		}
		else if(!custom) {
			cs.SetBasePosition(index, time);
		}
		else if(target == null) {
			Debug.Log("CameraPositionAP.Execute: target is null, object " + parent.name);
		}
		else {
			// Without a position the view keeps the base offset from the target.
			cs.SetCustomPosition(position, target, target, time);
		}
	}
}

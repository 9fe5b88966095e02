/*
 * Action parameters that activate or deactivate the assigned boss when executed, and log instead
 * when no boss is set.
 */
using UnityEngine;

public class ActivateBossAP : ActionParams {
	
	public Boss boss;
	public bool activate = true;
	
	public override void Execute (MonoBehaviour parent) {
		if(boss!=null) {
			if(activate) {
				boss.Activate();
			}
			else {
				boss.Deactivate();
			}
		}
		else {
			Debug.Log("Action "+this+" on object "+parent.name+" : boss is null");
		}
	}
}

/*
 * Shows or hides the boss with Helpers.ActivateWithChildren on its own transform.
 */
using UnityEngine;

public class Boss : MonoBehaviour {
	public void Activate() {
		Helpers.ActivateWithChildren(transform, true);
	}
	
	public void Deactivate() {
		Helpers.ActivateWithChildren(transform, false);
	}
}

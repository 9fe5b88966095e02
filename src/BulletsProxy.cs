using UnityEngine;

public delegate void BulletsProxyCallback();

/// <summary>
/// Parent of the bullets; tells the single-instance bullets when it is disabled.
/// </summary>
public class BulletsProxy : MonoBehaviour {
	public static event BulletsProxyCallback onDisable;
	
	private void OnDisable() {
		if ( onDisable != null ) {
			onDisable();
		}
	}
}

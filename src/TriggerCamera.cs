/*
 * Moves the camera to a custom view while the player is inside this trigger, and restores the base
 * view and far plane on exit. Entries are ignored during fights when ignoreDuringFight is set, and
 * the activated flag makes exit undo only an entry that was handled.
 */
using UnityEngine;

public class TriggerCamera : MonoBehaviour {
	public Transform position;
	public Transform target;
	public float duration = 0.5f;
	
	public bool ignoreDuringFight = true;
	
	public float farPlane = 0.0f;
	private float prevFarPlane;
	
	private bool activated = false;
	
	private void Start() {
		// With neither transform set, the component removes itself.
		if ( position == null && target == null ) {
			Debug.Log("TriggerCamera on object: "+gameObject.name+": both transforms are null, nothing will happen");
			Destroy(this);
		}
	}
	
	private void OnTriggerEnter( Collider other) {
		if ( ignoreDuringFight && GameManager.Enemies.ActiveEnemiesExist ) return;
		
		if ( other.gameObject.CompareTag("Player") ) {
			CameraScript cs = GameManager.CameraScript;
			// A missing transform is filled with the player's. With position only, the camera
			// looks at the player; with target only, the player's transform goes in the second
			// argument.
			if ( position != null && target != null ) {
				cs.SetCustomPosition(position, null, target, duration);
			} else if ( position != null ) {
				cs.SetCustomPosition(position, null, GameManager.Player.transform, duration);
			} else {
				cs.SetCustomPosition(null, GameManager.Player.transform, target, duration);
			}
			
			// A zero farPlane keeps the camera's clip distance unchanged.
			if ( farPlane != 0.0f ) {
				prevFarPlane = Camera.main.farClipPlane;
				Camera.main.farClipPlane = farPlane;
			}
			
			activated = true;
		}
	}
	
	private void OnTriggerExit( Collider other) {
		if ( !activated ) return;
		
		if ( other.gameObject.CompareTag("Player") ) {
			GameManager.CameraScript.SetBasePosition(-1, duration);

			if ( farPlane != 0.0f ) {
				Camera.main.farClipPlane = prevFarPlane;
			}			
			
			activated = false;
		}
	}
}

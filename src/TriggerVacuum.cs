/*
 * Pulls things toward targetTransform. The player is pulled through AdditionalMovement while
 * inside the trigger, cleared on exit. Enemies are pulled by shifting their position each frame
 * while they are inside the box footprint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerVacuum : MonoBehaviour {
	private Transform myTransform;
	private Vector3 mySize;
	public Transform targetTransform;
	public float force = 1.0f;
	
	private float enemyForce;
	
	private Player player = null;
	
	private void Start() {
		player = GameManager.Player;
		if ( targetTransform == null ) {
			Debug.Log("TriggerVacuum on object: "+gameObject.name+" : targetTransform is null using this.transform");
			// Without a target, the trigger pulls toward its own position.
			targetTransform = transform;
		}
		myTransform = transform;
		if ( collider is BoxCollider ) {
			mySize = (collider as BoxCollider).size*0.5f;
			mySize.x *= myTransform.localScale.x;
			mySize.z *= myTransform.localScale.z;
		} else {
			Debug.Log("TriggerVacuum on object: "+gameObject.name+" : collider is not BoxCollider");
		}
		// Force is turned from per physics step into per second. Force 1 with a 0.02 s fixed step
		// gives 50, about 0.83 units per frame at 60 fps.
		enemyForce = force/Time.fixedDeltaTime;
		StartCoroutine( UpdateEnemiesCoroutine() );
	}
	

	
	private void OnTriggerStay( Collider other) {
		if ( other.gameObject.CompareTag("Player") ) {
			Vector3 dir = targetTransform.position-player.Position;
			dir.y = 0;
			// A horizontal pull of length force, set anew on each stay callback.
			player.AdditionalMovement = dir.normalized*force;
		}
	}
	
	private void OnTriggerExit( Collider other) {
		if ( other.gameObject.CompareTag("Player") ) {
			player.AdditionalMovement = Vector3.zero;
		}
	}	

	private IEnumerator UpdateEnemiesCoroutine() {
		while ( myTransform != null ) {
			float enemyForceDT = enemyForce*Time.deltaTime;
			List<EnemyScript> enemies = GameManager.Enemies.Enemies;
			foreach ( EnemyScript e in enemies ) {
				Vector3 diff = e.Position-myTransform.position;
				diff.y = 0;
				// The offset is projected onto the box axes, and enemies outside are skipped.
				if ( 
					Mathf.Abs(Vector3.Dot(myTransform.right, diff)) > mySize.x || 
					Mathf.Abs(Vector3.Dot(myTransform.forward, diff)) > mySize.z 
					) {
    				continue;
				} 
				
				diff = e.Position-targetTransform.position;
				diff.y = 0;
				
				// An enemy exactly at the target gets a zero direction and stays put.
				e.Position -= diff.normalized*enemyForceDT;
			}
			yield return null;
		}
	}
}

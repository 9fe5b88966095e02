/*
 * Kills the player on entering the trigger. Every frame it also kills enemies whose position falls
 * inside the box collider's footprint, ignoring height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerKill : MonoBehaviour {
	private Transform myTransform;
	private Vector3 mySize;
	
	private void Start() {
		myTransform = transform;
		if ( collider is BoxCollider ) {
			// Half extents in world units come from size and x/z scale, so size x 4 at scale 2
			// gives 4.
			mySize = (collider as BoxCollider).size*0.5f;
			mySize.x *= myTransform.localScale.x;
			mySize.z *= myTransform.localScale.z;
		} else {
			Debug.Log("TriggerKill on object: "+gameObject.name+" : collider is not BoxCollider");
		}
		
		StartCoroutine( UpdateEnemiesCoroutine() );
	}
	
	private void OnTriggerEnter( Collider other) {
		if ( other.gameObject.CompareTag("Player") ) {
			GameManager.Player.Kill();
		}
	}

	private IEnumerator UpdateEnemiesCoroutine() {
		while ( myTransform != null ) {
			List<EnemyScript> enemies = GameManager.Enemies.Enemies;
			List<EnemyScript> killedEnemies = new List<EnemyScript>();
			foreach ( EnemyScript e in enemies ) {
				Vector3 diff = e.Position-myTransform.position;
				diff.y = 0;
				// The offset is projected onto the box's own right and forward axes, so rotated
				// boxes work.
				if ( 
					Mathf.Abs(Vector3.Dot(myTransform.right, diff)) > mySize.x || 
					Mathf.Abs(Vector3.Dot(myTransform.forward, diff)) > mySize.z 
					) {
    				continue;
				} 
				killedEnemies.Add( e );
			}
			
			// Kills happen after the scan, so the enumeration doesn't run over a list that Kill
			// may change.
			foreach ( EnemyScript e in killedEnemies ) {
				e.Kill();
			}
			yield return null;
		}
	}
}

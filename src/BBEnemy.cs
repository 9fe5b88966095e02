/*
 * Spawns an enemy prefab offset ahead of the bullet on activation. The bullet neither collides nor
 * travels, because Move returns false at once.
 */
using UnityEngine;

public class BBEnemy : BulletBehaviour {
	private GameObject prefab;
	private float offset;
	
	public BBEnemy( Bullet b ) : base(b) {
		prefab = b.enemyPrefab;
		offset = b.enemyOffset;
		processCollisions = false;
		updateTargetsAtActivate = false;
	}
	
	public override bool Move () {
		return false;
	}
	
	public override void Activate(Weapon parent) {
		base.Activate(parent);
		if ( prefab != null ) {
			Object.Instantiate(prefab, myTransform.position+myTransform.forward*offset, Quaternion.identity);
		}
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Barrel: when its enemy dies it explodes after explosionDelay, hurting the player and the enemies
/// within explosionRange, then shows the fire and removes the barrel.
/// </summary>
public class EBBarrel : EnemyBehaviourScript {
	private EnemyBehaviourBarrel settings;
	
	public EBBarrel( EnemyBehaviourBarrel settings, EnemyScript parent ) : base(parent) {
		this.settings = settings;
	}
	
	public override bool OnKill() {
		parent.StartCoroutine( ExplodeCoroutine() );
		return true;
	}
	
	private bool InRange( Vector3 pos ) {
		Vector3 diff = pos-parent.Position;
		diff.y = 0;
		return diff.magnitude <= settings.explosionRange;
	}
	
	private IEnumerator ExplodeCoroutine() {
		yield return new WaitForSeconds( settings.explosionDelay );
		Vector3 pos = parent.Position;
		Player player = GameManager.Player;
		if ( player != null && InRange(player.Position) ) {
			player.Hit( settings.explosionDamage, pos, DamageType.Explosion );
		}
		// A copy, because a hit enemy may die and leave the list.
		foreach ( EnemyScript e in new List<EnemyScript>(GameManager.Enemies.Enemies) ) {
			if ( InRange(e.Position) ) {
				e.Hit( settings.explosionDamage, pos, DamageType.Explosion );
			}
		}
		if ( settings.fireParticlesPrefab != null ) {
			Object.Instantiate( settings.fireParticlesPrefab, pos+settings.fireParticlesOffset, Quaternion.identity );
		}
		Object.Destroy( parent.gameObject );
	}
}

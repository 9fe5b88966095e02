/*
 * Keeps one chainsaw bullet attached in front of the weapon's fire point. The first Activate
 * attaches it and starts its timer; later calls while it lives only reset that timer. A static
 * field tracks the live instance and is cleared when BulletsProxy raises onDisable. Move refreshes
 * targets once a second and destroys the bullet when its time runs out.
 */
using UnityEngine;

public class BBChainsaw : BulletBehaviour {
	private static BBChainsaw activeBullet = null; 
	private float length;
	private float duration; 
	private float timeLeft;

	private const float targetsUpdateInterval = 1.0f;
	private float nextTargetsUpdate;

	public BBChainsaw( Bullet b ) : base(b) {
		duration = b.chainsawDuration;
		
		if ( b.chainsawLength == 0 ) {
			// A zero chainsawLength falls back to the renderer's world depth.
			length = b.renderer.bounds.size.z;
		} else {
			length = b.chainsawLength;
		}
		
		removeTargetsBehind = false;
	}
	
	static BBChainsaw() {
		BulletsProxy.onDisable += OnDisable; 
	}
	
	private static void OnDisable() {
		if ( activeBullet != null ) {
    		activeBullet = null;
		}
	}
	
	public override bool Move() {
		if ( nextTargetsUpdate <= 0 ) {
			UpdateTargets();
			nextTargetsUpdate = targetsUpdateInterval;
		} else {
			nextTargetsUpdate -= Time.deltaTime;
		}
		
		if ( timeLeft <= 0 ) {
			DestroyChainsawBullet();
			return false;
		}
		timeLeft -= Time.deltaTime;
		
		return base.Move();
	}
	
	private void DestroyChainsawBullet() {
		if ( activeBullet == this ) {
			if ( myTransform != null ) {
				// Detaches from the weapon and goes back under the bullets container before
				// DestroyBullet.
				myTransform.parent = GameManager.Bullets.transform;
			}
			activeBullet = null;
		}
		DestroyBullet(false);
	}
	
	public override void Activate(Weapon parent) {
		Speed = 0;
		// A destroyed GameObject compares equal to null in Unity, so a stale reference also lets a
		// new saw start.
		if ( activeBullet == null || activeBullet.gameObject == null ) {
			base.Activate(parent);
			activeBullet = this;
			timeLeft = duration;

			nextTargetsUpdate = targetsUpdateInterval;

			
			myTransform.parent = parent.CurrentFirePosition;
			Direction = parent.CurrentFirePosition.forward;
			// The centre sits half the length ahead, so the blade starts at the fire point; length
			// 4 puts it 2 units forward.
			myTransform.position = parent.CurrentFirePosition.position + Direction * (length * 0.5f);

			activeBullet = this;
		} else {
			activeBullet.timeLeft = duration;
   		}
	}
}

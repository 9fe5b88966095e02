/*
 * Keeps a single electric beam alive, stretched to a difficulty-dependent length off the fire
 * point's left side, flickering its texture and lasting a set duration. Repeated Activate calls
 * while a beam lives refresh its timer and collapse the incoming instance to zero length. SetSizeZ
 * keeps scale, collision radius and texture tiling in step.
 */
using UnityEngine;

public class BBElectric : BulletBehaviour {
	private static BBElectric activeBullet = null; 
	private Material myMaterial;
	private float length;
	private float animationSpeed;
	private float nextFrame;
	private float boundsZ;
	private float tilingFactor;
	private float duration; // settings
	private float timeLeft;

	private const float targetsUpdateInterval = 1.0f;
	private float nextTargetsUpdate;

	public BBElectric( Bullet b ) : base(b) {
		myMaterial = renderer.material;
		length = DifficultySetup.Get(b.length);
		// Stored as seconds between frames, so a speed of 20 gives a new texture offset every 0.05
		// s.
		animationSpeed = 1.0f/b.electricAnimationSpeed;
		nextFrame = animationSpeed;
		duration = b.electricDuration;
		// World depth per unit of z scale, used to turn a wanted length into a scale.
		boundsZ = b.renderer.bounds.size.z/myTransform.localScale.z;
		tilingFactor = myMaterial.mainTextureScale.y;
		
		removeTargetsBehind = false;
	}
	
	static BBElectric() {
		BulletsProxy.onDisable += OnDisable; 
	}
	
	private static void OnDisable() {
		if ( activeBullet != null ) {
			activeBullet = null;
		}
	}
	
	private void SetSizeZ( float sizeZ ) {
		Vector3 scale = myTransform.localScale;
		// For example, boundsZ 2 and sizeZ 10 give scale.z 5.
		scale.z = sizeZ/boundsZ;
		myTransform.localScale = scale;
		
		// The collision radius along z follows the world scale.
		myRadius.z = myTransform.lossyScale.z*initRadius.z;
		
		Vector2 textureScale = myMaterial.mainTextureScale;
		// Tiling grows with the stretch to keep texel density steady; doubling scale.z over
		// initScale doubles the tiling.
		textureScale.y = tilingFactor*scale.z/initScale.z;
		myMaterial.mainTextureScale = textureScale;
   	}
	
	private void Animate() {
		nextFrame -= Time.deltaTime;
		if ( nextFrame > 0 ) return;
		// A random vertical offset at each frame interval produces the flicker.
		myMaterial.mainTextureOffset = new Vector2(0, Random.value);
		nextFrame = animationSpeed;
	}
	
	public override bool Move() {
		if ( nextTargetsUpdate <= 0 ) {
			UpdateTargets();
			nextTargetsUpdate = targetsUpdateInterval;
		} else {
			nextTargetsUpdate -= Time.deltaTime;
		}
		
		if ( timeLeft <= 0 ) {
			DestroyElectricBullet();
			return false;
		}
		timeLeft -= Time.deltaTime;
		
		Animate();
		return base.Move();
	}
	
	private void DestroyElectricBullet() {
		if ( activeBullet == this ) {
			if ( myTransform != null ) {
				myTransform.parent = GameManager.Bullets.transform;
			}
   			activeBullet = null;
		}
		DestroyBullet(false);
	}
	
	public override void Activate(Weapon parent) {
		Speed = 0;
		if ( activeBullet == null || activeBullet.gameObject == null ) {
			base.Activate(parent);
			activeBullet = this;
			timeLeft = duration;

			nextTargetsUpdate = targetsUpdateInterval;

			SetSizeZ(length);
			
			myTransform.parent = parent.CurrentFirePosition;
			// The beam points along the fire point's negative right axis and is centred half its
			// length out.
			Direction = -parent.CurrentFirePosition.right;
			myTransform.position = parent.CurrentFirePosition.position + Direction * (length * 0.5f);

			activeBullet = this;
		} else {
			activeBullet.timeLeft = duration;
			// The new instance is shrunk to zero, while the live beam keeps running.
			SetSizeZ(0);
   		}
	}
}

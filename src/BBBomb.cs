/*
 * Drives a bullet that lobs along a gravity arc to a target's spot, then sits pulsing for a set
 * time and explodes. Activate picks the target and solves the launch, and Move runs the flight
 * phase and then the bomb phase on one shared timer. Explode applies the stored damage once if the
 * target is within range, spawns an optional shockwave and removes the bullet.
 */
using UnityEngine;

public class BBBomb : BulletBehaviour {
	private enum State { Missle, Bomb };
	private State state;
	
	private IBulletTarget myTarget = null;

	private bool randomRotation = false;
	
	private float timeLeft;
	private float speedY;
	
	private float duration; // settings
	private float range; // settings
	private GameObject shockwavePrefab = null; // settings
	private float explosionDamage; // settings
	
	private const float gravity = -100.0f;
	private const float pulseRange = 0.18f;
	private const float pulseSpeed = 1440.0f;
	
	public BBBomb( Bullet b ) : base(b) {
		duration = b.bombDuration;
		range = b.bombRange;
		shockwavePrefab = b.bombShockwavePrefab;
		explosionDamage = damage;
		// Damage is zeroed after it is copied, so only Explode deals harm; collisions are also
		// switched off.
		Damage = 0;
		initScale = myTransform.localScale;
		randomRotation = b.randomBombRotation;
		processCollisions = false;
	}
	
	private void InitMovement() {
		// Enemy bombs aim at the current enemy target. Player bombs ask for a weapon target near
		// the bomb, and with none they fly 30 units along Direction.
		myTarget = isEnemy ? (GameManager.Enemies.CurrentTarget as IBulletTarget) : GameManager.Enemies.GetWeaponBulletTarget(myTransform.position);
		Vector3 endPos = myTarget != null ? myTarget.Position : myTransform.position + Direction*30; 
		
		Vector3 diff =  endPos - myTransform.position;
		diff.y = 0;
		
		Direction = diff.normalized;
		
		// Flight time is horizontal distance over Speed; the zero check below avoids dividing by
		// it.
		timeLeft = diff.magnitude/Speed;
		
		if ( timeLeft == 0 ) {
			speedY = 0;
		} else {
			float diffY = endPos.y - myTransform.position.y;
			// Vertical start speed that reaches endPos.y after timeLeft under gravity. With equal
			// heights and 2 s, speedY = (0 + 100*0.5*4)/2 = 100.
			speedY = (diffY - gravity*0.5f*timeLeft*timeLeft)/timeLeft;
		}
		
		state = State.Missle;
	}
	
	private void MoveMissle() {
		Vector3 newPos = myTransform.position;
		// Height moves by the current vertical speed before this frame's gravity is added, while
		// the horizontal step uses SpeedVector.
		newPos.y += speedY*Time.deltaTime;
		newPos += SpeedVector*Time.deltaTime;
		myTransform.position = newPos;
		speedY += gravity * Time.deltaTime;
	}
	
	private void ActivateParticles( bool activate ) {
		Component [] components = gameObject.GetComponentsInChildren( typeof(ParticleEmitter ) );
		foreach ( ParticleEmitter pe in components ) {
			pe.emit = activate;
		}
	}
	
	public override bool Move() {
		if ( state == State.Missle ) {
			timeLeft -= Time.deltaTime;
			// Once flight time runs out, the emitters stop and the same timer is reused as the
			// bomb's fuse.
			if ( timeLeft < 0 ) {
				ActivateParticles( false );
				timeLeft = duration;
				state = State.Bomb;
			} else {
				if ( randomRotation ) {
    				myTransform.rotation = Quaternion.Euler(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360) );
				}
				MoveMissle();
			}
		} else {
			timeLeft -= Time.deltaTime;
			if ( timeLeft < 0 ) {
				Explode();
				return false;
			}
			// Scale pulses around initScale by up to pulseRange, driven by time since landing
			// times pulseSpeed.
			myTransform.localScale = initScale*(1+Mathfx.Sin((duration-timeLeft)*pulseSpeed)*pulseRange);
		}
		return base.Move();
	}
	
	private void Explode() {
		if ( myTarget != null ) {
    		Vector3 dir = myTransform.position-myTarget.Position;
			dir.y = 0;
			// The range test ignores height, and only the target chosen at launch can be hit.
			if ( dir.magnitude < range ) {
    			myTarget.Hit( explosionDamage, myTransform.position, DamageType.Explosion );
			}
		}
		
		if ( shockwavePrefab != null ) {
    		GameManager.Animations.CreateShockwave( shockwavePrefab, myTransform, range );
		}
		DestroyBullet(true);
	}
	
	public override void Activate(Weapon parent) {
		base.Activate(parent);
		InitMovement();
		ActivateParticles(true);
	}
}

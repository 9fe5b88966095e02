/*
 * Makes a statue the enemies' target during a quest. It takes bullet hits and loses health, and as
 * health falls it breaks off parts and starts burning; it runs the fail actions when health drops
 * below zero. Activate reads a radius from the collider, removes the collider and points
 * GameManager.Enemies.CurrentTarget at the statue, and Deactivate hands the target back to the
 * player.
 */
using UnityEngine;

[System.Serializable]
public class StatueParts {
	public GameObject gameObject; // can be null
	public float hpProgress = 0.0f;
	public Transform particlesPosition; // can be null
	
	public void Update( float hpProgress, ParticleEmitter particlesPrefab, Sound sound ) {
		if ( gameObject == null ) return;
		// A part breaks when the health fraction falls below its hpProgress. Clearing gameObject
		// makes this happen only once.
		if ( hpProgress < this.hpProgress ) {
			if ( particlesPrefab != null && particlesPosition != null ) {
				Object.Instantiate(particlesPrefab, particlesPosition.position, Quaternion.identity);
			}
			sound.Play();
			Object.Destroy(gameObject);
			gameObject = null;
		}
	}
}

public class QuestStatue : Quest, IFollowTarget, IEnemyTarget, IBulletTarget {
	private Transform myTransform;
	private Renderer myRenderer;
	private float myRadius;
	
	public DSFloat health = new DSFloat(10.0f);
	
	public Trigger onFailActions;

	public StatueParts [] statueParts = new StatueParts[0];
	
	public ParticleEmitter destroyPartParticles;

	public float burnParticlesHpProgress = 0.25f;
	public ParticleEmitter burnParticles;

	public Sound soundDestroyPart = new Sound( AudioGroupID.Other );

	private float currentHealth;
	private float initHealth;
	
	public float hitInterval = 0.5f;
	private float lastHit;
	
	public override void Activate() {
		myTransform = transform;
		myRenderer = gameObject.GetComponentInChildren( typeof(Renderer) ) as Renderer;
		// The radius is the collider radius times x scale, read before the collider is destroyed
		// below.
		if ( collider is SphereCollider ) {
			myRadius = (collider as SphereCollider).radius*myTransform.localScale.x;
		} else if ( collider is CharacterController ) {
			myRadius = (collider as CharacterController).radius*myTransform.localScale.x;
		} else {
			Debug.Log("QuestStatue.Activate: can't find Collider attached to "+gameObject.name);
			myRadius = 0;
		}
		if ( collider != null ) {
			Destroy(collider);
		}
		soundDestroyPart.Init();
		base.Activate();
		
		GameManager.Enemies.CurrentTarget = this;
		health.Init();
		currentHealth = initHealth = health.value;
	}
	
	public override void Deactivate() {
		GameManager.Enemies.CurrentTarget = GameManager.Player;
		base.Deactivate();
	}
	
	// IFollowTarget
	public Vector3 Position {
		get { return myTransform.position; }
	}
	public float Radius {
		get { return myRadius; }
	}
	
	// IEnemyTarget
	public bool Killed {
		// Health of exactly 0 still counts as alive; only values below zero count as killed.
		get { return currentHealth < 0; }
	}
	public bool Destroyed {
		// this == null catches a destroyed component through Unity's equality.
		get { return this == null || myTransform == null || currentHealth < 0; }
	}	
	public bool VisibleOrRendererDisabled {
		get { return myRenderer.isVisible || !myRenderer.enabled; }
	}
	
	// IBulletTarget
	public bool Hit( float damage, Vector3 pos, DamageType damageType) {
		if ( Killed ) {
			return false;
		}
		// Hits within hitInterval of the last damaging hit still report true, but they deal
		// nothing and leave lastHit unchanged.
		if ( GameManager.GameTime - lastHit < hitInterval ) {
			return true;
		}
		lastHit = GameManager.GameTime;
		currentHealth -= damage;
		if ( currentHealth < 0 ) {
			// Fail actions run once, because later hits see Killed and return false.
			if ( onFailActions != null ) {
				onFailActions.Execute();
			}
			
		} else {
			// For example, 2 left out of 10 gives 0.2.
			UpdateStatueParts( currentHealth/initHealth );
		}
		return true;
	}
	
	private void UpdateStatueParts( float hpProgress ) {
		
		// A fraction of 0.2 is below the 0.25 default, so burning starts; nulling the field keeps
		// this from running again.
		if ( burnParticles != null && hpProgress < burnParticlesHpProgress ) {
			burnParticles.emit = true;
			burnParticles = null;
		}
		
		foreach ( StatueParts sp in statueParts ) {
			sp.Update(hpProgress, destroyPartParticles, soundDestroyPart);
		}
	}
}

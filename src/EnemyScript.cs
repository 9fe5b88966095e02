/*
 * Tracks an enemy's health and death. It registers with the EnemiesManager in Awake and leaves the
 * list when it is killed or destroyed. Start records the starting health and builds the per-enemy
 * script from its behaviour settings. Hit subtracts damage until health falls to zero or below.
 * Kill then marks the enemy killed and destroys it, unless the script's OnKill takes the
 * destruction over.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour, IBulletTarget, IEnemyTarget {
	public string id;
	public float health = 1;
	public bool immortal;
	public EnemyBehaviour behaviour;
	
	private Transform myTransform;
	private float initHealth;
	private bool killed;
	private EnemyBehaviourScript behaviourScript;
	
	private void Awake() {
		myTransform = transform;
		if ( GameManager.Enemies == null ) {
			Debug.Log("EnemyScript.Awake: no EnemiesManager in the scene for "+name);
		} else {
			GameManager.Enemies.Enemies.Add( this );
		}
	}
	
	private void Start() {
		initHealth = health;
		if ( behaviour != null ) {
			behaviourScript = behaviour.CreateEnemyBehaviourScript( this );
		}
	}
	
	private void OnDestroy() {
		Unregister();
	}
	
	private void Unregister() {
		EnemiesManager enemies = GameManager.Enemies;
		if ( enemies != null ) {
			enemies.Enemies.Remove( this );
		}
	}
	
	public string ID {
		get { return id; }
	}
	
	public Vector3 Position {
		get { return myTransform.position; }
		set { myTransform.position = value; }
	}
	
	/// 1 before Start has read the initial health.
	public float HealthProgress {
		get { return initHealth > 0 ? health/initHealth : 1; }
	}
	
	public bool Killed {
		get { return killed; }
	}
	
	public bool Destroyed {
		// Unity's overloaded == makes this true once the object is destroyed, even while a
		// reference to it is still held.
		get { return this == null; }
	}
	
	public bool Hit( float damage, Vector3 pos, DamageType damageType ) {
		// Immortal or already killed enemies take no damage and return false.
		if ( immortal || killed ) {
			return false;
		}
		health -= damage;
		if ( health <= 0 ) {
			Kill();
		}
		return true;
	}
	
	/// Once only; the behaviour script may take over the destruction (a barrel explodes first).
	public void Kill() {
		if ( killed ) return;
		killed = true;
		// Unregistering at once keeps a dying enemy, such as an exploding barrel, out of the list
		// before its object goes.
		Unregister();
		if ( behaviourScript == null || !behaviourScript.OnKill() ) {
			Destroy( gameObject );
		}
	}
}

/*
 * The stick callbacks only store the move input or fire the weapon. FixedUpdate turns the stored
 * input, plus AdditionalMovement, into one CharacterController.Move per step. Hit subtracts
 * armor-reduced damage and calls Kill at zero health. Once killed, the stick neither moves nor
 * fires, but AdditionalMovement still moves the body.
 */
using UnityEngine;

/// <summary>
/// The player: walks by the move stick in the camera's yaw, fires its weapon by the fire stick,
/// and takes hits through its armor.
/// </summary>
public class Player : MonoBehaviour, IAnalogStickController, IFollowTarget, IEnemyTarget, IBulletTarget {
	public float speed = 30;
	public float health = 100;
	public Armor armor = new Armor();
	public int armorLevel;
	public Weapon weapon;
	
	private Transform myTransform;
	private CharacterController characterController;
	private Vector3 additionalMovement;
	private Vector2 stickInput;
	private bool movementEnabled = true;
	private bool killed;
	
	private void Awake() {
		myTransform = transform;
	}
	
	private void FixedUpdate() {
		// While paused, nothing moves, including AdditionalMovement.
		if ( GameManager.Paused ) return;
		// additionalMovement is already a per-step displacement (see TriggerVacuum).
		Vector3 motion = additionalMovement;
		if ( movementEnabled && !killed && stickInput.sqrMagnitude > 0 ) {
			// Without a camera, stick directions are taken along the world axes.
			Quaternion yaw = GameManager.CameraScript != null ? GameManager.CameraScript.rotationY : Quaternion.identity;
			// GUI y points down, so up on the stick is forward.
			Vector3 dir = (yaw*new Vector3(stickInput.x, 0, -stickInput.y)).normalized;
			// The player faces the way it walks.
			myTransform.rotation = Quaternion.LookRotation( dir );
			// dir is normalized, so any deflection walks at full speed: speed 30 with a 0.02 s
			// step moves 0.6 units.
			motion += dir*speed*Time.fixedDeltaTime;
		}
		if ( motion.sqrMagnitude > 0 ) {
			CharacterController.Move( motion );
		}
	}
	
	public Vector3 Position {
		get { return myTransform.position; }
	}
	
	public float Radius {
		get { return CharacterController.radius; }
	}
	
	public CharacterController CharacterController {
		get {
			if ( characterController == null ) {
				// Looked up on first use and then cached; Radius and FixedUpdate both go through
				// it.
				characterController = GetComponent( typeof(CharacterController) ) as CharacterController;
			}
			return characterController;
		}
	}
	
	public Vector3 AdditionalMovement {
		get { return additionalMovement; }
		set { additionalMovement = value; }
	}
	
	public bool MovementEnabled {
		get { return movementEnabled; }
		set { movementEnabled = value; }
	}
	
	public void Kill() {
		// A second Kill does nothing, so the log line prints only once.
		if ( killed ) return;
		health = 0;
		killed = true;
		Debug.Log("Player.Kill: the player is dead");
	}
	
	// IEnemyTarget
	public bool Killed {
		get { return killed; }
	}
	public bool Destroyed {
		// Unity's overloaded == makes this true once the object has been destroyed.
		get { return this == null; }
	}
	
	// IBulletTarget
	public bool Hit( float damage, Vector3 pos, DamageType damageType ) {
		// Once dead, the player refuses hits and returns false.
		if ( killed ) return false;
		health -= armor.UpdateDamage( damage, damageType, armorLevel );
		// Health of exactly 0 also kills.
		if ( health <= 0 ) {
			Kill();
		}
		return true;
	}
	
	// IAnalogStickController
	public void OnStickBegin( AnalogStickType type, Vector2 position ) {
		if ( type == AnalogStickType.MoveStick ) {
			stickInput = position;
		} else if ( weapon != null && !killed ) {
			weapon.Fire();
		}
	}
	
	public void SetStickInput( AnalogStickType type, Vector2 position, Vector2 delta ) {
		if ( type == AnalogStickType.MoveStick ) {
			stickInput = position;
		}
	}
	
	public void OnStickEnd( AnalogStickType type ) {
		if ( type == AnalogStickType.MoveStick ) {
			// Releasing the move stick stops walking; releasing the other stick changes nothing.
			stickInput = Vector2.zero;
		}
	}
}

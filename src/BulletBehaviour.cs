using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the bullet kinds. It does not move the bullet; with processCollisions it hits each
/// target in its list that lies inside its box, once per UpdateTargets.
/// </summary>
public class BulletBehaviour {
	protected Transform myTransform;
	protected GameObject gameObject;
	protected Renderer renderer;
	
	protected float damage;
	protected DamageType damageType;
	protected Vector3 initScale;
	protected Vector3 initRadius; // local units
	protected Vector3 myRadius; // world units
	protected bool isEnemy;
	
	protected bool processCollisions = true;
	protected bool removeTargetsBehind = true;
	protected bool updateTargetsAtActivate = true;
	
	private float speed;
	private Vector3 direction;
	private Quaternion initRotation;
	private List<IBulletTarget> targets = new List<IBulletTarget>();
	
	public BulletBehaviour( Bullet b ) {
		myTransform = b.transform;
		gameObject = b.gameObject;
		renderer = b.renderer;
		damage = b.damage;
		damageType = b.damageType;
		speed = b.speed;
		direction = myTransform.forward;
		initRotation = myTransform.rotation;
		initScale = myTransform.localScale;
		initRadius = b.radius;
		myRadius = Vector3.Scale( initRadius, myTransform.lossyScale );
	}
	
	protected float Damage {
		get { return damage; }
		set { damage = value; }
	}
	
	protected float Speed {
		get { return speed; }
		set { speed = value; }
	}
	
	protected Vector3 Direction {
		get { return direction; }
		set { direction = value; }
	}
	
	protected Vector3 SpeedVector {
		get { return direction*speed; }
	}
	
	public virtual void Activate( Weapon parent ) {
		isEnemy = parent.IsEnemy;
		if ( updateTargetsAtActivate ) {
			UpdateTargets();
		}
	}
	
	/// Returns false once the bullet is done.
	public virtual bool Move() {
		if ( !processCollisions ) return true;
		// The box's z axis runs along Direction, turned as the bullet turned since it was made (a blade
		// rides its weapon), and its x axis across it; height is not tested.
		Vector3 forward = myTransform.rotation*Quaternion.Inverse(initRotation)*direction;
		forward.y = 0;
		forward = forward.normalized;
		Vector3 right = Vector3.Cross( Vector3.up, forward );
		for ( int i = targets.Count-1; i >= 0; i-- ) {
			IBulletTarget t = targets[i];
			IEnemyTarget et = t as IEnemyTarget;
			if ( et != null && (et.Destroyed || et.Killed) ) {
				targets.RemoveAt(i);
				continue;
			}
			Vector3 diff = t.Position-myTransform.position;
			if ( Mathf.Abs(Vector3.Dot(forward, diff)) <= myRadius.z && Mathf.Abs(Vector3.Dot(right, diff)) <= myRadius.x ) {
				targets.RemoveAt(i);
				t.Hit( damage, myTransform.position, damageType );
			}
		}
		return true;
	}
	
	/// Player bullets aim at the live enemies, enemy bullets at the enemies' current target.
	protected void UpdateTargets() {
		targets.Clear();
		if ( isEnemy ) {
			IBulletTarget t = GameManager.Enemies.CurrentTarget as IBulletTarget;
			if ( t != null ) targets.Add( t );
		} else {
			foreach ( EnemyScript e in GameManager.Enemies.Enemies ) {
				targets.Add( e );
			}
		}
		if ( removeTargetsBehind ) {
			for ( int i = targets.Count-1; i >= 0; i-- ) {
				if ( Vector3.Dot(targets[i].Position-myTransform.position, direction) < 0 ) {
					targets.RemoveAt(i);
				}
			}
		}
	}
	
	protected void DestroyBullet( bool hit ) {
		Object.Destroy( gameObject );
	}
}

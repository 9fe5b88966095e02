using UnityEngine;

public class Weapon : MonoBehaviour {
	public Transform firePosition;
	public GameObject bulletPrefab;
	
	/// firePosition, or the weapon itself when none is set.
	public Transform CurrentFirePosition {
		get { return firePosition != null ? firePosition : transform; }
	}
	
	/// True when the weapon sits on or under an enemy's object.
	public bool IsEnemy {
		get {
			for ( Transform t = transform; t != null; t = t.parent ) {
				if ( t.GetComponent(typeof(EnemyScript)) != null ) return true;
			}
			return false;
		}
	}
	
	public void Fire() {
		if ( bulletPrefab == null ) {
			Debug.Log("Weapon.Fire: bulletPrefab is null on "+name);
			return;
		}
		Transform fp = CurrentFirePosition;
		GameObject obj = Instantiate( bulletPrefab, fp.position, fp.rotation ) as GameObject;
		if ( GameManager.Bullets != null ) {
			obj.transform.parent = GameManager.Bullets.transform;
		}
		Bullet bullet = obj.GetComponent( typeof(Bullet) ) as Bullet;
		if ( bullet == null ) {
			Debug.Log("Weapon.Fire: bulletPrefab has no Bullet on "+name);
			return;
		}
		bullet.Activate( this );
	}
}

using UnityEngine;

/// <summary>
/// Bullet settings; the behaviour chosen by type does the work, and Update runs it until it ends.
/// </summary>
public class Bullet : MonoBehaviour {
	public BulletType type;
	public float damage = 1;
	public DamageType damageType = DamageType.Bullet;
	public float speed = 50;
	public Vector3 radius = new Vector3(1, 1, 1); // half-extents of the hit box, local units
	
	public float bombDuration = 1;
	public float bombRange = 10;
	public GameObject bombShockwavePrefab;
	public bool randomBombRotation;
	
	public float chainsawDuration = 1;
	public float chainsawLength; // 0: the renderer's z size
	
	public DSFloat length = new DSFloat(50);
	public float electricAnimationSpeed = 20; // frames per second
	public float electricDuration = 1;
	
	public GameObject enemyPrefab;
	public float enemyOffset;
	
	private BulletBehaviour behaviour;
	
	public void Activate( Weapon weapon ) {
		switch ( type ) {
		case BulletType.Bomb : behaviour = new BBBomb(this); break;
		case BulletType.Chainsaw : behaviour = new BBChainsaw(this); break;
		case BulletType.Electric : behaviour = new BBElectric(this); break;
		case BulletType.Enemy : behaviour = new BBEnemy(this); break;
		}
		behaviour.Activate( weapon );
	}
	
	private void Update() {
		if ( behaviour != null && !behaviour.Move() ) {
			behaviour = null;
			// Behaviours that end without destroying themselves (BBEnemy) are removed here.
			if ( this != null ) {
				Destroy( gameObject );
			}
		}
	}
}

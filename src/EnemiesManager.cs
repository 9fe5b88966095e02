using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the live enemies (they register themselves) and the target they go for.
/// </summary>
public class EnemiesManager : MonoBehaviour {
	private List<EnemyScript> enemies = new List<EnemyScript>();
	private IFollowTarget currentTarget;
	
	public List<EnemyScript> Enemies {
		get { return enemies; }
	}
	
	/// The player unless a quest has set another target.
	public IFollowTarget CurrentTarget {
		get { return currentTarget != null ? currentTarget : GameManager.Player; }
		set { currentTarget = value; }
	}
	
	public bool ActiveEnemiesExist {
		get { return enemies.Count > 0; }
	}
	
	/// The nearest live enemy, or null.
	public IBulletTarget GetWeaponBulletTarget( Vector3 pos ) {
		EnemyScript nearest = null;
		float nearestDist = float.MaxValue;
		foreach ( EnemyScript e in enemies ) {
			float dist = (e.Position-pos).sqrMagnitude;
			if ( dist < nearestDist ) {
				nearest = e;
				nearestDist = dist;
			}
		}
		return nearest;
	}
	
	public EnemyScript FindEnemyWithID( string id ) {
		foreach ( EnemyScript e in enemies ) {
			if ( e.ID == id ) return e;
		}
		return null;
	}
	
	public EnemyScript FindEnemyForGameObject( GameObject obj ) {
		foreach ( EnemyScript e in enemies ) {
			if ( e.gameObject == obj ) return e;
		}
		return null;
	}
}

/*
 * A wave keeps one spawned object per prefab slot, placed at the generator's transform. Activate
 * remembers the generator and spawns every slot. While the wave is active and infinite, Update
 * respawns any slot whose object is gone or whose enemy is killed or destroyed. KillEnemies kills
 * the live enemies, and Deactivate only stops the respawning.
 */
using UnityEngine;

/// <summary>One enemy of each prefab; while infinite, a dead enemy is replaced.</summary>
[System.Serializable]
public class EnemyWave {
	public GameObject[] enemyPrefabs = new GameObject[0];
	public bool infinite;
	
	private EnemiesGenerator generator;
	private GameObject[] enemies = new GameObject[0];
	private bool active;
	
	public void Activate(EnemiesGenerator generator) {
		this.generator = generator;
		active = true;
		// Activating again replaces the slots, so earlier spawns are no longer tracked.
		enemies = new GameObject[enemyPrefabs.Length];
		for(int i=0; i<enemies.Length; i++) {
			if(enemyPrefabs[i] == null) {
				Debug.Log("EnemyWave.Activate: enemy prefab " + i + " is null on object " + generator.name);
			}
			Spawn(i);
		}
	}
	
	public void Update() {
		if(!active || !infinite) { return; }
		for(int i=0; i<enemies.Length; i++) {
			// A spawned object without an EnemyScript counts as alive, because IsDead returns
			// false for null.
			if(enemies[i] == null || IsDead(Enemy(i))) {
				Spawn(i);
			}
		}
	}
	
	public void KillEnemies() {
		for(int i=0; i<enemies.Length; i++) {
			EnemyScript e = Enemy(i);
			if(e != null && !IsDead(e)) {
				e.Kill();
			}
		}
	}
	
	public void Deactivate() {
		active = false;
	}
	
	private void Spawn(int i) {
		if(enemyPrefabs[i] == null) { return; }
		Transform t = generator.transform;
		enemies[i] = Object.Instantiate(enemyPrefabs[i], t.position, t.rotation) as GameObject;
	}
	
	private EnemyScript Enemy(int i) {
		if(enemies[i] == null) { return null; }
		return enemies[i].GetComponent(typeof(EnemyScript)) as EnemyScript;
	}
	
	private bool IsDead(EnemyScript e) {
		return e != null && (e.Killed || e.Destroyed);
	}
}

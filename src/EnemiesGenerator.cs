/*
 * Spawns enemy waves at this object's transform. ActivateWave starts one by index and logs and
 * returns null when the index is out of range. Update ticks every wave so that infinite ones
 * respawn their dead.
 */
using UnityEngine;

/// <summary>Spawns waves of enemies at its position.</summary>
public class EnemiesGenerator : MonoBehaviour {
	public EnemyWave[] waves = new EnemyWave[0];
	
	public EnemyWave ActivateWave(int index) {
		if(index < 0 || index >= waves.Length) {
			Debug.Log("EnemiesGenerator.ActivateWave: no wave " + index + " on object " + name);
			return null;
		}
		waves[index].Activate(this);
		return waves[index];
	}
	
	private void Update() {
		foreach(EnemyWave w in waves) {
			w.Update();
		}
	}
}

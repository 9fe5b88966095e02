/*
 * Runs a boss fight. Activation needs an EnemiesGenerator on the same object; it turns on the
 * arena colliders and locks, starts wave 0 as an endless wave and shows the boss health bar. A
 * coroutine finds the boss by ID, makes it mortal and feeds its health to the bar each frame. When
 * the boss is gone or dead, the coroutine calls Deactivate, which stops and clears the wave, plays
 * the finish sound and tears the arena down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestClownChainsaw : Quest {
	private EnemiesGenerator enemiesGenerator;
	private EnemyWave wave;
	
	public GameObject [] colliders;
	public Transform [] lockTargets;
	public QuestArenaLock lockPrefab;
	
	private List<QuestArenaLock> locks = new List<QuestArenaLock>();
	
	public Sound soundStart = new Sound( AudioGroupID.Other );
	public Sound soundFinish = new Sound( AudioGroupID.Other );

	private EnemyScript boss;
	
	private GUIGameplay gui;
	
	public override void Activate() {
		base.Activate();
		
		enemiesGenerator = gameObject.GetComponent( typeof(EnemiesGenerator) ) as EnemiesGenerator;
		if ( enemiesGenerator == null ) {
			Debug.Log("QuestClownChainsaw: something went wrong");
			// Without a generator the component removes itself and does nothing else.
			Destroy(this);
			return;
		}
		// gui is kept for Deactivate, which hides the bar.
		gui = GameManager.Gameplay.gui;

		gui.ShowBossProgress(true);
		gui.SetBossProgress(1.0f);
		
		ActivateColliders( true );
		CreateLocks();
		
		soundStart.Init();
		soundFinish.Init();
		soundStart.Play( GameManager.Player.Position );
		
		StartWave();
		StartCoroutine( ClownChainsawCoroutine() );
	}

	public override void Deactivate() {
		base.Deactivate();
		
		StopWave();

		soundFinish.Play( GameManager.Player.Position );
		ActivateColliders( false );
		DestroyLocks();
		
		gui.ShowBossProgress(false);
	}

	private IEnumerator ClownChainsawCoroutine() {
		// StartCoroutine runs this up to the first yield at once, so the boss is looked up right
		// after wave 0 starts.
		boss = GameManager.Enemies.FindEnemyWithID("clown_chainsaw");
		boss.immortal = false;
		
		while ( boss != null && !boss.Destroyed && !boss.Killed ) {
			gui.SetBossProgress( boss.HealthProgress );
			yield return null;
		}
		
		Deactivate();
		yield return null;
	}
	

	private void ActivateColliders( bool activate ) {
		foreach ( GameObject obj in colliders ) {
			obj.active = activate;
		}
	}
	
	private void CreateLocks() {
		if ( lockPrefab == null ) return;
		foreach ( Transform t in lockTargets ) {
			locks.Add( Instantiate(lockPrefab, t.position, t.rotation) as QuestArenaLock );
		}
	}
	
	private void DestroyLocks() {
		foreach ( QuestArenaLock l in locks ) {
			// Locks are only deactivated here, and the list keeps its entries.
			l.Deactivate();
		}
	}
	

	private void StartWave() {
		wave = enemiesGenerator.ActivateWave(0);
		wave.infinite = true;
	}
	
	private void StopWave() {
		wave.KillEnemies();
		wave.Deactivate();
	}
}

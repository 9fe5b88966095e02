/*
 * Runs the clown-chainsaw arena quest and the statue objective, each in a fresh Scene. Objects are
 * made inactive with Scene.Off, wired with prefabs and fields, then switched on and advanced with
 * Run. Assertions then read the boss bar, enemies, colliders and the log. Sounds are counted by
 * Plays, which scans the console text that the Scene captures.
 */
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class QuestTests
{
	static int Plays(Scene scene)
	{
		// Splitting on the marker gives one more piece than there are matches: a log holding two
		// "Sound.Play" entries splits into three pieces, so the count is 2, and an empty log gives
		// one piece and 0.
		return scene.log.ToString().Split("Sound.Play").Length - 1;
	}

	[Fact]
	public void ClownChainsawLocksTheArenaUntilTheBossDies()
	{
		using(Scene scene = new Scene())
		{
			// The quest object comes first in the level, so it starts before the boss.
			GameObject quest = Scene.Off("quest");
			GameObject minionPrefab = Scene.Off("minion");
			GameObject lockObject = Scene.Off("lock");
			GameObject wall = Scene.Off("wall");
			EnemyScript boss = Scene.Enemy("clown_chainsaw", new Vector3(0, 0, 20));
			boss.health = 10;
			// Starting immortal lets the first checks show that the quest cleared the flag when
			// the fight opened.
			boss.immortal = true;
			minionPrefab.AddComponent<CharacterController>();
			minionPrefab.AddComponent<EnemyScript>().id = "minion";
			Engine.MakePrefab(minionPrefab);
			QuestArenaLock lockPrefab = lockObject.AddComponent<QuestArenaLock>();
			Engine.MakePrefab(lockObject);
			Transform lockTarget = new GameObject("lockTarget").transform;
			lockTarget.position = new Vector3(5, 0, 5);
			EnemyWave wave = new EnemyWave();
			wave.enemyPrefabs = new GameObject[] { minionPrefab };
			quest.AddComponent<EnemiesGenerator>().waves = new EnemyWave[] { wave };
			QuestClownChainsaw clownChainsaw = quest.AddComponent<QuestClownChainsaw>();
			clownChainsaw.colliders = new GameObject[] { wall };
			clownChainsaw.lockTargets = new Transform[] { lockTarget };
			clownChainsaw.lockPrefab = lockPrefab;
			GUIProgressBar bar = scene.gameplay.gui.bossProgress;
			quest.active = true;
			scene.Run(0.1f);
			// Single demands exactly one QuestArenaLock, so the component on the lockObject prefab
			// must not be counted, and one copy must sit at the only lock target.
			QuestArenaLock arenaLock = (QuestArenaLock)Single(Object.FindObjectsOfType(typeof(QuestArenaLock)));
			Equal(lockTarget.position, arenaLock.transform.position);
			True(bar.Enabled && wall.active && !boss.immortal && Plays(scene) == 1);
			Equal(1, bar.Progress);
			// The 10-health boss takes 5, so the bar should read 5 / 10 = 0.5 after the next
			// frames; killing the minion in between checks that an enemy with id "minion" is
			// present again afterwards.
			boss.Hit(5, Vector3.zero, DamageType.Bullet);
			EnemyScript minion = scene.enemies.FindEnemyWithID("minion");
			minion.Kill();
			scene.Run(0.1f);
			Equal(0.5f, bar.Progress);
			minion = scene.enemies.FindEnemyWithID("minion");
			True(minion != null);
			boss.Kill();
			scene.Run(0.1f);
			// Boss death closes the arena: the remaining minion dies, the bar hides, the wall and
			// the lock are switched off, no enemies are left and a second sound has played.
			True(minion.Killed && !bar.Enabled && !wall.active && !arenaLock.gameObject.active);
			Empty(scene.enemies.Enemies);
			Equal(2, Plays(scene));
		}
	}

	[Fact]
	public void ClownChainsawWithoutGeneratorLogsAndGoes()
	{
		using(Scene scene = new Scene())
		{
			GameObject quest = Scene.Off("quest");
			QuestClownChainsaw clownChainsaw = quest.AddComponent<QuestClownChainsaw>();
			scene.Run(0.1f);
			// Hiding the bar before activation means the last check proves that the failing quest
			// leaves it hidden.
			scene.gameplay.gui.ShowBossProgress(false);
			quest.active = true;
			scene.Run(0.1f);
			Contains("QuestClownChainsaw: something went wrong", scene.log.ToString());
			// Unity equality reports a destroyed component as null, so this expects the quest to
			// have removed itself after logging.
			True(clownChainsaw == null && !scene.gameplay.gui.bossProgress.Enabled);
		}
	}

	static GameObject Part(QuestStatue statue, int index, float hpProgress)
	{
		// Writes into the slot at index, so statueParts must be allocated first; each part's own
		// transform serves as its particle position.
		StatueParts part = statue.statueParts[index] = new StatueParts();
		part.gameObject = new GameObject("part");
		part.gameObject.transform.position = new Vector3(index, 3, 0);
		part.particlesPosition = part.gameObject.transform;
		part.hpProgress = hpProgress;
		return part.gameObject;
	}

	[Fact]
	public void StatueDrawsEnemiesBreaksBurnsAndFails()
	{
		using(Scene scene = new Scene())
		{
			GameObject particlesPrefab = Scene.Off("particles");
			GameObject statueObject = Scene.Off("statue");
			ParticleEmitter burn = new GameObject("burn").AddComponent<ParticleEmitter>();
			burn.emit = false;
			Trigger onFail = new GameObject("fail").AddComponent<Trigger>();
			statueObject.AddComponent<SphereCollider>().radius = 2;
			QuestStatue statue = statueObject.AddComponent<QuestStatue>();
			statue.destroyPartParticles = particlesPrefab.AddComponent<ParticleEmitter>();
			Engine.MakePrefab(particlesPrefab);
			statue.statueParts = new StatueParts[2];
			GameObject firstPart = Part(statue, 0, 0.7f);
			// The part with the higher hpProgress, 0.7, is expected to break first, and the 0.3
			// one only after more damage.
			GameObject secondPart = Part(statue, 1, 0.3f);
			statue.burnParticles = burn;
			statue.onFailActions = onFail;
			scene.Run(1);
			statueObject.active = true;
			scene.Run(0.02f);
			Same(statue, scene.enemies.CurrentTarget);
			Equal(2, statue.Radius);
			statue.Hit(2, Vector3.zero, DamageType.Enemy);
			scene.Run(0.2f);
			True(statue.Hit(2, Vector3.zero, DamageType.Enemy));
			True(firstPart != null);
			scene.Run(0.4f);
			statue.Hit(2, Vector3.zero, DamageType.Enemy);
			Object[] particles = Object.FindObjectsOfType(typeof(ParticleEmitter));
			// Two emitters means burn plus one spawned copy of the part particles; the prefab's
			// own emitter is not counted.
			True(firstPart == null && secondPart != null && !burn.emit && particles.Length == 2 && Plays(scene) == 1);
			scene.Run(0.6f);
			statue.Hit(4, Vector3.zero, DamageType.Enemy);
			// Losing the last part starts the burn emitter but neither fires onFail nor kills the
			// statue; the final 2.5 damage does both, destroying the onFail trigger.
			True(secondPart == null && burn.emit && onFail != null && !statue.Killed);
			scene.Run(0.6f);
			statue.Hit(2.5f, Vector3.zero, DamageType.Enemy);
			True(onFail == null && statue.Killed);
			statue.Deactivate();
			// Deactivate hands the enemies' target back to the player.
			Same(scene.player, scene.enemies.CurrentTarget);
		}
	}
}

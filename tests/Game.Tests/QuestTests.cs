using UnityEngine;
using Xunit;

public class QuestTests
{
	static GameObject Off(string name)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		return go;
	}

	static int Plays(Scene s)
	{
		return s.log.ToString().Split("Sound.Play").Length - 1;
	}

	[Fact]
	public void ClownChainsawLocksTheArenaUntilTheBossDies()
	{
		using(Scene s = new Scene())
		{
			// The quest object comes first in the level, so it starts before the boss.
			GameObject q = Off("quest"), m = Off("minion"), l = Off("lock"), wall = Off("wall");
			EnemyScript boss = Scene.Enemy("clown_chainsaw", new Vector3(0, 0, 20));
			boss.health = 10;
			boss.immortal = true;
			m.AddComponent<CharacterController>();
			m.AddComponent<EnemyScript>().id = "minion";
			Engine.MakePrefab(m);
			QuestArenaLock lp = l.AddComponent<QuestArenaLock>();
			Engine.MakePrefab(l);
			Transform at = new GameObject("at").transform;
			at.position = new Vector3(5, 0, 5);
			EnemyWave w = new EnemyWave();
			w.enemyPrefabs = new GameObject[] { m };
			q.AddComponent<EnemiesGenerator>().waves = new EnemyWave[] { w };
			QuestClownChainsaw c = q.AddComponent<QuestClownChainsaw>();
			c.colliders = new GameObject[] { wall };
			c.lockTargets = new Transform[] { at };
			c.lockPrefab = lp;
			GUIProgressBar bar = s.gameplay.gui.bossProgress;
			q.active = true;
			s.Run(0.1f);
			QuestArenaLock k = (QuestArenaLock)Assert.Single(Object.FindObjectsOfType(typeof(QuestArenaLock)));
			Assert.Equal(at.position, k.transform.position);
			Assert.True(bar.Enabled && wall.active && !boss.immortal && Plays(s) == 1);
			Assert.Equal(1, bar.Progress);
			boss.Hit(5, Vector3.zero, DamageType.Bullet);
			EnemyScript e = s.enemies.FindEnemyWithID("minion");
			e.Kill();
			s.Run(0.1f);
			Assert.Equal(0.5f, bar.Progress);
			e = s.enemies.FindEnemyWithID("minion");
			Assert.True(e != null);
			boss.Kill();
			s.Run(0.1f);
			Assert.True(e.Killed && !bar.Enabled && !wall.active && !k.gameObject.active);
			Assert.Empty(s.enemies.Enemies);
			Assert.Equal(2, Plays(s));
		}
	}

	[Fact]
	public void ClownChainsawWithoutGeneratorLogsAndGoes()
	{
		using(Scene s = new Scene())
		{
			GameObject q = Off("quest");
			QuestClownChainsaw c = q.AddComponent<QuestClownChainsaw>();
			s.Run(0.1f);
			s.gameplay.gui.ShowBossProgress(false);
			q.active = true;
			s.Run(0.1f);
			Assert.Contains("QuestClownChainsaw: something went wrong", s.log.ToString());
			Assert.True(c == null && !s.gameplay.gui.bossProgress.Enabled);
		}
	}

	static GameObject Part(QuestStatue q, int i, float hp)
	{
		StatueParts p = q.statueParts[i] = new StatueParts();
		p.gameObject = new GameObject("part");
		p.gameObject.transform.position = new Vector3(i, 3, 0);
		p.particlesPosition = p.gameObject.transform;
		p.hpProgress = hp;
		return p.gameObject;
	}

	[Fact]
	public void StatueDrawsEnemiesBreaksBurnsAndFails()
	{
		using(Scene s = new Scene())
		{
			GameObject pp = Off("particles"), go = Off("statue");
			ParticleEmitter burn = new GameObject("burn").AddComponent<ParticleEmitter>();
			burn.emit = false;
			Trigger fail = new GameObject("fail").AddComponent<Trigger>();
			go.AddComponent<SphereCollider>().radius = 2;
			QuestStatue q = go.AddComponent<QuestStatue>();
			q.destroyPartParticles = pp.AddComponent<ParticleEmitter>();
			Engine.MakePrefab(pp);
			q.statueParts = new StatueParts[2];
			GameObject a = Part(q, 0, 0.7f), b = Part(q, 1, 0.3f);
			q.burnParticles = burn;
			q.onFailActions = fail;
			s.Run(1);
			go.active = true;
			s.Run(0.02f);
			Assert.Same(q, s.enemies.CurrentTarget);
			Assert.Equal(2, q.Radius);
			q.Hit(2, Vector3.zero, DamageType.Enemy);
			s.Run(0.2f);
			Assert.True(q.Hit(2, Vector3.zero, DamageType.Enemy));
			Assert.True(a != null);
			s.Run(0.4f);
			q.Hit(2, Vector3.zero, DamageType.Enemy);
			Object[] fx = Object.FindObjectsOfType(typeof(ParticleEmitter));
			Assert.True(a == null && b != null && !burn.emit && fx.Length == 2 && Plays(s) == 1);
			s.Run(0.6f);
			q.Hit(4, Vector3.zero, DamageType.Enemy);
			Assert.True(b == null && burn.emit && fail != null && !q.Killed);
			s.Run(0.6f);
			q.Hit(2.5f, Vector3.zero, DamageType.Enemy);
			Assert.True(fail == null && q.Killed);
			q.Deactivate();
			Assert.Same(s.player, s.enemies.CurrentTarget);
		}
	}
}

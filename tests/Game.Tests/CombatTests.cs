using UnityEngine;
using Xunit;

public class CombatTests
{
	static Bullet Prefab(BulletType t)
	{
		GameObject go = new GameObject("Bullet");
		go.active = false;
		go.AddComponent<Renderer>();
		Bullet b = go.AddComponent<Bullet>();
		b.type = t;
		Engine.MakePrefab(go);
		return b;
	}

	static GameObject Particles()
	{
		GameObject go = new GameObject("Particles");
		go.active = false;
		go.AddComponent<ParticleEmitter>();
		Engine.MakePrefab(go);
		return go;
	}

	static Transform Found(System.Type t)
	{
		Object[] a = Object.FindObjectsOfType(t);
		return a.Length == 1 ? ((Component)a[0]).transform : null;
	}

	static Object[] Live()
	{
		return Object.FindObjectsOfType(typeof(Bullet));
	}

	// the player's fire stick, bottom right of the 480x320 screen
	static void Shoot(Scene s, GameObject prefab)
	{
		if(s.player.weapon == null) { s.player.weapon = s.player.gameObject.AddComponent<Weapon>(); }
		s.player.weapon.bulletPrefab = prefab;
		Scene.Touch(1, 408, 256, TouchPhase.Began);
		Engine.Frame(0.02f);
		Input.touches = new Touch[0];
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, actual.ToString());
	}

	[Fact]
	public void EnemyBombHitsPlayerThroughArmor()
	{
		using(Scene s = new Scene())
		{
			s.player.armor.explosion = new Range(0, 1);
			s.player.armorLevel = 5;
			EnemyScript e = Scene.Enemy("gunner", new Vector3(0, 0, 25));
			GameObject g = new GameObject("Gun");
			g.transform.parent = e.transform;
			g.transform.localPosition = Vector3.zero;
			Weapon w = g.AddComponent<Weapon>();
			Bullet b = Prefab(BulletType.Bomb);
			b.damage = 20;
			b.bombDuration = 0.2f;
			w.bulletPrefab = b.gameObject;
			s.Run(0.1f);
			w.Fire();
			s.Run(0.6f);
			Assert.Equal(100, s.player.health);
			s.Run(0.3f);
			Assert.Equal(85, s.player.health, 3);
			Assert.Equal(1, e.health);
		}
	}

	[Fact]
	public void ArmorClampsAndPassesUnlistedTypes()
	{
		using(Scene s = new Scene())
		{
			Armor a = new Armor();
			a.fire = new Range(-1, 2);
			a.laser = new Range(0, 0.5f);
			a.enemy = a.bullet = a.zombie = a.explosion = a.drop = new Range(1, 1);
			Assert.Equal(10, a.UpdateDamage(10, DamageType.Fire, 0), 3);
			Assert.Equal(0, a.UpdateDamage(10, DamageType.Fire, 20), 3);
			Assert.Equal(5, a.UpdateDamage(10, DamageType.Laser, 40), 3);
			Assert.Equal(10, a.UpdateDamage(10, DamageType.Other, 20), 3);
		}
	}

	[Fact]
	public void BombArcsToNearestEnemyPulsesAndExplodes()
	{
		using(Scene s = new Scene())
		{
			EnemyScript near = Scene.Enemy("near", new Vector3(20, 0, 0));
			EnemyScript far = Scene.Enemy("far", new Vector3(0, 0, 40));
			far.health = near.health = 10;
			Bullet b = Prefab(BulletType.Bomb);
			b.damage = 4;
			b.bombDuration = 0.3f;
			b.bombShockwavePrefab = Particles();
			Shoot(s, b.gameObject);
			Transform t = ((Bullet)Live()[0]).transform;
			s.Run(0.2f);
			Assert.InRange(t.position.y, 1, 3);
			s.Run(0.3f);
			Assert.InRange(t.position.x, 18.5f, 20.5f);
			Assert.Equal(10, near.health);
			s.Run(0.3f);
			Assert.Empty(Live());
			Assert.Equal(6, near.health);
			Assert.Equal(10, far.health);
			Assert.Equal(10, Found(typeof(ParticleEmitter)).localScale.x, 3);
		}
	}

	[Fact]
	public void BombWithoutTargetLands30AheadAndSparesTargetOutOfRange()
	{
		using(Scene s = new Scene())
		{
			Bullet b = Prefab(BulletType.Bomb);
			b.bombDuration = 0.5f;
			Shoot(s, b.gameObject);
			Transform t = ((Bullet)Live()[0]).transform;
			s.Run(0.8f);
			Assert.InRange(t.position.z, 28.5f, 30.5f);
			Assert.InRange(t.position.x, -0.1f, 0.1f);
			s.Run(0.4f);
			EnemyScript e = Scene.Enemy("runner", new Vector3(0, 0, 20));
			Shoot(s, b.gameObject);
			e.Position = new Vector3(0, 0, 40);
			s.Run(1.2f);
			Assert.Empty(Live());
			Assert.False(e.Killed);
		}
	}

	[Fact]
	public void ChainsawHeldAtFirePositionHitsOncePerSecondAndRefills()
	{
		using(Scene s = new Scene())
		{
			EnemyScript e = Scene.Enemy("cut", new Vector3(0, 0, 9));
			EnemyScript far = Scene.Enemy("far", new Vector3(0, 0, 12));
			e.health = far.health = 10;
			Bullet b = Prefab(BulletType.Chainsaw);
			b.chainsawLength = 10;
			b.radius = new Vector3(1, 1, 5);
			b.chainsawDuration = 2.5f;
			Shoot(s, b.gameObject);
			Transform t = ((Bullet)Live()[0]).transform;
			Assert.Equal(s.player.transform, t.parent);
			Near(new Vector3(0, 0, 5), t.position);
			s.Run(0.5f);
			Assert.Equal(9, e.health);
			s.Run(1.5f);
			Assert.Equal(8, e.health);
			Shoot(s, b.gameObject);
			s.Run(1.5f);
			Assert.Single(Live());
			Assert.Equal(6, e.health);
			s.Run(1.5f);
			Assert.Empty(Live());
			Assert.Equal(5, e.health);
			Assert.Equal(10, far.health);
		}
	}

	[Fact]
	public void EnemyChainsawTakesRendererLengthTurnsWithItAndHitsOnlyThePlayer()
	{
		using(Scene s = new Scene())
		{
			EnemyScript e = Scene.Enemy("saw", new Vector3(-5, 0, 0));
			EnemyScript other = Scene.Enemy("other", new Vector3(-1, 0, 0));
			Weapon w = e.gameObject.AddComponent<Weapon>();
			Bullet b = Prefab(BulletType.Chainsaw);
			b.renderer.size = new Vector3(1, 1, 6);
			b.radius = new Vector3(1, 1, 3);
			w.bulletPrefab = b.gameObject;
			s.Run(0.1f);
			w.Fire();
			Transform t = ((Bullet)Live()[0]).transform;
			Near(new Vector3(-5, 0, 3), t.position);
			e.transform.rotation = Quaternion.Euler(0, 90, 0);
			s.Run(0.5f);
			Near(new Vector3(-2, 0, 0), t.position);
			Assert.Equal(99, s.player.health);
			Assert.False(other.Killed);
			// The blade dies with its holder: the player's next shot gets a blade of its own.
			e.Kill();
			Shoot(s, b.gameObject);
			s.Run(0.1f);
			Assert.Equal(s.player.transform, ((Bullet)Assert.Single(Live())).transform.parent);
		}
	}

	[Fact]
	public void ElectricBeamScalesFlickersHitsAndSecondShotRefills()
	{
		using(Scene s = new Scene())
		{
			EnemyScript e = Scene.Enemy("zap", new Vector3(-30, 0, 0));
			EnemyScript miss = Scene.Enemy("miss", new Vector3(0, 0, 30));
			e.health = 10;
			Bullet b = Prefab(BulletType.Electric);
			b.renderer.size = new Vector3(1, 1, 2);
			b.length = new DSFloat(40);
			b.electricDuration = 1.5f;
			Shoot(s, b.gameObject);
			Transform t = ((Bullet)Live()[0]).transform;
			Material m = t.renderer.material;
			Assert.Equal(20, t.localScale.z, 3);
			Near(new Vector3(-20, 0, 0), t.position);
			Assert.Equal(20, m.mainTextureScale.y, 3);
			s.Run(0.3f);
			Assert.NotEqual(0, m.mainTextureOffset.y);
			Assert.Equal(9, e.health);
			Shoot(s, b.gameObject);
			Object[] two = Live();
			Assert.Equal(0, ((Bullet)two[1]).transform.localScale.z);
			s.Run(1.3f);
			Assert.Single(Live());
			Assert.Equal(8, e.health);
			s.Run(0.5f);
			Assert.Empty(Live());
			Assert.False(miss.Killed);
		}
	}

	[Fact]
	public void EnemyShotPlacesEnemyPrefabAheadAndEnds()
	{
		using(Scene s = new Scene())
		{
			GameObject p = new GameObject("imp");
			p.active = false;
			p.AddComponent<CharacterController>();
			p.AddComponent<EnemyScript>().id = "imp";
			Engine.MakePrefab(p);
			EnemyScript boss = Scene.Enemy("boss", new Vector3(10, 0, 0));
			GameObject g = new GameObject("Gun");
			g.transform.parent = boss.transform;
			g.transform.position = new Vector3(10, 0, 2);
			g.transform.rotation = Quaternion.Euler(0, 90, 0);
			Weapon w = g.AddComponent<Weapon>();
			Bullet b = Prefab(BulletType.Enemy);
			b.enemyPrefab = p;
			b.enemyOffset = 5;
			w.bulletPrefab = b.gameObject;
			s.Run(0.1f);
			w.Fire();
			s.Run(0.1f);
			Assert.Empty(Live());
			Near(new Vector3(15, 0, 2), s.enemies.FindEnemyWithID("imp").Position);
		}
	}

	static EnemyScript Barrel(EnemyBehaviourBarrel set, Vector3 pos)
	{
		EnemyScript e = Scene.Enemy("barrel", pos);
		e.behaviour = set;
		return e;
	}

	[Fact]
	public void BarrelKilledByBombExplodesAfterDelay()
	{
		using(Scene s = new Scene())
		{
			EnemyBehaviourBarrel set = (EnemyBehaviourBarrel)ScriptableObject.CreateInstance(typeof(EnemyBehaviourBarrel));
			set.explosionDamage = 5;
			set.fireParticlesPrefab = Particles();
			EnemyScript barrel = Barrel(set, new Vector3(0, 0, 20));
			EnemyScript near = Scene.Enemy("near", new Vector3(40, 0, 20));
			EnemyScript far = Scene.Enemy("far", new Vector3(0, 0, 90));
			near.health = far.health = 10;
			Bullet b = Prefab(BulletType.Bomb);
			b.bombDuration = 0.2f;
			Shoot(s, b.gameObject);
			s.Run(0.7f);
			Assert.True(barrel.Killed && barrel);
			Assert.Equal(100, s.player.health);
			s.Run(0.3f);
			Assert.True(barrel == null);
			Assert.Equal(95, s.player.health);
			Assert.Equal(5, near.health);
			Assert.Equal(10, far.health);
			Near(new Vector3(0, 5, 20), Found(typeof(ParticleEmitter)).position);
		}
	}
}

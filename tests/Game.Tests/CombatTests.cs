/*
 * Builds bullets, weapons and enemies by hand and checks each bullet type end to end: bombs arc
 * and explode, chainsaws and electric beams stay alive and hit at intervals, enemy shots spawn
 * enemies, and armor cuts damage. BulletPrefab makes the prefab. Weapon.Fire or Shoot's tap on the
 * fire stick launches it, and LiveBullets and TheOne then find what the scene holds.
 */
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class CombatTests
{
	static Bullet BulletPrefab(BulletType type)
	{
		GameObject prefab = Scene.Off("Bullet");
		prefab.AddComponent<Renderer>();
		Bullet bullet = prefab.AddComponent<Bullet>();
		bullet.type = type;
		Engine.MakePrefab(prefab);
		return bullet;
	}

	static GameObject ParticlesPrefab()
	{
		GameObject prefab = Scene.Off("Particles");
		prefab.AddComponent<ParticleEmitter>();
		Engine.MakePrefab(prefab);
		return prefab;
	}

	static Transform TheOne(System.Type type)
	{
		Object[] found = Object.FindObjectsOfType(type);
		// Gives null unless exactly one object of the type exists, so a stray duplicate fails the
		// caller's check.
		return found.Length == 1 ? ((Component)found[0]).transform : null;
	}

	static Object[] LiveBullets()
	{
		return Object.FindObjectsOfType(typeof(Bullet));
	}

	// A tap on the player's fire stick, bottom right of the 480x320 screen.
	static void Shoot(Scene scene, GameObject prefab)
	{
		// The Weapon is added only on the first shot, and later shots reuse it with the new
		// prefab.
		if(scene.player.weapon == null)
		{
			scene.player.weapon = scene.player.gameObject.AddComponent<Weapon>();
		}
		scene.player.weapon.bulletPrefab = prefab;
		Scene.Tap(1, 408, 256, TouchPhase.Began);
	}

	[Fact]
	public void EnemyBombHitsPlayerThroughArmor()
	{
		using(Scene scene = new Scene())
		{
			// Range(0, 1) at armor level 5 takes a quarter off, so the 20-damage bomb leaves the
			// player at 85.
			scene.player.armor.explosion = new Range(0, 1);
			scene.player.armorLevel = 5;
			EnemyScript gunner = Scene.Enemy("gunner", new Vector3(0, 0, 25));
			GameObject gun = new GameObject("Gun");
			gun.transform.parent = gunner.transform;
			gun.transform.localPosition = Vector3.zero;
			Weapon weapon = gun.AddComponent<Weapon>();
			Bullet bomb = BulletPrefab(BulletType.Bomb);
			bomb.damage = 20;
			bomb.bombDuration = 0.2f;
			weapon.bulletPrefab = bomb.gameObject;
			scene.Run(0.1f);
			weapon.Fire();
			// The bomb has not landed 0.6 s after firing but has by 0.9 s, and the gunner keeps
			// its health of 1.
			scene.Run(0.6f);
			Equal(100, scene.player.health);
			scene.Run(0.3f);
			Equal(85, scene.player.health, 3);
			Equal(1, gunner.health);
		}
	}

	[Fact]
	public void ArmorClampsAndPassesUnlistedTypes()
	{
		using(Scene scene = new Scene())
		{
			Armor armor = new Armor();
			armor.fire = new Range(-1, 2);
			armor.laser = new Range(0, 0.5f);
			// Traced numbers: with Range(-1, 2), 10 stays 10 at level 0 and drops to 0 at level
			// 20. Range(0, 0.5) at level 40 halves it. A type with no range passes the damage
			// through.
			Equal(10, armor.UpdateDamage(10, DamageType.Fire, 0), 3);
			Equal(0, armor.UpdateDamage(10, DamageType.Fire, 20), 3);
			Equal(5, armor.UpdateDamage(10, DamageType.Laser, 40), 3);
			Equal(10, armor.UpdateDamage(10, DamageType.Other, 20), 3);
		}
	}

	[Fact]
	public void BombArcsToNearestEnemyPulsesAndExplodes()
	{
		using(Scene scene = new Scene())
		{
			EnemyScript near = Scene.Enemy("near", new Vector3(20, 0, 0));
			EnemyScript far = Scene.Enemy("far", new Vector3(0, 0, 40));
			far.health = 10;
			near.health = 10;
			Bullet bomb = BulletPrefab(BulletType.Bomb);
			bomb.damage = 4;
			bomb.bombDuration = 0.3f;
			bomb.bombShockwavePrefab = ParticlesPrefab();
			// The enemy 20 away is nearer than the one 40 away, so the bomb heads for it.
			Shoot(scene, bomb.gameObject);
			Transform flying = ((Bullet)LiveBullets()[0]).transform;
			scene.Run(0.2f);
			// Mid-flight the bomb is raised off the ground, which shows the arc.
			InRange(flying.position.y, 1, 3);
			scene.Run(0.3f);
			InRange(flying.position.x, 18.5f, 20.5f);
			Equal(10, near.health);
			scene.Run(0.3f);
			Empty(LiveBullets());
			// Only the target takes the 4 damage, and a single shockwave appears at scale 10.
			Equal(6, near.health);
			Equal(10, far.health);
			Equal(10, TheOne(typeof(ParticleEmitter)).localScale.x, 3);
		}
	}

	[Fact]
	public void BombWithoutTargetLands30AheadAndSparesTargetOutOfRange()
	{
		using(Scene scene = new Scene())
		{
			Bullet bomb = BulletPrefab(BulletType.Bomb);
			bomb.bombDuration = 0.5f;
			Shoot(scene, bomb.gameObject);
			Transform flying = ((Bullet)LiveBullets()[0]).transform;
			scene.Run(0.8f);
			// With no enemy in the scene the bomb comes down 30 ahead of the player along z.
			InRange(flying.position.z, 28.5f, 30.5f);
			InRange(flying.position.x, -0.1f, 0.1f);
			scene.Run(0.4f);
			EnemyScript runner = Scene.Enemy("runner", new Vector3(0, 0, 20));
			Shoot(scene, bomb.gameObject);
			// The target moves to 40 after the shot. The bomb does not follow, and the target
			// survives.
			runner.Position = new Vector3(0, 0, 40);
			scene.Run(1.2f);
			Empty(LiveBullets());
			False(runner.Killed);
		}
	}

	[Fact]
	public void ChainsawHeldAtFirePositionHitsOncePerSecondAndRefills()
	{
		using(Scene scene = new Scene())
		{
			EnemyScript cut = Scene.Enemy("cut", new Vector3(0, 0, 9));
			EnemyScript far = Scene.Enemy("far", new Vector3(0, 0, 12));
			cut.health = 10;
			far.health = 10;
			Bullet chainsaw = BulletPrefab(BulletType.Chainsaw);
			chainsaw.chainsawLength = 10;
			// The blade's centre sits half its length of 10 ahead, at z 5, and its z radius of 5
			// reaches z 10: the enemy at 9 is cut, the one at 12 is not.
			chainsaw.radius = new Vector3(1, 1, 5);
			chainsaw.chainsawDuration = 2.5f;
			Shoot(scene, chainsaw.gameObject);
			Transform blade = ((Bullet)LiveBullets()[0]).transform;
			Equal(scene.player.transform, blade.parent);
			Scene.Near(new Vector3(0, 0, 5), blade.position);
			scene.Run(0.5f);
			Equal(9, cut.health);
			// One hit a second from the start: 9 after 0.5 s, 8 after 2 s.
			scene.Run(1.5f);
			Equal(8, cut.health);
			Shoot(scene, chainsaw.gameObject);
			scene.Run(1.5f);
			// Shooting while the blade lives adds no second blade but renews its duration. Hits go
			// on to 6 at 3.5 s and to 5 by the time the blade ends.
			Single(LiveBullets());
			Equal(6, cut.health);
			scene.Run(1.5f);
			Empty(LiveBullets());
			Equal(5, cut.health);
			Equal(10, far.health);
		}
	}

	[Fact]
	public void EnemyChainsawTakesRendererLengthTurnsWithItAndHitsOnlyThePlayer()
	{
		using(Scene scene = new Scene())
		{
			EnemyScript sawyer = Scene.Enemy("saw", new Vector3(-5, 0, 0));
			EnemyScript other = Scene.Enemy("other", new Vector3(-1, 0, 0));
			Weapon weapon = sawyer.gameObject.AddComponent<Weapon>();
			Bullet chainsaw = BulletPrefab(BulletType.Chainsaw);
			// With no chainsawLength set, the renderer's z size of 6 is used, so the blade centre
			// sits 3 ahead of its holder.
			chainsaw.renderer.size = new Vector3(1, 1, 6);
			chainsaw.radius = new Vector3(1, 1, 3);
			weapon.bulletPrefab = chainsaw.gameObject;
			scene.Run(0.1f);
			weapon.Fire();
			Transform blade = ((Bullet)LiveBullets()[0]).transform;
			Scene.Near(new Vector3(-5, 0, 3), blade.position);
			sawyer.transform.rotation = Quaternion.Euler(0, 90, 0);
			scene.Run(0.5f);
			// Turning the holder 90 degrees turns the blade with it, moving the centre to (-2, 0,
			// 0).
			Scene.Near(new Vector3(-2, 0, 0), blade.position);
			Equal(99, scene.player.health);
			// The player takes 1 damage, while the enemy at (-1, 0, 0), also under the blade,
			// takes none.
			False(other.Killed);
			// The blade dies with its holder: the player's next shot gets a blade of its own.
			sawyer.Kill();
			Shoot(scene, chainsaw.gameObject);
			scene.Run(0.1f);
			Equal(scene.player.transform, ((Bullet)Single(LiveBullets())).transform.parent);
		}
	}

	[Fact]
	public void ElectricBeamScalesFlickersHitsAndSecondShotRefills()
	{
		using(Scene scene = new Scene())
		{
			EnemyScript zapped = Scene.Enemy("zap", new Vector3(-30, 0, 0));
			EnemyScript missed = Scene.Enemy("miss", new Vector3(0, 0, 30));
			zapped.health = 10;
			Bullet electric = BulletPrefab(BulletType.Electric);
			electric.renderer.size = new Vector3(1, 1, 2);
			electric.length = new DSFloat(40);
			electric.electricDuration = 1.5f;
			Shoot(scene, electric.gameObject);
			Transform beam = ((Bullet)LiveBullets()[0]).transform;
			Material material = beam.renderer.material;
			// A length of 40 over a renderer depth of 2 gives a z scale of 20. The beam is centred
			// halfway, at -20, and the texture repeats 20 times along it.
			Equal(20, beam.localScale.z, 3);
			Scene.Near(new Vector3(-20, 0, 0), beam.position);
			Equal(20, material.mainTextureScale.y, 3);
			scene.Run(0.3f);
			NotEqual(0, material.mainTextureOffset.y);
			Equal(9, zapped.health);
			Shoot(scene, electric.gameObject);
			Object[] beams = LiveBullets();
			// The second shot adds a beam that starts at zero length. By 1.6 s only one beam
			// remains and the target has taken a second hit.
			Equal(0, ((Bullet)beams[1]).transform.localScale.z);
			scene.Run(1.3f);
			Single(LiveBullets());
			Equal(8, zapped.health);
			scene.Run(0.5f);
			Empty(LiveBullets());
			// The other enemy, also 30 away, is never hit.
			False(missed.Killed);
		}
	}

	[Fact]
	public void EnemyShotPlacesEnemyPrefabAheadAndEnds()
	{
		using(Scene scene = new Scene())
		{
			GameObject impPrefab = Scene.Off("imp");
			impPrefab.AddComponent<CharacterController>();
			impPrefab.AddComponent<EnemyScript>().id = "imp";
			Engine.MakePrefab(impPrefab);
			EnemyScript boss = Scene.Enemy("boss", new Vector3(10, 0, 0));
			GameObject gun = new GameObject("Gun");
			gun.transform.parent = boss.transform;
			gun.transform.position = new Vector3(10, 0, 2);
			gun.transform.rotation = Quaternion.Euler(0, 90, 0);
			Weapon weapon = gun.AddComponent<Weapon>();
			Bullet shot = BulletPrefab(BulletType.Enemy);
			shot.enemyPrefab = impPrefab;
			// The gun faces +x from (10, 0, 2), so an offset of 5 places the new enemy at (15, 0,
			// 2), and the shot is removed at once.
			shot.enemyOffset = 5;
			weapon.bulletPrefab = shot.gameObject;
			scene.Run(0.1f);
			weapon.Fire();
			scene.Run(0.1f);
			Empty(LiveBullets());
			Scene.Near(new Vector3(15, 0, 2), scene.enemies.FindEnemyWithID("imp").Position);
		}
	}

	[Fact]
	public void BarrelKilledByBombExplodesAfterDelay()
	{
		using(Scene scene = new Scene())
		{
			EnemyBehaviourBarrel settings = (EnemyBehaviourBarrel)ScriptableObject.CreateInstance(typeof(EnemyBehaviourBarrel));
			settings.explosionDamage = 5;
			settings.fireParticlesPrefab = ParticlesPrefab();
			EnemyScript barrel = Scene.Enemy("barrel", new Vector3(0, 0, 20));
			barrel.behaviour = settings;
			EnemyScript near = Scene.Enemy("near", new Vector3(40, 0, 20));
			EnemyScript far = Scene.Enemy("far", new Vector3(0, 0, 90));
			near.health = 10;
			far.health = 10;
			Bullet bomb = BulletPrefab(BulletType.Bomb);
			bomb.bombDuration = 0.2f;
			Shoot(scene, bomb.gameObject);
			scene.Run(0.7f);
			// Killed but not yet destroyed: the object's bool conversion is true while it still
			// exists.
			True(barrel.Killed && barrel);
			Equal(100, scene.player.health);
			scene.Run(0.3f);
			True(barrel == null);
			// After the delay the barrel is gone. Its explosion hit the player and the enemy 40
			// away for 5 each, spared the one 70 away, and left fire particles 5 above the barrel.
			Equal(95, scene.player.health);
			Equal(5, near.health);
			Equal(10, far.health);
			Scene.Near(new Vector3(0, 5, 20), TheOne(typeof(ParticleEmitter)).position);
		}
	}
}

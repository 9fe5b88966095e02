/*
 * Checks trigger zones in a fresh Scene per test. Plain Triggers are checked for action timing,
 * one-shot versus repeatable use, the use button, skipping, and which bodies fire them. The
 * camera, show-object, kill, vacuum and tutorial zones are checked too. Zone makes a 4×4×4 box
 * collider at a position, and Walk teleports the player and runs one frame. Probe is an
 * ActionParams that stamps Time.time on each Execute and can stay unfinished for a while. It lets
 * assertions read exactly when actions ran and whether a later group waited for an earlier one.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class TriggerTests
{
	// Records when it runs; reports unfinished for busy seconds after each run.
	class Probe : ActionParams
	{
		public float busy;
		public List<float> runs = new List<float>();

		public override void Execute(MonoBehaviour parent) { runs.Add(Time.time); }
		/// <summary>
		/// Finished is true before any run, then only once busy seconds have passed since the last
		/// run, with 1e-4 of slack for accumulated frame time: a run at 2.0 with busy 0.5 counts as
		/// finished from 2.4999.
		/// </summary>
		public override bool Finished { get { return runs.Count == 0 || Time.time >= runs[runs.Count - 1] + busy - 1e-4f; } }
	}

	static Probe NewProbe(float busy)
	{
		// Probe derives from ActionParams, so it is made through ScriptableObject.CreateInstance
		// like the Action assets in Scene.
		Probe probe = ScriptableObject.CreateInstance(typeof(Probe)) as Probe;
		probe.busy = busy;
		return probe;
	}

	static T Zone<T>(Vector3 position) where T : Component
	{
		// A 4-unit box reaches 2 units each way: a zone at (0, 0, 10) spans z 8 to 12, so a player
		// walked to (0, 0, 10) is inside.
		return Scene.Box("Zone", position, new Vector3(4, 4, 4)).AddComponent<T>();
	}

	static Trigger Zone(Vector3 position, params Action[] actions)
	{
		Trigger trigger = Zone<Trigger>(position);
		trigger.actions = actions;
		return trigger;
	}

	static void Walk(Scene scene, Vector3 position)
	{
		// The position is set directly, and the one frame that follows lets the zones see it.
		scene.player.transform.position = position;
		scene.Run(0.02f);
	}

	static bool LooksAt(Vector3 position)
	{
		Transform camera = Camera.main.transform;
		// A dot product above 0.999 keeps the target within about 2.6 degrees of the camera's
		// forward direction.
		return Vector3.Dot(camera.forward, (position - camera.position).normalized) > 0.999f;
	}

	[Fact]
	public void ZoneRunsGroupsAfterFinishAndDelayThenOneShotIsDestroyed()
	{
		using(Scene scene = new Scene())
		{
			Probe first = NewProbe(0.5f);
			Probe second = NewProbe(0);
			Probe third = NewProbe(0);
			Probe thirdLater = NewProbe(0);
			Probe last = NewProbe(0);
			// The actions are listed out of delay order. Delays 0 run on entry, while first stays
			// busy for 0.5 s. The delay-1 group is expected at entry + 0.5 + 1 = 1.5, with 1.005
			// landing in the same frame. last is expected 2 s after that group, which is the gap
			// between delays 3 and 1.
			Trigger trigger = Zone(new Vector3(0, 0, 10), Scene.Act(3, last), Scene.Act(1.005f, thirdLater), Scene.Act(1, third), Scene.Act(0, first), Scene.Act(0, second));
			scene.Run(0.1f);
			Empty(first.runs);
			Walk(scene, new Vector3(0, 0, 10));
			float entered = Time.time;
			scene.Run(5);
			Equal(entered, first.runs[0], 3);
			Equal(entered, second.runs[0], 3);
			Equal(entered + 1.5f, third.runs[0], 1);
			Equal(third.runs[0], thirdLater.runs[0], 3);
			Equal(third.runs[0] + 2, last.runs[0], 1);
			// Unity equality makes a destroyed one-shot trigger compare equal to null.
			True(trigger == null);
		}
	}

	[Fact]
	public void RepeatableWithDelayedFirstActionRunsAgainAndShowsRadar()
	{
		using(Scene scene = new Scene())
		{
			Probe probe = NewProbe(0);
			Trigger trigger = Zone(new Vector3(0, 0, 10), Scene.Act(0.5f, probe));
			trigger.oneShot = false;
			trigger.radarIconType = RadarItemType.Objective;
			Walk(scene, new Vector3(0, 0, 10));
			False(scene.gameplay.guiRadar.items.ContainsKey(trigger.transform));
			scene.Run(1);
			Walk(scene, Vector3.zero);
			Walk(scene, new Vector3(0, 0, 10));
			float enteredAgain = Time.time;
			scene.Run(1);
			Equal(2, probe.runs.Count);
			// The delay counts from each entry, so the second run is expected 0.5 s after
			// re-entering.
			Equal(enteredAgain + 0.5f, probe.runs[1], 1);
			True(trigger != null);
			// Right after the first entry the radar had no item for this trigger; by now it shows
			// one of type Objective.
			Equal(RadarItemType.Objective, scene.gameplay.guiRadar.items[trigger.transform]);
		}
	}

	[Fact]
	public void ButtonShownInsideHiddenOutsideTapRunsWithClick()
	{
		using(Scene scene = new Scene())
		{
			Probe probe = NewProbe(0);
			Trigger trigger = Zone(new Vector3(0, 0, 10), Scene.Act(0, probe));
			trigger.buttonType = GUIButtonType.Use;
			GUIItem button = scene.gameplay.guiButtons.button;
			Walk(scene, new Vector3(0, 0, 10));
			// With a button type set, entering only shows the button; the actions wait until it is
			// tapped.
			True(button.Enabled);
			Empty(probe.runs);
			Walk(scene, Vector3.zero);
			False(button.Enabled);
			Walk(scene, new Vector3(0, 0, 10));
			Scene.Tap(button.ButtonRect);
			Single(probe.runs);
			False(button.Enabled);
			// The tap runs the action once, hides the button again and plays a sound.
			Contains("Sound.Play", scene.log.ToString());
		}
	}

	[Fact]
	public void SkipEndsRemainingActionsAndVoiceover()
	{
		using(Scene scene = new Scene())
		{
			GameObject shown = new GameObject("Shown");
			GameObject later = Scene.Off("Later");
			Renderer renderer = shown.AddComponent<Renderer>();
			Action hide = Scene.ActivateObject(0, shown, false);
			ActivateObjectAP hideParams = (ActivateObjectAP)hide.actionParams;
			hideParams.useBlink = true;
			hideParams.blinkTime = 2;
			Trigger trigger = Zone(new Vector3(0, 0, 10), hide, Scene.ActivateObject(5, later, true));
			trigger.allowSkip = true;
			GUIItem skip = scene.gameplay.gui.buttonTapToSkip;
			Walk(scene, new Vector3(0, 0, 10));
			scene.Run(0.6f);
			// After 0.6 s the hide action is still blinking: the skip button is up, the object is
			// still active and its renderer is off.
			True(skip.Enabled && shown.active && !renderer.enabled);
			Scene.Tap(skip.ButtonRect);
			False(shown.active);
			// Skipping completes the blinking hide at once and also runs the action that was still
			// 5 s away.
			True(later.active);
			False(skip.Enabled);
			Contains("AudioManager.StopVoiceover", scene.log.ToString());
			scene.Run(2);
			False(shown.active);
			// The renderer ends up enabled after the skip, so the interrupted blink does not leave
			// the object's renderer switched off.
			True(renderer.enabled);
			Probe last = NewProbe(1);
			Trigger again = Zone(new Vector3(20, 0, 0), Scene.Act(0, NewProbe(0)), Scene.Act(4, last));
			again.allowSkip = true;
			again.oneShot = false;
			Walk(scene, new Vector3(20, 0, 0));
			Scene.Tap(skip.ButtonRect);
			Walk(scene, Vector3.zero);
			scene.Run(3);
			Walk(scene, new Vector3(20, 0, 0));
			float enteredAgain = Time.time;
			scene.Run(4.5f);
			// runs[1] is the second run of last: the skip on the first entry ran it early. After
			// re-entering, the full 4 s delay applies again and the skip button returns.
			Equal(enteredAgain + 4, last.runs[1], 1);
			True(skip.Enabled);
		}
	}

	[Fact]
	public void StartFiresOnlyForPlayerInsideTheScaledBoxOrSphere()
	{
		using(Scene scene = new Scene())
		{
			// The player stays at the origin. The unrotated zone at z 3 spans z 1 to 5 and misses
			// it.
			scene.player.CharacterController.enabled = false;
			Probe outside = NewProbe(0);
			Probe insideBox = NewProbe(0);
			Probe insideSphere = NewProbe(0);
			Zone(new Vector3(0, 0, 3), Scene.Act(0, outside));
			Trigger box = Zone(new Vector3(0, 0, -3), Scene.Act(0, insideBox));
			// Turned 90 degrees, the 8-unit side lies along z and spans -7 to 1 around -3, taking
			// in the origin; unturned it would span only z -4 to -2.
			box.transform.rotation = Quaternion.Euler(0, 90, 0);
			(box.collider as BoxCollider).size = new Vector3(8, 4, 2);
			GameObject sphere = new GameObject("Sphere");
			sphere.transform.position = new Vector3(5, 0, 0);
			// Scaling x by 3 stretches radius 2 to 6 along x, so the sphere reaches from x -1 to
			// 11 and covers the origin; unscaled it would reach only x 3 to 7.
			sphere.transform.localScale = new Vector3(3, 1, 1);
			sphere.AddComponent<SphereCollider>().radius = 2;
			sphere.AddComponent<Trigger>().actions = new Action[] { Scene.Act(0, insideSphere) };
			scene.Run(0.1f);
			Empty(outside.runs);
			Single(insideBox.runs);
			Single(insideSphere.runs);
		}
	}

	[Fact]
	public void EnemyTriggerFiresForEnemiesPlayerTriggerForPlayer()
	{
		using(Scene scene = new Scene())
		{
			Probe enemyProbe = NewProbe(0);
			Probe playerProbe = NewProbe(0);
			Trigger enemyTrigger = Zone(new Vector3(0, 0, 10), Scene.Act(0, enemyProbe));
			Trigger playerTrigger = Zone(new Vector3(0, 0, 10), Scene.Act(0, playerProbe));
			// Both zones share a position. The enemy one ignores the player, and the player one
			// does not fire again for the enemy while the player stays inside.
			enemyTrigger.enemyTrigger = true;
			enemyTrigger.oneShot = false;
			playerTrigger.oneShot = false;
			EnemyScript enemy = Scene.Enemy("enemy", new Vector3(0, 0, 30));
			scene.Run(0.1f);
			Walk(scene, new Vector3(0, 0, 10));
			Empty(enemyProbe.runs);
			Single(playerProbe.runs);
			enemy.Position = new Vector3(0, 0, 10);
			scene.Run(0.1f);
			Single(enemyProbe.runs);
			Single(playerProbe.runs);
		}
	}

	static void Edit(IItemsOwner<Action> owner)
	{
		owner.AddNew();
		owner.AddNew();
		owner.AddNew();
		// A snapshot is cloned so that later comparisons check the original three actions in their
		// original order.
		Action[] added = (Action[])owner.Items.Clone();
		Equal(3, added.Length);
		True(added[0] != null && added[0] != added[1]);
		Action stranger = Scene.Act(0, NewProbe(0));
		owner.MoveUp(added[0]);
		owner.MoveDown(added[2]);
		owner.MoveUp(stranger);
		owner.MoveDown(stranger);
		owner.Remove(stranger);
		// Moves past either end and any operation on an action that is not in the list leave the
		// list unchanged.
		Equal(added, owner.Items);
		owner.MoveDown(added[0]);
		owner.MoveUp(added[2]);
		// [a0, a1, a2] becomes [a1, a0, a2] after MoveDown(a0), then [a1, a2, a0] after
		// MoveUp(a2).
		Equal(new Action[] { added[1], added[2], added[0] }, owner.Items);
		owner.Remove(added[0]);
		owner.RemoveAt(0);
		Equal(new Action[] { added[2] }, owner.Items);
	}

	[Fact]
	public void ActionListEditing()
	{
		using(Scene scene = new Scene())
		{
			Edit(ScriptableObject.CreateInstance(typeof(ActionsOwner)) as ActionsOwner);
			// Both the asset owner and a Trigger component must edit their lists the same way.
			Edit(new GameObject("Trigger").AddComponent<Trigger>());
		}
	}

	[Fact]
	public void ActivateBossActionSwitchesBossOrLogs()
	{
		using(Scene scene = new Scene())
		{
			Boss sleeping = Scene.Off("Sleeping").AddComponent<Boss>();
			Boss awake = new GameObject("Awake").AddComponent<Boss>();
			Action wake = Scene.Act(0, ActionParamsType.ActivateBoss);
			Action putToSleep = Scene.Act(0, ActionParamsType.ActivateBoss);
			Action withoutBoss = Scene.Act(0, ActionParamsType.ActivateBoss);
			((ActivateBossAP)wake.actionParams).boss = sleeping;
			((ActivateBossAP)putToSleep.actionParams).boss = awake;
			((ActivateBossAP)putToSleep.actionParams).activate = false;
			// wake never sets activate, so activation is the default. The third action has no boss
			// and only logs.
			Zone(new Vector3(0, 0, 10), wake, putToSleep, withoutBoss);
			Walk(scene, new Vector3(0, 0, 10));
			True(sleeping.gameObject.active);
			False(awake.gameObject.active);
			Contains("boss is null", scene.log.ToString());
		}
	}

	[Fact]
	public void ShowObjectCutscene()
	{
		using(Scene scene = new Scene())
		{
			GameObject target = new GameObject("Target");
			GameObject shown = Scene.Off("Shown");
			target.transform.position = new Vector3(40, 0, 40);
			Renderer renderer = shown.AddComponent<Renderer>();
			TriggerShowObject trigger = Zone<TriggerShowObject>(new Vector3(0, 0, 10));
			trigger.targetObject = target;
			trigger.objectToActivate = shown;
			scene.Run(0.1f);
			Walk(scene, new Vector3(0, 0, 10));
			// Cumulative times after entry: at 1.2 s the camera faces the target and the object is
			// still off; at 1.6 s it is on and visible; at 2.2 s its renderer blinks off; at 2.9 s
			// it is back on. Control and the GUI return between 2.9 s and 3.1 s, and by 4.2 s the
			// camera is back on the player.
			False(scene.player.MovementEnabled || scene.gameplay.gui.Enabled);
			scene.Run(1.2f);
			True(LooksAt(target.transform.position));
			False(shown.active);
			scene.Run(0.4f);
			True(shown.active && renderer.enabled);
			scene.Run(0.6f);
			False(renderer.enabled);
			scene.Run(0.7f);
			True(renderer.enabled);
			False(scene.player.MovementEnabled);
			scene.Run(0.2f);
			True(scene.player.MovementEnabled && scene.gameplay.gui.Enabled);
			scene.Run(1.1f);
			True(LooksAt(scene.player.transform.position));
		}
	}

	[Fact]
	public void CameraZoneSetsEachViewAndFarPlaneAndRestores()
	{
		using(Scene scene = new Scene())
		{
			Transform position = new GameObject("Position").transform;
			Transform target = new GameObject("Target").transform;
			position.position = new Vector3(-30, 40, 0);
			target.position = new Vector3(20, 0, 30);
			TriggerCamera trigger = Zone<TriggerCamera>(new Vector3(0, 0, 10));
			trigger.position = position;
			trigger.target = target;
			trigger.farPlane = 77;
			Scene.Enemy("enemy", new Vector3(0, 0, -50));
			scene.Run(0.1f);
			Camera camera = Camera.main;
			float farPlane = camera.farClipPlane;
			Vector3 inside = new Vector3(0, 0, 10);
			Vector3 baseView = camera.transform.position - scene.player.transform.position;
			Walk(scene, inside);
			// With an enemy present and ignoreDuringFight left unset, the first entry changes
			// neither the view nor the far plane.
			scene.Run(0.6f);
			True(LooksAt(scene.player.transform.position));
			Equal(farPlane, camera.farClipPlane);
			Walk(scene, Vector3.zero);
			trigger.ignoreDuringFight = false;
			Walk(scene, inside);
			scene.Run(0.6f);
			Scene.Near(position.position, camera.transform.position);
			True(LooksAt(target.position));
			Equal(77, camera.farClipPlane);
			Walk(scene, Vector3.zero);
			scene.Run(0.6f);
			Equal(farPlane, camera.farClipPlane);
			// The player is back at the origin, so the restored camera position equals the earlier
			// offset baseView.
			Scene.Near(baseView, camera.transform.position);
			trigger.target = null;
			Walk(scene, inside);
			scene.Run(0.6f);
			Scene.Near(position.position, camera.transform.position);
			// Without a target, the camera at position looks at the point where the player stands
			// inside the zone.
			True(LooksAt(inside));
			Walk(scene, Vector3.zero);
			scene.Run(0.6f);
			trigger.position = null;
			trigger.target = target;
			Walk(scene, inside);
			scene.Run(0.6f);
			// Without a position, the camera keeps its usual offset from the player but turns
			// toward the target.
			Scene.Near(inside + baseView, camera.transform.position);
			True(LooksAt(target.position));
		}
	}

	[Fact]
	public void KillZoneKillsPlayerAndEnemiesInFootprint()
	{
		using(Scene scene = new Scene())
		{
			Zone<TriggerKill>(new Vector3(0, 0, 10));
			EnemyScript inside = Scene.Enemy("inside", new Vector3(1, 9, 11));
			EnemyScript outside = Scene.Enemy("outside", new Vector3(3, 0, 10));
			scene.Run(0.1f);
			// The zone spans x -2 to 2 and z 8 to 12. The enemy at height 9 still dies, so only
			// the ground footprint counts. x 3 is outside it, and (-1.5, 0, 8.5) is inside it.
			True(inside == null);
			True(outside != null);
			outside.Position = new Vector3(-1.5f, 0, 8.5f);
			scene.Run(0.04f);
			True(outside == null);
			False(scene.player.Killed);
			Walk(scene, new Vector3(0, 0, 10));
			True(scene.player.Killed);
		}
	}

	[Fact]
	public void VacuumPullsPlayerWhileInsideAndEnemiesInBox()
	{
		using(Scene scene = new Scene())
		{
			Transform target = new GameObject("Target").transform;
			target.position = new Vector3(0, 0, 30);
			TriggerVacuum vacuum = Scene.Box("Vacuum", new Vector3(0, 0, 20), new Vector3(10, 4, 10)).AddComponent<TriggerVacuum>();
			vacuum.targetTransform = target;
			vacuum.force = 0.1f;
			EnemyScript inside = Scene.Enemy("inside", new Vector3(3, 0, 21));
			EnemyScript outside = Scene.Enemy("outside", new Vector3(6, 0, 21));
			Walk(scene, new Vector3(0, 0, 16));
			scene.Run(0.2f);
			// The box spans x -5 to 5 and z 15 to 25. Force 0.1 toward the target straight ahead
			// gives the player an extra movement of (0, 0, 0.1).
			Scene.Near(new Vector3(0, 0, 0.1f), scene.player.AdditionalMovement);
			True(scene.player.transform.position.z > 16.5f);
			Vector3 start = inside.Position;
			scene.Run(0.2f);
			// The enemy at x 3 moves along (-3, 0, 9), from it to the target, by 1 unit over ten
			// frames, 0.1 per frame. The one at x 6 lies outside the box and stays put.
			Scene.Near(start + new Vector3(-3, 0, 9).normalized, inside.Position);
			Scene.Near(new Vector3(6, 0, 21), outside.Position);
			Walk(scene, Vector3.zero);
			Scene.Near(Vector3.zero, scene.player.AdditionalMovement);
		}
	}

	[Fact]
	public void TutorialShowsTargetWaitsForTapThenReturns()
	{
		using(Scene scene = new Scene())
		{
			EnemyScript enemy = Scene.Enemy("boss", new Vector3(40, 0, 40));
			Transform enemyTransform = enemy.transform;
			TriggerTutorial trigger = Zone<TriggerTutorial>(new Vector3(0, 0, 10));
			trigger.targetTransform = enemyTransform;
			trigger.rotateTarget = true;
			trigger.scaleTarget = true;
			trigger.showTexture = true;
			trigger.texture = new Texture();
			scene.Run(0.1f);
			Walk(scene, new Vector3(0, 0, 10));
			scene.Run(1.1f);
			Equal(enemy, TriggerTutorial.tutorialTarget);
			// After 1.1 s the enemy is the tutorial target and the camera sits at its position
			// plus positionOffset, facing it.
			Scene.Near(enemyTransform.position + trigger.positionOffset, Camera.main.transform.position);
			True(LooksAt(enemyTransform.position));
			scene.Run(0.5f);
			True(enemyTransform.forward != Vector3.forward);
			True(enemyTransform.localScale != Vector3.one);
			Contains("DrawTexture", scene.log.ToString());
			scene.Run(3);
			True(enemyTransform.forward == Vector3.forward && enemyTransform.localScale == Vector3.one);
			True(trigger != null);
			// After the rotate and scale display the target's transform is restored, yet the
			// trigger still waits and CountingTime stays 0 until the tap.
			Equal(0, scene.gameplay.CountingTime);
			Scene.Tap(new Rect(200, 100, 10, 10));
			scene.Run(1.1f);
			True(trigger == null);
			Null(TriggerTutorial.tutorialTarget);
			True(scene.gameplay.CountingTime > 0);
			// A tap at (205, 105) ends it: the trigger is destroyed, the target is cleared,
			// counting resumes and the camera returns to the player.
			True(LooksAt(scene.player.transform.position));
		}
	}

	[Fact]
	public void MissingTargetsLogAndDoNothing()
	{
		using(Scene scene = new Scene())
		{
			Zone<TriggerShowObject>(new Vector3(0, 0, 10));
			TriggerCamera cameraTrigger = Zone<TriggerCamera>(new Vector3(0, 0, 10));
			Zone<TriggerTutorial>(new Vector3(0, 0, 10));
			scene.Run(0.1f);
			Vector3 view = Camera.main.transform.position - scene.player.transform.position;
			Walk(scene, new Vector3(0, 0, 10));
			scene.Run(1.5f);
			True(cameraTrigger == null);
			True(scene.player.MovementEnabled && scene.gameplay.gui.Enabled);
			// None of the three zones changes control, the GUI or the camera's offset from the
			// player; each only logs its missing-field message, and the camera zone is also
			// destroyed.
			Scene.Near(view, Camera.main.transform.position - scene.player.transform.position);
			string log = scene.log.ToString();
			Contains("targetObject is null", log);
			Contains("both transforms are null", log);
			Contains("targetTransform is null", log);
		}
	}
}

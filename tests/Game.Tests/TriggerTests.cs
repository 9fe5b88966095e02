using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TriggerTests
{
	// Records when it runs; reports unfinished for busy seconds after each run.
	class Probe : ActionParams
	{
		public float busy;
		public List<float> runs = new List<float>();
		public override void Execute(MonoBehaviour p) { runs.Add(Time.time); }
		public override bool Finished { get { return runs.Count == 0 || Time.time >= runs[runs.Count - 1] + busy - 1e-4f; } }
	}

	static Probe P(float busy)
	{
		Probe p = ScriptableObject.CreateInstance(typeof(Probe)) as Probe;
		p.busy = busy;
		return p;
	}

	static Action Act(float delay, ActionParams p)
	{
		Action a = ScriptableObject.CreateInstance(typeof(Action)) as Action;
		a.delay = delay;
		a.actionParams = p;
		return a;
	}

	static Action Act(float delay, ActionParamsType type)
	{
		Action a = Act(delay, (ActionParams)null);
		a.Type = type;
		return a;
	}

	static Action Obj(float delay, GameObject go, bool on)
	{
		Action a = Act(delay, ActionParamsType.ActivateObject);
		ActivateObjectAP p = (ActivateObjectAP)a.actionParams;
		p.gameObject = go;
		p.activate = on;
		return a;
	}

	static T Zone<T>(Vector3 pos) where T : Component
	{
		return Scene.Box("Zone", pos, new Vector3(4, 4, 4)).AddComponent<T>();
	}

	static Trigger Zone(Vector3 pos, params Action[] acts)
	{
		Trigger t = Zone<Trigger>(pos);
		t.actions = acts;
		return t;
	}

	static void Walk(Scene s, Vector3 pos)
	{
		s.player.transform.position = pos;
		s.Run(0.02f);
	}

	static void Tap(Rect r)
	{
		Scene.Touch(0, r.x + r.width / 2, r.y + r.height / 2, TouchPhase.Began);
		Engine.Frame(0.02f);
		Input.touches = new Touch[0];
	}

	static bool Looks(Vector3 at)
	{
		Transform c = Camera.main.transform;
		return Vector3.Dot(c.forward, (at - c.position).normalized) > 0.999f;
	}

	static void Near(Vector3 a, Vector3 b)
	{
		Assert.True((a - b).magnitude < 1e-3f, a + " != " + b);
	}

	static GameObject Off(string name)
	{
		GameObject g = new GameObject(name);
		g.active = false;
		return g;
	}

	[Fact]
	public void ZoneRunsGroupsAfterFinishAndDelayThenOneShotIsDestroyed()
	{
		using(Scene s = new Scene())
		{
			Probe a = P(0.5f), b = P(0), c = P(0), c2 = P(0), d = P(0);
			Trigger t = Zone(new Vector3(0, 0, 10), Act(3, d), Act(1.005f, c2), Act(1, c), Act(0, a), Act(0, b));
			s.Run(0.1f);
			Assert.Empty(a.runs);
			Walk(s, new Vector3(0, 0, 10));
			float t0 = Time.time;
			s.Run(5);
			Assert.Equal(t0, a.runs[0], 3);
			Assert.Equal(t0, b.runs[0], 3);
			Assert.Equal(t0 + 1.5f, c.runs[0], 1);
			Assert.Equal(c.runs[0], c2.runs[0], 3);
			Assert.Equal(c.runs[0] + 2, d.runs[0], 1);
			Assert.True(t == null);
		}
	}

	[Fact]
	public void RepeatableWithDelayedFirstActionRunsAgainAndShowsRadar()
	{
		using(Scene s = new Scene())
		{
			Probe a = P(0);
			Trigger t = Zone(new Vector3(0, 0, 10), Act(0.5f, a));
			t.oneShot = false;
			t.radarIconType = RadarItemType.Objective;
			Walk(s, new Vector3(0, 0, 10));
			Assert.False(s.gameplay.guiRadar.items.ContainsKey(t.transform));
			s.Run(1);
			Walk(s, Vector3.zero);
			Walk(s, new Vector3(0, 0, 10));
			float t1 = Time.time;
			s.Run(1);
			Assert.Equal(2, a.runs.Count);
			Assert.Equal(t1 + 0.5f, a.runs[1], 1);
			Assert.True(t != null);
			Assert.Equal(RadarItemType.Objective, s.gameplay.guiRadar.items[t.transform]);
		}
	}

	[Fact]
	public void ButtonShownInsideHiddenOutsideTapRunsWithClick()
	{
		using(Scene s = new Scene())
		{
			Probe a = P(0);
			Trigger t = Zone(new Vector3(0, 0, 10), Act(0, a));
			t.buttonType = GUIButtonType.Use;
			GUIItem button = s.gameplay.guiButtons.button;
			Walk(s, new Vector3(0, 0, 10));
			Assert.True(button.Enabled);
			Assert.Empty(a.runs);
			Walk(s, Vector3.zero);
			Assert.False(button.Enabled);
			Walk(s, new Vector3(0, 0, 10));
			Tap(button.ButtonRect);
			Assert.Single(a.runs);
			Assert.False(button.Enabled);
			Assert.Contains("Sound.Play", s.log.ToString());
		}
	}

	[Fact]
	public void SkipEndsRemainingActionsAndVoiceover()
	{
		using(Scene s = new Scene())
		{
			GameObject shown = new GameObject("Shown"), later = Off("Later");
			Renderer r = shown.AddComponent<Renderer>();
			Action hide = Obj(0, shown, false);
			ActivateObjectAP hp = (ActivateObjectAP)hide.actionParams;
			hp.useBlink = true;
			hp.blinkTime = 2;
			Trigger t = Zone(new Vector3(0, 0, 10), hide, Obj(5, later, true));
			t.allowSkip = true;
			GUIItem skip = s.gameplay.gui.buttonTapToSkip;
			Walk(s, new Vector3(0, 0, 10));
			s.Run(0.6f);
			Assert.True(skip.Enabled && shown.active && !r.enabled);
			Tap(skip.ButtonRect);
			Assert.False(shown.active);
			Assert.True(later.active);
			Assert.False(skip.Enabled);
			Assert.Contains("AudioManager.StopVoiceover", s.log.ToString());
			s.Run(2);
			Assert.False(shown.active);
			Assert.True(r.enabled);
		}
	}

	[Fact]
	public void StartFiresOnlyForPlayerInsideTheScaledBoxOrSphere()
	{
		using(Scene s = new Scene())
		{
			s.player.CharacterController.enabled = false;
			Probe a = P(0), b = P(0), c = P(0);
			Zone(new Vector3(0, 0, 3), Act(0, a));
			Trigger tb = Zone(new Vector3(0, 0, -3), Act(0, b));
			tb.transform.rotation = Quaternion.Euler(0, 90, 0);
			(tb.collider as BoxCollider).size = new Vector3(8, 4, 2);
			GameObject g = new GameObject("Sphere");
			g.transform.position = new Vector3(5, 0, 0);
			g.transform.localScale = new Vector3(3, 1, 1);
			g.AddComponent<SphereCollider>().radius = 2;
			g.AddComponent<Trigger>().actions = new Action[] { Act(0, c) };
			s.Run(0.1f);
			Assert.Empty(a.runs);
			Assert.Single(b.runs);
			Assert.Single(c.runs);
		}
	}

	[Fact]
	public void EnemyTriggerFiresForEnemiesPlayerTriggerForPlayer()
	{
		using(Scene s = new Scene())
		{
			Probe e = P(0), p = P(0);
			Trigger te = Zone(new Vector3(0, 0, 10), Act(0, e)), tp = Zone(new Vector3(0, 0, 10), Act(0, p));
			te.enemyTrigger = true;
			te.oneShot = tp.oneShot = false;
			EnemyScript enemy = Scene.Enemy("e", new Vector3(0, 0, 30));
			s.Run(0.1f);
			Walk(s, new Vector3(0, 0, 10));
			Assert.Empty(e.runs);
			Assert.Single(p.runs);
			enemy.Position = new Vector3(0, 0, 10);
			s.Run(0.1f);
			Assert.Single(e.runs);
			Assert.Single(p.runs);
		}
	}

	static void Edit(IItemsOwner<Action> o)
	{
		o.AddNew();
		o.AddNew();
		o.AddNew();
		Action[] x = (Action[])o.Items.Clone();
		Assert.Equal(3, x.Length);
		Assert.True(x[0] != null && x[0] != x[1]);
		Action stranger = Act(0, P(0));
		o.MoveUp(x[0]);
		o.MoveDown(x[2]);
		o.MoveUp(stranger);
		o.MoveDown(stranger);
		o.Remove(stranger);
		Assert.Equal(x, o.Items);
		o.MoveDown(x[0]);
		o.MoveUp(x[2]);
		Assert.Equal(new Action[] { x[1], x[2], x[0] }, o.Items);
		o.Remove(x[0]);
		o.RemoveAt(0);
		Assert.Equal(new Action[] { x[2] }, o.Items);
	}

	[Fact]
	public void ActionListEditing()
	{
		using(Scene s = new Scene())
		{
			Edit(ScriptableObject.CreateInstance(typeof(ActionsOwner)) as ActionsOwner);
			Edit(new GameObject("T").AddComponent<Trigger>());
		}
	}

	[Fact]
	public void ActivateBossActionSwitchesBossOrLogs()
	{
		using(Scene s = new Scene())
		{
			Boss on = Off("On").AddComponent<Boss>(), off = new GameObject("Off").AddComponent<Boss>();
			Action a = Act(0, ActionParamsType.ActivateBoss), b = Act(0, ActionParamsType.ActivateBoss), c = Act(0, ActionParamsType.ActivateBoss);
			((ActivateBossAP)a.actionParams).boss = on;
			((ActivateBossAP)b.actionParams).boss = off;
			((ActivateBossAP)b.actionParams).activate = false;
			Zone(new Vector3(0, 0, 10), a, b, c);
			Walk(s, new Vector3(0, 0, 10));
			Assert.True(on.gameObject.active);
			Assert.False(off.gameObject.active);
			Assert.Contains("boss is null", s.log.ToString());
		}
	}

	[Fact]
	public void ShowObjectCutscene()
	{
		using(Scene s = new Scene())
		{
			GameObject target = new GameObject("Target"), shown = Off("Shown");
			target.transform.position = new Vector3(40, 0, 40);
			Renderer r = shown.AddComponent<Renderer>();
			TriggerShowObject t = Zone<TriggerShowObject>(new Vector3(0, 0, 10));
			t.targetObject = target;
			t.objectToActivate = shown;
			s.Run(0.1f);
			Walk(s, new Vector3(0, 0, 10));
			Assert.False(s.player.MovementEnabled || s.gameplay.gui.Enabled);
			s.Run(1.2f);
			Assert.True(Looks(target.transform.position));
			Assert.False(shown.active);
			s.Run(0.4f);
			Assert.True(shown.active && r.enabled);
			s.Run(0.6f);
			Assert.False(r.enabled);
			s.Run(0.7f);
			Assert.True(r.enabled);
			Assert.False(s.player.MovementEnabled);
			s.Run(0.2f);
			Assert.True(s.player.MovementEnabled && s.gameplay.gui.Enabled);
			s.Run(1.1f);
			Assert.True(Looks(s.player.transform.position));
		}
	}

	[Fact]
	public void CameraZoneSetsEachViewAndFarPlaneAndRestores()
	{
		using(Scene s = new Scene())
		{
			Transform pos = new GameObject("P").transform, at = new GameObject("A").transform;
			pos.position = new Vector3(-30, 40, 0);
			at.position = new Vector3(20, 0, 30);
			TriggerCamera t = Zone<TriggerCamera>(new Vector3(0, 0, 10));
			t.position = pos;
			t.target = at;
			t.farPlane = 77;
			Scene.Enemy("e", new Vector3(0, 0, -50));
			s.Run(0.1f);
			Camera cam = Camera.main;
			float far = cam.farClipPlane;
			Vector3 inside = new Vector3(0, 0, 10), baseView = cam.transform.position - s.player.transform.position;
			Walk(s, inside);
			s.Run(0.6f);
			Assert.True(Looks(s.player.transform.position));
			Assert.Equal(far, cam.farClipPlane);
			Walk(s, Vector3.zero);
			t.ignoreDuringFight = false;
			Walk(s, inside);
			s.Run(0.6f);
			Near(pos.position, cam.transform.position);
			Assert.True(Looks(at.position));
			Assert.Equal(77, cam.farClipPlane);
			Walk(s, Vector3.zero);
			s.Run(0.6f);
			Assert.Equal(far, cam.farClipPlane);
			Near(baseView, cam.transform.position);
			t.target = null;
			Walk(s, inside);
			s.Run(0.6f);
			Near(pos.position, cam.transform.position);
			Assert.True(Looks(inside));
			Walk(s, Vector3.zero);
			s.Run(0.6f);
			t.position = null;
			t.target = at;
			Walk(s, inside);
			s.Run(0.6f);
			Near(inside + baseView, cam.transform.position);
			Assert.True(Looks(at.position));
		}
	}

	[Fact]
	public void KillZoneKillsPlayerAndEnemiesInFootprint()
	{
		using(Scene s = new Scene())
		{
			Zone<TriggerKill>(new Vector3(0, 0, 10));
			EnemyScript inside = Scene.Enemy("in", new Vector3(1, 9, 11)), outside = Scene.Enemy("out", new Vector3(3, 0, 10));
			s.Run(0.1f);
			Assert.True(inside == null);
			Assert.True(outside != null);
			outside.Position = new Vector3(-1.5f, 0, 8.5f);
			s.Run(0.04f);
			Assert.True(outside == null);
			Assert.False(s.player.Killed);
			Walk(s, new Vector3(0, 0, 10));
			Assert.True(s.player.Killed);
		}
	}

	[Fact]
	public void VacuumPullsPlayerWhileInsideAndEnemiesInBox()
	{
		using(Scene s = new Scene())
		{
			Transform target = new GameObject("Target").transform;
			target.position = new Vector3(0, 0, 30);
			TriggerVacuum v = Scene.Box("Vacuum", new Vector3(0, 0, 20), new Vector3(10, 4, 10)).AddComponent<TriggerVacuum>();
			v.targetTransform = target;
			v.force = 0.1f;
			EnemyScript e = Scene.Enemy("in", new Vector3(3, 0, 21)), far = Scene.Enemy("out", new Vector3(6, 0, 21));
			Walk(s, new Vector3(0, 0, 16));
			s.Run(0.2f);
			Near(new Vector3(0, 0, 0.1f), s.player.AdditionalMovement);
			Assert.True(s.player.transform.position.z > 16.5f);
			Vector3 p0 = e.Position;
			s.Run(0.2f);
			Near(p0 + new Vector3(-3, 0, 9).normalized, e.Position);
			Near(new Vector3(6, 0, 21), far.Position);
			Walk(s, Vector3.zero);
			Near(Vector3.zero, s.player.AdditionalMovement);
		}
	}

	[Fact]
	public void TutorialShowsTargetWaitsForTapThenReturns()
	{
		using(Scene s = new Scene())
		{
			EnemyScript enemy = Scene.Enemy("boss", new Vector3(40, 0, 40));
			Transform et = enemy.transform;
			TriggerTutorial t = Zone<TriggerTutorial>(new Vector3(0, 0, 10));
			t.targetTransform = et;
			t.rotateTarget = t.scaleTarget = t.showTexture = true;
			t.texture = new Texture();
			s.Run(0.1f);
			Walk(s, new Vector3(0, 0, 10));
			s.Run(1.1f);
			Assert.Equal(enemy, TriggerTutorial.tutorialTarget);
			Near(et.position + t.positionOffset, Camera.main.transform.position);
			Assert.True(Looks(et.position));
			s.Run(0.5f);
			Assert.True(et.forward != Vector3.forward);
			Assert.True(et.localScale != Vector3.one);
			Assert.Contains("DrawTexture", s.log.ToString());
			s.Run(3);
			Assert.True(et.forward == Vector3.forward && et.localScale == Vector3.one);
			Assert.True(t != null);
			Assert.Equal(0, s.gameplay.CountingTime);
			Tap(new Rect(200, 100, 10, 10));
			s.Run(1.1f);
			Assert.True(t == null);
			Assert.Null(TriggerTutorial.tutorialTarget);
			Assert.True(s.gameplay.CountingTime > 0);
			Assert.True(Looks(s.player.transform.position));
		}
	}

	[Fact]
	public void MissingTargetsLogAndDoNothing()
	{
		using(Scene s = new Scene())
		{
			Zone<TriggerShowObject>(new Vector3(0, 0, 10));
			TriggerCamera c = Zone<TriggerCamera>(new Vector3(0, 0, 10));
			Zone<TriggerTutorial>(new Vector3(0, 0, 10));
			s.Run(0.1f);
			Vector3 cam = Camera.main.transform.position - s.player.transform.position;
			Walk(s, new Vector3(0, 0, 10));
			s.Run(1.5f);
			Assert.True(c == null);
			Assert.True(s.player.MovementEnabled && s.gameplay.gui.Enabled);
			Near(cam, Camera.main.transform.position - s.player.transform.position);
			string log = s.log.ToString();
			Assert.Contains("targetObject is null", log);
			Assert.Contains("both transforms are null", log);
			Assert.Contains("targetTransform is null", log);
		}
	}
}

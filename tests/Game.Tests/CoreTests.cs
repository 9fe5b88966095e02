using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class CoreTests
{
	static Action Act(GameObject g, float delay)
	{
		Action a = ScriptableObject.CreateInstance(typeof(Action)) as Action;
		a.Type = ActionParamsType.ActivateObject;
		(a.actionParams as ActivateObjectAP).gameObject = g;
		a.delay = delay;
		return a;
	}

	static GameObject Child(GameObject parent, string tag)
	{
		GameObject g = new GameObject();
		g.transform.parent = parent.transform;
		g.tag = tag;
		return g;
	}

	static void Press(KeyCode k)
	{
		Input.SetKey(k, true); Engine.Frame(0.02f); Input.SetKey(k, false);
	}

	[Fact]
	public void DifficultyFromProfileOrHard()
	{
		using(Scene s = new Scene())
		{
			DSFloat f = new DSFloat(1, 2, 3); DSInt i = new DSInt(1, 2, 3);
			DSVector2 v2 = new DSVector2(Vector2.one, Vector2.one * 2, Vector2.one * 3);
			DSVector3 v3 = new DSVector3(Vector3.one, Vector3.one * 2, Vector3.one * 3);
			Profile p = GameManager.Profile;
			System.Func<string> all = delegate { f.Init(); i.Init(); v2.Init(); v3.Init(); return f.value + "" + i.value + v2.value.y + v3.value.z; };
			p.Difficulty = DifficultyLevel.Easy; Equal("1111", all());
			p.Difficulty = DifficultyLevel.Hard; Equal("3333", all());
			p.Difficulty = DifficultyLevel.Normal; Equal("2222", all());
			s.gameplay.gameplayType = GameplayType.Challenge; Equal("3333", all());
			p.Difficulty = DifficultyLevel.Easy; s.gameplay.gameplayType = GameplayType.Arena;
			Equal("3333", all()); Object.Destroy(s.gameplay.gameObject); Equal("1111", all());
			p.Difficulty = DifficultyLevel.Normal;
		}
	}

	[Fact]
	public void GraphicsQualityByGeneration()
	{
		GraphicsQualityDeviceGeneration saved = GraphicsQualityManager.DeviceGeneration;
		using(Scene s = new Scene())
		{
			GQInt q = new GQInt(0);
			q.old = 1; q.current = 2; q.next = 3;
			GQGameObject g = new GQGameObject();
			GameObject[] o = { g.old = new GameObject(), g.current = new GameObject(), g.next = new GameObject() };
			for(int n = 0; n < 3; n++)
			{
				GraphicsQualityManager.DeviceGeneration = (GraphicsQualityDeviceGeneration)n;
				Equal(n + 1, q.Value); Same(o[n], g.Value);
			}
		}
		GraphicsQualityManager.DeviceGeneration = saved;
	}

	[Fact]
	public void UnityFontByScale()
	{
		using(Scene s = new Scene())
		{
			UnityFont u = new UnityFont();
			u.font = new Font(); u.font2x = new Font(); u.font3x = new Font(); u.font4x = new Font(); u.font15x = new Font();
			Same(u.font2x, u.Get(2)); Same(u.font3x, u.Get(3)); Same(u.font4x, u.Get(4));
			Same(u.font15x, u.Get(15)); Same(u.font, u.Get(1));
		}
	}

	[Fact]
	public void SearchScriptsObjectsManagers()
	{
		using(Scene s = new Scene())
		{
			Same(s.player, GameManager.Player); Same(s.cameraScript, GameManager.CameraScript);
			ActionsOwner owner = ScriptableObject.CreateInstance(typeof(ActionsOwner)) as ActionsOwner;
			GameObject on = new GameObject("T"), off = new GameObject("T"); on.tag = off.tag = "Finish";
			Trigger t = on.AddComponent<Trigger>(); off.AddComponent<Trigger>(); off.active = false;
			Equal(new Object[] { t, owner }, SearchUtils.FindScriptsOfType(typeof(IItemsOwner<Action>)));
			Same(t, SearchUtils.FindScriptOfType(typeof(IItemsOwner<Action>)));
			Same(owner, SearchUtils.FindScriptOfType(typeof(ActionsOwner)));
			Same(on, SearchUtils.FindObjectWithName("T")); Single(SearchUtils.FindObjectsWithName("T"));
			Same(on, SearchUtils.FindObjectWithTag("Finish")); Single(SearchUtils.FindObjectsWithTag("Finish"));
			Object.Destroy(s.player.gameObject); Null(GameManager.Player);
			GameObject root = new GameObject(), a = Child(root, "Untagged"), a1 = Child(a, "X"), b = Child(root, "X");
			DebugUtils r = root.AddComponent<DebugUtils>(), s1 = a1.AddComponent<DebugUtils>(), sb = b.AddComponent<DebugUtils>();
			Same(sb, SearchUtils.FindChildScriptOfType(root.transform, typeof(DebugUtils)));
			Equal(new MonoBehaviour[] { r, s1, sb }, SearchUtils.FindChildrenScriptsOfType(root.transform, typeof(DebugUtils)));
			Object.Destroy(sb); Same(s1, SearchUtils.FindChildScriptOfType(root.transform, typeof(DebugUtils)));
			Same(a1, SearchUtils.FindChildWithTag(root.transform, "X"));
			Null(SearchUtils.FindChildWithTag(root.transform, "Y"));
			root.tag = "X"; Same(root, SearchUtils.FindChildWithTag(root.transform, "X"));
		}
	}

	[Fact]
	public void DistRangesAndDebugLines()
	{
		using(Scene s = new Scene())
		{
			False(Dist.IsInRangeXZ(new Vector3(3, 0, 4), 5));
			True(Dist.IsInRangeXZ(new Vector3(3, 99, 3.9f), 5));
			True(Dist.IsInRangeAbsXZ(new Vector3(5, 99, -5), 5));
			False(Dist.IsInRangeAbsXZ(new Vector3(0, 0, -5.1f), 5));
			DebugUtils.DrawCross(new Vector3(1, 2, 3), 2);
			Transform g = new GameObject().transform;
			g.position = new Vector3(10, 0, 0); g.rotation = Quaternion.Euler(0, 90, 0); g.localScale = Vector3.one * 2;
			DebugUtils.DrawRect(new Rect(0, 0, 1, 2), g);
			DebugUtils.DrawRect(new Rect(0, 0, 1, 2), Color.red);
			Equal("(-1,2,3)>(3,2,3) (1,0,3)>(1,4,3) (1,2,1)>(1,2,5) (10,0,0)>(14,0,0) (14,0,0)>(14,0,-2) (14,0,-2)>(10,0,-2) (10,0,-2)>(10,0,0) ",
				s.log.ToString().Replace("Debug.DrawLine: ", "").Replace(".0", "").Replace(" -> ", ">").Replace(", ", ",").Replace("\n", " "));
		}
	}

	[Fact]
	public void PauseHoldsTriggerAnimationsTime()
	{
		using(Scene s = new Scene())
		{
			GameObject a = new GameObject(), b = new GameObject(), m = new GameObject();
			a.active = b.active = false;
			Trigger t = Scene.Box("T", Vector3.zero, Vector3.one * 4).AddComponent<Trigger>();
			t.actions = new Action[] { Act(a, 0), Act(b, 1) };
			Animation an = m.AddComponent<Animation>();
			an.AddState("run").enabled = true; an.AddState("idle");
			m.AddComponent<AnimationPauseScript>();
			s.Run(0.5f); True(a.active);
			float g = GameManager.GameTime;
			GameManager.PauseGame(true);
			True(t.IsPaused); False(an["run"].enabled);
			s.Run(1); False(b.active); Equal(g, GameManager.GameTime);
			GameManager.PauseGame(false);
			True(an["run"].enabled); False(an["idle"].enabled);
			s.Run(0.1f); True(b.active); InRange(GameManager.GameTime - g, 0.099f, 0.101f);
		}
	}

	[Fact]
	public void BackKeyPausesAndGoesBack()
	{
		using(Scene s = new Scene())
		{
			GameObject back = new GameObject();
			back.AddComponent<BackButtonAction>();
			s.Run(0.1f);
			InGameMenu menu = s.gameplay.inGameMenu;
			menu.subPage = "x"; Press(KeyCode.Escape);
			True(GameManager.Paused); Null(menu.subPage);
			GameManager.PauseGame(false);
			s.gameplay.gui.Enabled = false;
			menu.subPage = "x"; Press(KeyCode.Menu);
			back.SendMessage("OnApplicationPause", true);
			False(GameManager.Paused); Null(menu.subPage);
			s.gameplay.gui.Enabled = true;
			back.SendMessage("OnApplicationPause", true); True(GameManager.Paused);
			GameManager.PauseGame(false);
			s.gameplay.inGameMenu = null;
			Press(KeyCode.Escape); True(GameManager.Paused);
			GameManager.PauseGame(false);
		}
	}
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Xunit.Assert;
using P = UnityEngine.TouchPhase;
using L = ListenerPriority;

public class GuiTests
{
	static List<string> log = new List<string>();

	class Rec : ITouchListener, IKeyListener, IAnalogStickController
	{
		string n; L p; bool take;
		public Rec(string n, L p, bool take) { this.n = n; this.p = p; this.take = take; }
		public bool BeginTouch(MyTouch t) { log.Add(n + "B"); return take; }
		public void ContinueTouch(MyTouch t) { log.Add(n + "C"); }
		public void EndTouch(MyTouch t) { log.Add(n + "E"); }
		public L Priority { get { return p; } }
		public bool OnKeyDown(KeyCode c) { return false; }
		public bool OnKeyUp(KeyCode c) { return false; }
		public bool TryTranslateInputToKey(InputModeController.Input i, out KeyCode c) { c = 0; return false; }
		public bool Enabled { get { return true; } }
		public bool IsKeyAvailable(KeyCode c) { return false; }
		public void OnStickBegin(AnalogStickType t, Vector2 v) { log.Add("B" + v); }
		public void SetStickInput(AnalogStickType t, Vector2 v, Vector2 d) { log.Add("S" + v); }
		public void OnStickEnd(AnalogStickType t) { log.Add("E"); }
	}

	static MyTouch T(int id, float x, float y, P phase)
	{
		MyTouch t = new MyTouch();
		t.id = id; t.position = new Vector2(x, y); t.phase = phase;
		return t;
	}

	static string Feed(System.Func<MyTouch, bool> f, params MyTouch[] touches)
	{
		string r = "";
		foreach(MyTouch t in touches) { r += f(t) ? 1 : 0; }
		return r;
	}

	static void Tap(int id, float x, float y, params P[] phases)
	{
		foreach(P p in phases) { Scene.Touch(id, x, y, p); Engine.Frame(0.02f); }
		Input.touches = null;
	}

	static string Log()
	{
		string s = string.Join(" ", log);
		log.Clear();
		return s;
	}

	[Fact]
	public void PauseButton()
	{
		using(Scene s = new Scene())
		{
			Screen.SetResolution(960, 640, false);
			s.Run(0.02f);
			GUIItem p = s.gameplay.gui.buttonPause;
			Equal(new Rect(872, 8, 80, 80), p.ScreenRect);
			Contains(p.Sprite, s.guiManager.SpriteManager.sprites);
			Equal(new Vector3(872, 0, 552), p.Sprite.offset);
			False(p.Sprite.hidden); True(s.gameplay.gui.buttonTapToSkip.Sprite.hidden);
			Tap(0, 900, 40, P.Began);
			True(GameManager.Paused);
			GameManager.PauseGame(false);
		}
	}

	[Fact]
	public void ItemProfileAndBounds()
	{
		using(Scene s = new Scene())
		{
			GUIManager m = s.guiManager;
			GUIProfileManager pm = m.ProfileManager;
			Screen.SetResolution(960, 640, false);
			GUIItem c = new GUIItem(GUIPositionType.CenterScale, 220, 150, 40, 20), f = new GUIItem(220, 150, 40, 20);
			c.InitProfile(pm); c.InitProfile(pm); f.InitProfile(pm);
			Equal(new Rect(440, 300, 80, 40), c.ScreenRect); Equal(new Rect(220, 150, 40, 20), f.ScreenRect);
			f.Init(m.SpriteManager, true);
			f.UpdateWithBounds(m, new Rect(100, 0, 200, 10), new Rect(0, 0, 100, 10), new Rect(150, 0, 500, 500), false);
			Equal(new Rect(150, 0, 150, 10), f.ScreenRect);
			Equal(new Rect(25, 0, 75, 10), f.Sprite.uv); Equal(new Vector2(150, 10), f.Sprite.size);
			f.UpdateWithBounds(m, new Rect(0, 0, 10, 10), new Rect(0, 0, 5, 5), new Rect(50, 50, 10, 10), false);
			Equal(new Rect(), f.ButtonRect); Equal(new Rect(25, 0, 75, 10), f.TextureRect);
			c.UpdateWithBounds(m, new Rect(220, 150, 40, 20), new Rect(0, 0, 40, 20), new Rect(0, 0, 960, 640), true);
			c.InitProfile(pm);
			Equal(new Rect(440, 300, 80, 40), c.ScreenRect);
		}
	}

	[Fact]
	public void ItemTouchRules()
	{
		using(Scene s = new Scene())
		{
			GUIItem b = new GUIItem(10, 10, 50, 50, 0, 0, 5);
			b.pushedCallback = delegate(MyTouch t) { log.Add("push" + t.phase); };
			b.holdTouchCallback = delegate(MyTouch t) { log.Add("hold" + t.phase); };
			b.Init(s.guiManager.SpriteManager, true);
			log.Clear();
			Equal("0100000", Feed(b.ProcessTouch, T(1, 70, 70, P.Began), T(1, 6, 6, P.Began), T(2, 20, 20, P.Began),
				T(2, 20, 20, P.Ended), T(1, 99, 99, P.Moved), T(1, 99, 99, P.Ended), T(1, 99, 99, P.Ended)));
			Equal("holdBegan pushBegan holdMoved holdEnded", Log());
			b.buttonImmediate = false;
			Equal("10", Feed(b.ProcessTouch, T(3, 20, 20, P.Began), T(3, 20, 20, P.Canceled)));
			b.buttonHoldTouch = false;
			Equal("00", Feed(b.ProcessTouch, T(4, 20, 20, P.Began), T(4, 20, 20, P.Ended)));
			Equal("holdBegan holdCanceled pushCanceled", Log());
			b.buttonHoldTouch = b.buttonImmediate = true;
			b.ProcessTouch(T(5, 20, 20, P.Began));
			b.Enabled = false;
			True(b.Sprite.hidden); False(b.ProcessTouch(T(6, 20, 20, P.Began)));
			b.Enabled = true;
			b.ProcessTouch(T(5, 20, 20, P.Ended));
			Equal("holdBegan pushBegan", Log());
		}
	}

	[Fact]
	public void MovingItemSlides()
	{
		using(Scene s = new Scene())
		{
			GUIMovingItem mi = new GUIMovingItem(100, 100, 50, 20, GUIMovingItem.InitialPosition.Left, 0.15f, 0.1f);
			mi.finishedCallback = delegate(int v) { log.Add("" + v); };
			mi.Init(s.guiManager);
			log.Clear();
			Rect off = new Rect(-60, 100, 50, 20);
			Equal(off, mi.Item.ScreenRect); False(mi.Push(new Vector2(-40, 110)));
			mi.Reset(true);
			s.Run(0.4f); mi.Update();
			InRange(mi.Item.ScreenRect.x, 89.9f, 90.1f);
			True(mi.Push(new Vector2(100, 110))); False(mi.Push(new Vector2(145, 110)));
			s.Run(0.3f); Equal("", Log());
			mi.Update(); Equal(new Rect(100, 100, 50, 20), mi.Item.ScreenRect);
			mi.Reset(false);
			s.Run(0.06f); mi.Update(); True(mi.Push(new Vector2(110, 110)));
			s.Run(0.6f); mi.Update(); mi.Update();
			Equal(off, mi.Item.ScreenRect); False(mi.Push(new Vector2(-40, 110)));
			Equal("1 0", Log());
		}
	}

	[Fact]
	public void BossBarShowSetHide()
	{
		using(Scene s = new Scene())
		{
			s.Run(0.02f);
			GUIGameplay g = s.gameplay.gui;
			GUIProgressBar p = g.bossProgress;
			True(p.background.Sprite.hidden && p.bar.Sprite.hidden);
			g.ShowBossProgress(true);
			False(p.background.Sprite.hidden || p.bar.Sprite.hidden);
			g.SetBossProgress(0.25f);
			Equal(new Rect(142, 10, 49, 12), p.bar.ScreenRect); Equal(new Rect(0, 96, 49, 12), p.bar.Sprite.uv);
			p.orientation = GUIProgressBar.Orientation.Vertical;
			g.SetBossProgress(0.25f);
			Equal(new Rect(142, 19, 196, 3), p.bar.ScreenRect); Equal(new Rect(0, 105, 196, 3), p.bar.Sprite.uv);
			p.fillType = GUIProgressBar.FillType.Stretched;
			g.SetBossProgress(2);
			Equal(new Rect(142, 10, 196, 12), p.bar.ScreenRect); Equal(new Rect(0, 105, 196, 3), p.bar.Sprite.uv);
			g.ShowBossProgress(false);
			True(p.background.Sprite.hidden && p.bar.Sprite.hidden);
		}
	}

	[Fact]
	public void TextFieldLaysCharacters()
	{
		using(Scene s = new Scene())
		{
			SpriteManager sm = new SpriteManager();
			GUITextField t = new GUITextField(new Rect(10, 10, 40, 10), 4, 2);
			t.font = new GUIFont();
			t.font.characters = "0123456789"; t.font.textureRect = new Rect(0, 200, 100, 10);
			t.Init(s.guiManager, sm);
			System.Func<string> cells = delegate {
				string r = "";
				foreach(Sprite x in sm.sprites) { r += x.hidden ? "- " : x.uv.x + " "; }
				return r;
			};
			t.SetText("98765"); Equal("- - - - ", cells());
			t.Enabled = true; Equal("91 81 71 61 ", cells());
			t.SetText("1x2"); Equal("11 - 21 - ", cells());
			Equal(new Rect(11, 200, 8, 10), sm.sprites[0].uv);
			t.alignment = GUITextField.Alignment.Right;
			t.SetText("1x2"); Equal("- 11 - 21 ", cells());
			t.Enabled = false; Equal("- - - - ", cells());
		}
	}

	[Fact]
	public void ListenersInPriorityOrder()
	{
		using(Scene s = new Scene())
		{
			s.Run(0.02f);
			log.Clear();
			s.gameplay.gui.ShowTapToContinue(true, delegate(MyTouch t) { log.Add("tap" + t.phase); });
			s.guiManager.AddTouchListener(new Rec("a", L.Normal, false));
			s.guiManager.AddTouchListener(new Rec("b", L.Highest, false));
			s.guiManager.AddTouchListener(new Rec("c", L.Normal, true));
			Tap(1, 450, 20, P.Began, P.Moved, P.Ended);
			Equal("tapBegan tapMoved tapEnded", Log()); False(GameManager.Paused);
			s.gameplay.gui.ShowTapToContinue(false, null);
			Tap(2, 240, 160, P.Began, P.Moved, P.Ended);
			Equal("bB aB cB cC cE", Log());
			Rec x = new Rec("x", L.Normal, false), y = new Rec("y", L.Highest, false), z = new Rec("z", L.Normal, false);
			IKeyListener[] keys = { x, y, z };
			Helpers.StableSort(keys, new KeyListenerComparer());
			Equal(new IKeyListener[] { y, x, z }, keys);
		}
	}

	[Fact]
	public void MoveStickWalksPlayer()
	{
		using(Scene s = new Scene())
		{
			s.Run(0.02f);
			Vector3 p0 = s.player.Position;
			Scene.Touch(1, 72, 256, P.Began); Engine.Frame(0.02f);
			Scene.Touch(1, 72, 200, P.Moved); s.Run(0.5f);
			Vector3 p1 = s.player.Position;
			InRange((p1 - p0).magnitude, 14, 16); Equal(p0.y, p1.y);
			GameManager.PauseGame(true); s.Run(0.2f);
			Equal(p1, s.player.Position);
			GameManager.PauseGame(false);
			Input.touches = null; Engine.Frame(0.02f);
			p1 = s.player.Position;
			s.Run(0.2f);
			Equal(p1, s.player.Position);
		}
	}

	[Fact]
	public void StickRules()
	{
		using(Scene s = new Scene())
		{
			AnalogStick a = new AnalogStick(AnalogStickType.MoveStick, 72, 256, 100, 50, 40);
			AnalogStick high = new AnalogStick(AnalogStickType.MoveStick, 72, 100, 100, 50, 40);
			a.controller = high.controller = new Rec("", L.Normal, false);
			log.Clear();
			False(high.UpdateWithTouch(T(1, 72, 100, P.Began)));
			a.BeginUpdate();
			Equal("0100111", Feed(a.UpdateWithTouch, T(1, 130, 256, P.Began), T(1, 80, 250, P.Began),
				T(2, 80, 250, P.Began), T(2, 72, 300, P.Moved), T(1, 132, 336, P.Moved), T(1, 0, 0, P.Ended), T(2, 80, 250, P.Began)));
			a.EndUpdate(); a.BeginUpdate(); a.EndUpdate();
			Equal("B(8.0, -6.0) S(24.0, 32.0) E B(8.0, -6.0) E", Log());
			a.Enabled = false;
			False(a.UpdateWithTouch(T(1, 72, 256, P.Began)));
			a.stickCenterChanged = delegate { log.Add("C"); };
			a.SetCenter(new Vector2(72, 256)); a.SetCenter(new Vector2(80, 250));
			Equal(new Rect(30, 200, 100, 100), a.Bounds);
			a.ResetCenter(); a.ResetCenter();
			Equal("C C", Log());
		}
	}
}

/*
 * Checks the GUI layer at the level of items, sticks and touch listeners: resolution scaling,
 * cropping to bounds, touch acceptance, sliding and progress-bar layout, text cells, listener
 * order and the move stick. Recorder and the touch callbacks write into the static calls list,
 * shared by every test here. TakeCalls returns and clears it, so each check sees only the calls
 * made since the last take.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class GuiTests
{
	static List<string> calls = new List<string>();

	// Records the calls it gets as a touch listener and as a stick controller.
	class Recorder : ITouchListener, IKeyListener, IAnalogStickController
	{
		string name;
		ListenerPriority priority;
		bool takesTouches;

		public Recorder(string name, ListenerPriority priority, bool takesTouches)
		{
			this.name = name;
			this.priority = priority;
			this.takesTouches = takesTouches;
		}

		public bool BeginTouch(MyTouch touch)
		{
			calls.Add(name + "Began");
			// Returning true claims the touch: its later phases go to this listener alone.
			return takesTouches;
		}

		public void ContinueTouch(MyTouch touch) { calls.Add(name + "Continued"); }
		public void EndTouch(MyTouch touch) { calls.Add(name + "Ended"); }
		public ListenerPriority Priority { get { return priority; } }
		public bool OnKeyDown(KeyCode key) { return false; }
		public bool OnKeyUp(KeyCode key) { return false; }
		public bool Enabled { get { return true; } }
		public bool IsKeyAvailable(KeyCode key) { return false; }
		public void OnStickBegin(AnalogStickType type, Vector2 position) { calls.Add("Begin" + position); }
		public void SetStickInput(AnalogStickType type, Vector2 position, Vector2 delta) { calls.Add("Input" + position); }
		public void OnStickEnd(AnalogStickType type) { calls.Add("End"); }

		public bool TryTranslateInputToKey(InputModeController.Input input, out KeyCode key)
		{
			key = KeyCode.Escape;
			return false;
		}
	}

	static MyTouch TouchAt(int id, float x, float y, TouchPhase phase)
	{
		MyTouch touch = new MyTouch();
		touch.id = id;
		touch.position = new Vector2(x, y);
		touch.phase = phase;
		return touch;
	}

	// One character a touch: 1 where the handler took it, 0 where it did not.
	static string Answers(System.Func<MyTouch, bool> handler, params MyTouch[] touches)
	{
		string answers = "";
		foreach(MyTouch touch in touches)
		{
			answers += handler(touch) ? 1 : 0;
		}
		return answers;
	}

	static string TakeCalls()
	{
		string taken = string.Join(" ", calls);
		calls.Clear();
		return taken;
	}

	[Fact]
	public void PauseButton()
	{
		using(Scene scene = new Scene())
		{
			Screen.SetResolution(960, 640, false);
			scene.Run(0.02f);
			GUIItem pause = scene.gameplay.gui.buttonPause;
			// The sprite offset's third value, 552, is the rect's top turned into a bottom-up y:
			// 640 - 8 - 80.
			Equal(new Rect(872, 8, 80, 80), pause.ScreenRect);
			Contains(pause.Sprite, scene.guiManager.SpriteManager.sprites);
			Equal(new Vector3(872, 0, 552), pause.Sprite.offset);
			False(pause.Sprite.hidden);
			True(scene.gameplay.gui.buttonTapToSkip.Sprite.hidden);
			Scene.Tap(0, 900, 40, TouchPhase.Began);
			True(GameManager.Paused);
		}
	}

	[Fact]
	public void ItemProfileAndBounds()
	{
		using(Scene scene = new Scene())
		{
			GUIManager manager = scene.guiManager;
			GUIProfileManager profileManager = manager.ProfileManager;
			Screen.SetResolution(960, 640, false);
			GUIItem centered = new GUIItem(GUIPositionType.CenterScale, 220, 150, 40, 20);
			GUIItem fixedItem = new GUIItem(220, 150, 40, 20);
			centered.InitProfile(profileManager);
			// Initialising the profile twice still scales once: at 960 by 640, CenterScale turns
			// 220, 150, 40, 20 into 440, 300, 80, 40, while the fixed item keeps its rect.
			centered.InitProfile(profileManager);
			fixedItem.InitProfile(profileManager);
			Equal(new Rect(440, 300, 80, 40), centered.ScreenRect);
			Equal(new Rect(220, 150, 40, 20), fixedItem.ScreenRect);
			fixedItem.Init(manager.SpriteManager, true);
			// The rect starting at 100 and 200 wide is cut to bounds starting at 150, leaving 150.
			// The texture rect loses the same quarter, 25 of its 100.
			fixedItem.UpdateWithBounds(manager, new Rect(100, 0, 200, 10), new Rect(0, 0, 100, 10), new Rect(150, 0, 500, 500), false);
			Equal(new Rect(150, 0, 150, 10), fixedItem.ScreenRect);
			Equal(new Rect(25, 0, 75, 10), fixedItem.Sprite.uv);
			Equal(new Vector2(150, 10), fixedItem.Sprite.size);
			// A rect wholly outside its bounds gives an empty button rect and leaves the texture
			// rect as it was.
			fixedItem.UpdateWithBounds(manager, new Rect(0, 0, 10, 10), new Rect(0, 0, 5, 5), new Rect(50, 50, 10, 10), false);
			Equal(new Rect(), fixedItem.ButtonRect);
			Equal(new Rect(25, 0, 75, 10), fixedItem.TextureRect);
			centered.UpdateWithBounds(manager, new Rect(220, 150, 40, 20), new Rect(0, 0, 40, 20), new Rect(0, 0, 960, 640), true);
			centered.InitProfile(profileManager);
			Equal(new Rect(440, 300, 80, 40), centered.ScreenRect);
		}
	}

	[Fact]
	public void ItemTouchRules()
	{
		using(Scene scene = new Scene())
		{
			GUIItem button = new GUIItem(10, 10, 50, 50, 0, 0, 5);
			button.pushedCallback = delegate(MyTouch touch) { calls.Add("push" + touch.phase); };
			button.holdTouchCallback = delegate(MyTouch touch) { calls.Add("hold" + touch.phase); };
			button.Init(scene.guiManager.SpriteManager, true);
			calls.Clear();
			// Traced: touch 1 at (70, 70) misses, but at (6, 6), 4 outside the rect, it is taken.
			// Touch 2 is refused while touch 1 is held. Touch 1's move and end far outside are not
			// taken yet still reach the hold callback, and its second end does nothing.
			Equal("0100000", Answers(button.ProcessTouch, TouchAt(1, 70, 70, TouchPhase.Began), TouchAt(1, 6, 6, TouchPhase.Began),
				TouchAt(2, 20, 20, TouchPhase.Began), TouchAt(2, 20, 20, TouchPhase.Ended), TouchAt(1, 99, 99, TouchPhase.Moved),
				TouchAt(1, 99, 99, TouchPhase.Ended), TouchAt(1, 99, 99, TouchPhase.Ended)));
			// In immediate mode the push callback fires on Began, right after the hold callback.
			Equal("holdBegan pushBegan holdMoved holdEnded", TakeCalls());
			button.buttonImmediate = false;
			// Without immediate mode the push callback fires when the touch ends, here on
			// Canceled.
			Equal("10", Answers(button.ProcessTouch, TouchAt(3, 20, 20, TouchPhase.Began), TouchAt(3, 20, 20, TouchPhase.Canceled)));
			button.buttonHoldTouch = false;
			// With hold-touch off the touch is not taken and no callback runs.
			Equal("00", Answers(button.ProcessTouch, TouchAt(4, 20, 20, TouchPhase.Began), TouchAt(4, 20, 20, TouchPhase.Ended)));
			Equal("holdBegan holdCanceled pushCanceled", TakeCalls());
			button.buttonHoldTouch = true;
			button.buttonImmediate = true;
			button.ProcessTouch(TouchAt(5, 20, 20, TouchPhase.Began));
			button.Enabled = false;
			True(button.Sprite.hidden);
			// A disabled button hides its sprite and refuses touches. Touch 5, begun before, gets
			// no callback when it ends after re-enabling.
			False(button.ProcessTouch(TouchAt(6, 20, 20, TouchPhase.Began)));
			button.Enabled = true;
			button.ProcessTouch(TouchAt(5, 20, 20, TouchPhase.Ended));
			Equal("holdBegan pushBegan", TakeCalls());
		}
	}

	[Fact]
	public void MovingItemSlides()
	{
		using(Scene scene = new Scene())
		{
			GUIMovingItem movingItem = new GUIMovingItem(100, 100, 50, 20, GUIMovingItem.InitialPosition.Left, 0.15f, 0.1f);
			movingItem.finishedCallback = delegate(int value) { calls.Add("" + value); };
			movingItem.Init(scene.guiManager);
			calls.Clear();
			Rect offScreen = new Rect(-60, 100, 50, 20);
			// Starting at the left, the item waits off screen at x -60, where pushes are refused.
			Equal(offScreen, movingItem.Item.ScreenRect);
			False(movingItem.Push(new Vector2(-40, 110)));
			movingItem.Reset(true);
			scene.Run(0.4f);
			movingItem.Update();
			// After 0.4 s and an Update the item is at x 90, so (100, 110) hits it and (145, 110)
			// misses.
			InRange(movingItem.Item.ScreenRect.x, 89.9f, 90.1f);
			True(movingItem.Push(new Vector2(100, 110)));
			False(movingItem.Push(new Vector2(145, 110)));
			scene.Run(0.3f);
			// The finished callback comes from Update, so nothing is recorded until it runs.
			Equal("", TakeCalls());
			movingItem.Update();
			Equal(new Rect(100, 100, 50, 20), movingItem.Item.ScreenRect);
			movingItem.Reset(false);
			scene.Run(0.06f);
			movingItem.Update();
			True(movingItem.Push(new Vector2(110, 110)));
			scene.Run(0.6f);
			movingItem.Update();
			movingItem.Update();
			Equal(offScreen, movingItem.Item.ScreenRect);
			False(movingItem.Push(new Vector2(-40, 110)));
			// The callback gives 1 after sliding in and 0 after sliding out.
			Equal("1 0", TakeCalls());
		}
	}

	[Fact]
	public void BossBarShowSetHide()
	{
		using(Scene scene = new Scene())
		{
			scene.Run(0.02f);
			GUIGameplay gui = scene.gameplay.gui;
			GUIProgressBar bar = gui.bossProgress;
			True(bar.background.Sprite.hidden && bar.bar.Sprite.hidden);
			gui.ShowBossProgress(true);
			False(bar.background.Sprite.hidden || bar.bar.Sprite.hidden);
			gui.SetBossProgress(0.25f);
			// Progress 0.25 of the 196-wide bar gives width 49, with the texture cut to match.
			Equal(new Rect(142, 10, 49, 12), bar.bar.ScreenRect);
			Equal(new Rect(0, 96, 49, 12), bar.bar.Sprite.uv);
			bar.orientation = GUIProgressBar.Orientation.Vertical;
			gui.SetBossProgress(0.25f);
			// Vertically the bar keeps its width and fills 3 of 12 from the bottom: y 10 + 12 - 3
			// = 19, and uv y 96 + 12 - 3 = 105.
			Equal(new Rect(142, 19, 196, 3), bar.bar.ScreenRect);
			Equal(new Rect(0, 105, 196, 3), bar.bar.Sprite.uv);
			bar.fillType = GUIProgressBar.FillType.Stretched;
			gui.SetBossProgress(2);
			// Stretched fill shows progress 2 as the full rect, while the uv stays the 3-high
			// strip.
			Equal(new Rect(142, 10, 196, 12), bar.bar.ScreenRect);
			Equal(new Rect(0, 105, 196, 3), bar.bar.Sprite.uv);
			gui.ShowBossProgress(false);
			True(bar.background.Sprite.hidden && bar.bar.Sprite.hidden);
		}
	}

	[Fact]
	public void TextFieldLaysCharacters()
	{
		using(Scene scene = new Scene())
		{
			SpriteManager spriteManager = new SpriteManager();
			GUITextField textField = new GUITextField(new Rect(10, 10, 40, 10), 4, 2);
			textField.font = new GUIFont();
			textField.font.characters = "0123456789";
			textField.font.textureRect = new Rect(0, 200, 100, 10);
			textField.Init(scene.guiManager, spriteManager);
			System.Func<string> cells = delegate
			{
				string shown = "";
				foreach(Sprite sprite in spriteManager.sprites)
				{
					shown += sprite.hidden ? "- " : sprite.uv.x + " ";
				}
				return shown;
			};
			textField.SetText("98765");
			// Text set while disabled shows nothing until Enabled, and 98765 is cut to the four
			// cells.
			Equal("- - - - ", cells());
			textField.Enabled = true;
			// The font's 10 characters share a 100-wide texture, and each uv starts 1 inside its
			// 10-wide slot: 9 gives 91.
			Equal("91 81 71 61 ", cells());
			textField.SetText("1x2");
			Equal("11 - 21 - ", cells());
			// A character the font lacks leaves its cell hidden. The uv is 8 wide, 1 in from each
			// side of the slot.
			Equal(new Rect(11, 200, 8, 10), spriteManager.sprites[0].uv);
			textField.alignment = GUITextField.Alignment.Right;
			textField.SetText("1x2");
			Equal("- 11 - 21 ", cells());
			textField.Enabled = false;
			Equal("- - - - ", cells());
		}
	}

	[Fact]
	public void ListenersInPriorityOrder()
	{
		using(Scene scene = new Scene())
		{
			scene.Run(0.02f);
			calls.Clear();
			scene.gameplay.gui.ShowTapToContinue(true, delegate(MyTouch touch) { calls.Add("tap" + touch.phase); });
			scene.guiManager.AddTouchListener(new Recorder("a", ListenerPriority.Normal, false));
			scene.guiManager.AddTouchListener(new Recorder("b", ListenerPriority.Highest, false));
			scene.guiManager.AddTouchListener(new Recorder("c", ListenerPriority.Normal, true));
			Scene.Tap(1, 450, 20, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended);
			// Tap-to-continue takes every phase of the touch, so no listener sees it and the game
			// stays unpaused.
			Equal("tapBegan tapMoved tapEnded", TakeCalls());
			False(GameManager.Paused);
			scene.gameplay.gui.ShowTapToContinue(false, null);
			Scene.Tap(2, 240, 160, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended);
			// Without it, Highest b goes first, then a and c in the order added. Because c claims
			// the touch, its move and end reach c alone.
			Equal("bBegan aBegan cBegan cContinued cEnded", TakeCalls());
			Recorder firstNormal = new Recorder("firstNormal", ListenerPriority.Normal, false);
			Recorder highest = new Recorder("highest", ListenerPriority.Highest, false);
			Recorder secondNormal = new Recorder("secondNormal", ListenerPriority.Normal, false);
			IKeyListener[] keyListeners = { firstNormal, highest, secondNormal };
			Helpers.StableSort(keyListeners, new KeyListenerComparer());
			// Equal priorities keep their input order.
			Equal(new IKeyListener[] { highest, firstNormal, secondNormal }, keyListeners);
		}
	}

	[Fact]
	public void MoveStickWalksPlayer()
	{
		using(Scene scene = new Scene())
		{
			scene.Run(0.02f);
			Vector3 start = scene.player.Position;
			Scene.Touch(1, 72, 256, TouchPhase.Began);
			Engine.Frame(0.02f);
			Scene.Touch(1, 72, 200, TouchPhase.Moved);
			scene.Run(0.5f);
			Vector3 walked = scene.player.Position;
			// Holding the stick 56 from its centre walks the player 14 to 16 units in 0.5 s
			// without changing height.
			InRange((walked - start).magnitude, 14, 16);
			Equal(start.y, walked.y);
			GameManager.PauseGame(true);
			scene.Run(0.2f);
			Equal(walked, scene.player.Position);
			GameManager.PauseGame(false);
			// Clearing touches ends the stick input, and after one frame the player stays put.
			Input.touches = null;
			Engine.Frame(0.02f);
			walked = scene.player.Position;
			scene.Run(0.2f);
			Equal(walked, scene.player.Position);
		}
	}

	[Fact]
	public void StickRules()
	{
		using(Scene scene = new Scene())
		{
			AnalogStick stick = new AnalogStick(AnalogStickType.MoveStick, 72, 256, 100, 50, 40);
			AnalogStick highStick = new AnalogStick(AnalogStickType.MoveStick, 72, 100, 100, 50, 40);
			stick.controller = new Recorder("", ListenerPriority.Normal, false);
			highStick.controller = stick.controller;
			calls.Clear();
			// This stick refuses a touch even on its own centre.
			False(highStick.UpdateWithTouch(TouchAt(1, 72, 100, TouchPhase.Began)));
			stick.BeginUpdate();
			// Traced against the centre (72, 256): a touch 58 to the right is refused, and (80,
			// 250) is taken as Begin(8, -6). Touch 2 is refused while touch 1 holds. Touch 1
			// moving to offset (60, 80), length 100, is clamped to 40 as (24, 32). Its end is
			// taken wherever it lands, and then touch 2 is taken.
			Equal("0100111", Answers(stick.UpdateWithTouch, TouchAt(1, 130, 256, TouchPhase.Began), TouchAt(1, 80, 250, TouchPhase.Began),
				TouchAt(2, 80, 250, TouchPhase.Began), TouchAt(2, 72, 300, TouchPhase.Moved), TouchAt(1, 132, 336, TouchPhase.Moved),
				TouchAt(1, 0, 0, TouchPhase.Ended), TouchAt(2, 80, 250, TouchPhase.Began)));
			stick.EndUpdate();
			stick.BeginUpdate();
			// Touch 2 sends nothing during the second update, so EndUpdate ends it.
			stick.EndUpdate();
			Equal("Begin(8.0, -6.0) Input(24.0, 32.0) End Begin(8.0, -6.0) End", TakeCalls());
			stick.Enabled = false;
			False(stick.UpdateWithTouch(TouchAt(1, 72, 256, TouchPhase.Began)));
			stick.stickCenterChanged = delegate { calls.Add("Center"); };
			stick.SetCenter(new Vector2(72, 256));
			stick.SetCenter(new Vector2(80, 250));
			Equal(new Rect(30, 200, 100, 100), stick.Bounds);
			stick.ResetCenter();
			stick.ResetCenter();
			// Setting the centre the stick already has calls nothing, moving it does, and Bounds
			// then form a 100 square around (80, 250). The second reset calls nothing.
			Equal("Center Center", TakeCalls());
		}
	}
}

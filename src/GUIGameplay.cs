using UnityEngine;

/// <summary>
/// The gameplay GUI: pause and skip buttons, movie bars, the boss's progress bar and the two
/// analog sticks that drive the player. Its touches come from the GUI manager.
/// </summary>
[System.Serializable]
public class GUIGameplay : ITouchListener
{
	// The layouts are for a 480x320 screen.
	public GUIItem buttonPause = new GUIItem(GUIPositionType.CenterScale, 436, 4, 40, 40, 0, 0);
	public GUIItem buttonTapToSkip = new GUIItem(GUIPositionType.CenterScale, 190, 276, 100, 40, 40, 0);
	public GUIProgressBar bossProgress = new GUIProgressBar(GUIPositionType.CenterScale, 140, 8, 200, 16, 2, 2, new Rect(0, 80, 200, 16), new Rect(0, 96, 196, 12));
	public float stickSize = 100;
	public float stickSmallSize = 50;
	public float stickRange = 40;

	public AnalogStick moveStick;
	public AnalogStick fireStick;

	private GUIItem movieBarTop;
	private GUIItem movieBarBottom;
	private GUIItem[] items;
	private FullScreenListener tapToContinue;
	private GUIManager manager;
	private bool enabled = true;

	public void Init(GUIManager manager)
	{
		this.manager = manager;
		GUIProfileManager profileManager = manager.ProfileManager;
		int w = (int)profileManager.ScreenWidth;
		int h = (int)profileManager.ScreenHeight;
		movieBarTop = new GUIItem(0, 0, w, h / 10, 0, 120, 1, 1);
		movieBarBottom = new GUIItem(0, h - h / 10, w, h / 10, 0, 120, 1, 1);
		movieBarTop.buttonHoldTouch = movieBarBottom.buttonHoldTouch = false;
		buttonPause.pushedCallback = PausePushed;
		buttonPause.Enabled = enabled;

		items = new GUIItem[] { buttonTapToSkip, buttonPause, movieBarTop, movieBarBottom };
		foreach(GUIItem item in items)
		{
			item.InitProfile(profileManager);
			manager.RecalculateRectangle(item);
			item.Init(manager.SpriteManager, item.Enabled);
		}
		// The boss bar is hidden until a quest shows it.
		bossProgress.Enabled = false;
		bossProgress.Init(manager, manager.SpriteManager);

		float scale = profileManager.GetCurrentProfileScale(GUIProfileID.Default);
		moveStick = new AnalogStick(AnalogStickType.MoveStick, w * 0.15f, h * 0.8f, stickSize * scale, stickSmallSize * scale, stickRange * scale);
		fireStick = new AnalogStick(AnalogStickType.FireStick, w * 0.85f, h * 0.8f, stickSize * scale, stickSmallSize * scale, stickRange * scale);
		moveStick.controller = fireStick.controller = GameManager.Player;
		moveStick.Enabled = fireStick.Enabled = enabled;

		manager.AddTouchListener(this);
	}

	/// <summary>
	/// Once a frame: releases a held stick that got no touch since the last call.
	/// </summary>
	public void UpdateSticks()
	{
		if(moveStick == null)
			return;

		moveStick.EndUpdate();
		fireStick.EndUpdate();
		moveStick.BeginUpdate();
		fireStick.BeginUpdate();
	}

	public void UpdateRectangles(GUIManager parent)
	{
		if(items == null)
			return;

		foreach(GUIItem item in items)
			item.RecalculateAndUpdateSprite(parent);
		bossProgress.UpdateRectangles(parent);
	}

	private void PausePushed(MyTouch touch)
	{
		Pause();
	}

	public void Pause()
	{
		GameManager.PauseGame(true);
	}

	/// <summary>Shows or hides the pause button and turns the sticks on or off.</summary>
	public bool Enabled
	{
		get { return enabled; }
		set
		{
			enabled = value;
			buttonPause.Enabled = value;
			if(moveStick != null)
				moveStick.Enabled = fireStick.Enabled = value;
		}
	}

	public void ShowMovieBars(bool show)
	{
		if(items == null)
			return;

		movieBarTop.Enabled = show;
		movieBarBottom.Enabled = show;
	}

	public void ShowBossProgress(bool show)
	{
		bossProgress.Enabled = show;
	}

	public void SetBossProgress(float progress)
	{
		bossProgress.Set(progress);
	}

	public void ShowButtonTapToSkip(bool show, GUIButtonCallback callback)
	{
		buttonTapToSkip.pushedCallback = callback;
		buttonTapToSkip.Enabled = show;
	}

	/// <summary>While shown, every touch goes to callback first.</summary>
	public void ShowTapToContinue(bool show, FullScreenListenerCallback callback)
	{
		if(tapToContinue != null)
		{
			manager.RemoveTouchListener(tapToContinue);
			tapToContinue = null;
		}
		if(show)
		{
			tapToContinue = new FullScreenListener(callback);
			manager.AddTouchListener(tapToContinue);
		}
	}

	private bool ProcessTouch(MyTouch touch)
	{
		foreach(GUIItem item in items)
		{
			if(item.ProcessTouch(touch))
				return true;
		}
		return moveStick.UpdateWithTouch(touch) || fireStick.UpdateWithTouch(touch);
	}

	public bool BeginTouch(MyTouch touch)
	{
		return ProcessTouch(touch);
	}

	public void ContinueTouch(MyTouch touch)
	{
		ProcessTouch(touch);
	}

	public void EndTouch(MyTouch touch)
	{
		ProcessTouch(touch);
	}

	public ListenerPriority Priority
	{
		get { return ListenerPriority.Normal; }
	}
}

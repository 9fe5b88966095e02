using UnityEngine;

/// <summary>
/// The context button (use, open...) that triggers show; a tap on it calls their callback.
/// </summary>
[System.Serializable]
public class GUIButtons : ITouchListener
{
	public GUIItem button = new GUIItem(GUIPositionType.CenterScale, 380, 140, 80, 40, 0, 40);

	public void Init(GUIManager manager)
	{
		button.InitProfile(manager.ProfileManager);
		manager.RecalculateRectangle(button);
		button.Init(manager.SpriteManager, button.Enabled);
		manager.AddTouchListener(this);
	}

	/// <summary>Shows the button for Default and Use with callback; hides it for None or show false.</summary>
	public void Show(bool show, GUIButtonType type, GUIButtonCallback callback)
	{
		button.pushedCallback = callback;
		button.Enabled = show && type != GUIButtonType.None;
	}

	public bool BeginTouch(MyTouch touch)
	{
		return button.ProcessTouch(touch);
	}

	public void ContinueTouch(MyTouch touch)
	{
		button.ProcessTouch(touch);
	}

	public void EndTouch(MyTouch touch)
	{
		button.ProcessTouch(touch);
	}

	public ListenerPriority Priority
	{
		get { return ListenerPriority.Normal; }
	}
}

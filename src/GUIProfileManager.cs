using UnityEngine;

/// <summary>
/// Fits layouts authored for a 480x320 screen to the real one.
/// </summary>
public class GUIProfileManager
{
	public Vector2 ScreenSize
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	public float ScreenWidth
	{
		get { return Screen.width; }
	}

	public float ScreenHeight
	{
		get { return Screen.height; }
	}

	public float GetCurrentProfileScale(GUIProfileID id)
	{
		return Screen.height / 320f;
	}

	/// <summary>
	/// Fixed and Custom items are left as they are. CenterScale items are scaled about the screen
	/// centre, e.g. on 960x640 the rect (220, 150, 40, 20) becomes (440, 300, 80, 40).
	/// </summary>
	public void UpdateWithProfile(IGUIPositionable item, GUIProfiles profiles)
	{
		if(item.PositionType != GUIPositionType.CenterScale)
			return;

		float s = GetCurrentProfileScale(GUIProfileID.Default);
		Rect r = item.ScreenRect;
		item.ScreenRect = new Rect(ScreenWidth * 0.5f + (r.x - 240) * s, ScreenHeight * 0.5f + (r.y - 160) * s, r.width * s, r.height * s);
	}
}

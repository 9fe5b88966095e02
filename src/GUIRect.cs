/*
 * A rect with an id and a position type; InitProfile has GUIProfileManager refit it to the screen
 * at most once.
 */
using UnityEngine;

/// <summary>
/// A bare GUI rect; InitProfile adjusts it once for its position type.
/// </summary>
[System.Serializable]
public class GUIRect : IGUIItem, IGUIPositionable
{
	public string id = string.Empty;
	public Rect screenRect;
	public GUIPositionType positionType;
	public GUIProfiles guiProfiles = new GUIProfiles();
	private bool profileInitialized;

	public GUIRect(GUIPositionType positionType, Rect screenRect)
	{
		this.positionType = positionType;
		this.screenRect = screenRect;
	}

	public void InitProfile(GUIProfileManager profileManager)
	{
		// A second pass would scale a CenterScale rect again: on 960x640 a width of 40 would
		// become 160 instead of 80.
		if(profileInitialized)
			return;

		profileInitialized = true;
		profileManager.UpdateWithProfile(this, guiProfiles);
	}

	public Rect ScreenRect
	{
		get { return screenRect; }
		set { screenRect = value; }
	}

	public GUIPositionType PositionType
	{
		get { return positionType; }
	}

	public string ID
	{
		get { return id; }
	}
}

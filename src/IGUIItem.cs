/*
 * A GUI element with an id, whose rect a GUIProfileManager fits to the screen.
 */
using UnityEngine;

public interface IGUIItem
{
	void InitProfile(GUIProfileManager profileManager);

	Rect ScreenRect { get; set; }

	string ID { get; }
}

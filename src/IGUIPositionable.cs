/*
 * What GUIProfileManager.UpdateWithProfile reads and rewrites: the rect and the placement mode.
 */
using UnityEngine;

public interface IGUIPositionable
{
	Rect ScreenRect { get; set; }

	GUIPositionType PositionType { get; }
}

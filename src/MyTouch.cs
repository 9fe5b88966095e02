using UnityEngine;

/// <summary>
/// A touch in GUI coordinates (top-left origin, y down), made by GUIManager from Input.touches.
/// </summary>
public class MyTouch
{
	public int id;
	public Vector2 position;
	public Vector2 deltaPosition;
	public TouchPhase phase;
}

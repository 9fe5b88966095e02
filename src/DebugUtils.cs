/*
 * Draws debug lines for world-space markers: a three-axis cross around a point, or a rectangle
 * outline in a transform's local XZ plane; the overloads without a color use red.
 */
using UnityEngine;

public class DebugUtils : MonoBehaviour
{
	private static Color defaultColor = Color.red;

	/// <summary>
	/// Each axis line runs size to either side of pos, so the cross spans 2*size on every axis.
	/// </summary>
	public static void DrawCross(Vector3 pos, float size, Color color)
	{
		Debug.DrawLine(pos - Vector3.right * size, pos + Vector3.right * size, color);
		Debug.DrawLine(pos - Vector3.up * size, pos + Vector3.up * size, color);
		Debug.DrawLine(pos - Vector3.forward * size, pos + Vector3.forward * size, color);
	}

	public static void DrawCross(Vector3 pos, float size)
	{
		DrawCross(pos, size, defaultColor);
	}
	
	/// <summary>
	/// The rect's x and y become local x and z at local height 0, and TransformPoint moves the
	/// corners into world space before the four edges are drawn.
	/// </summary>
	public static void DrawRect(Rect r, Transform t, Color color)
	{
		Vector3 p00 = t.TransformPoint(new Vector3(r.xMin, 0, r.yMin));
		Vector3 p01 = t.TransformPoint(new Vector3(r.xMin, 0, r.yMax));
		Vector3 p11 = t.TransformPoint(new Vector3(r.xMax, 0, r.yMax));
		Vector3 p10 = t.TransformPoint(new Vector3(r.xMax, 0, r.yMin));
		
		Debug.DrawLine(p00, p01, color);
		Debug.DrawLine(p01, p11, color);
		Debug.DrawLine(p11, p10, color);
		Debug.DrawLine(p10, p00, color);
	}

	public static void DrawRect(Rect r, Transform t)
	{
		DrawRect(r, t, defaultColor);
	}
	
	public static void DrawRect(Rect r, Color color)
	{
		// Drawing on screen does not work in this way, because depth is 0 and rects are not visible then
	}

	public static void DrawRect(Rect r)
	{
	}
}

using UnityEngine;

public class Mathfx
{
	public static float Sin(float degrees)
	{
		return Mathf.Sin(degrees * Mathf.Deg2Rad);
	}

	/// <summary>Yaw of dir in degrees: 0 along +z, 90 along +x.</summary>
	public static float GetAngleY(Vector3 dir)
	{
		return Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
	}

	public static Quaternion GetRotationY(float angle)
	{
		return Quaternion.Euler(0, angle, 0);
	}

	/// <summary>Moves value towards target by at most maxStep.</summary>
	public static void GoTo(ref float value, float target, float maxStep)
	{
		value = Mathf.MoveTowards(value, target, maxStep);
	}
}

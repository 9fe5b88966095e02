/*
 * Range tests on the X and Z components only: a strict circle test using squared values, and an
 * inclusive square test.
 */
using UnityEngine;

public class Dist
{
	public static bool IsInRangeXZ(Vector3 diff, float range)
	{
		return diff.x * diff.x + diff.z * diff.z < range * range;
	}

	public static bool IsInRangeAbsXZ(Vector3 diff, float range)
	{
		return Mathf.Abs(diff.x) <= range && Mathf.Abs(diff.z) <= range;
	}
}

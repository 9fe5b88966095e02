using UnityEngine;

[System.Serializable]
public class Range
{
	public float min;
	public float max;

	public Range(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	/// <summary>f is clamped to 0..1: 0 gives min, 1 gives max.</summary>
	public float Lerp(float f)
	{
		return min + (max - min) * Mathf.Clamp01(f);
	}
}

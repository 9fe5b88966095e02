/*
 * Vector2 form of the per-difficulty value, resolved through the matching DifficultySetup.Get
 * overload when Init runs.
 */
using System;
using UnityEngine;

[Serializable]
public class DSVector2
{
	public Vector2 easy;
	public Vector2 normal;
	public Vector2 hard;
    /// <summary>
    /// Hidden from the Inspector; it holds the resolved vector only after Init.
    /// </summary>
    [HideInInspector] public Vector2 value;

	public DSVector2(Vector2 value)
	{
		easy = normal = hard = value;
	}

	public DSVector2(Vector2 easy, Vector2 normal, Vector2 hard)
	{
		this.easy = easy;
		this.normal = normal;
		this.hard = hard;
	}

    public void Init()
    {
        value = DifficultySetup.Get(this);
    }
}

public partial class DifficultySetup
{
	public static Vector2 Get(DSVector2 ds)
	{
        switch(GameplayDifficulty)
        {
        case DifficultyLevel.Easy: return ds.easy;
        case DifficultyLevel.Hard: return ds.hard;
        default: break;
        }
        return ds.normal;
	}
}

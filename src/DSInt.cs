/*
 * Integer form of the per-difficulty value: easy, normal and hard fields, with Init storing the
 * current one in value.
 */
using System;

[Serializable]
public class DSInt
{
	public int easy;
	public int normal;
	public int hard;
    [UnityEngine.HideInInspector] public int value;

	public DSInt(int value)
	{
		easy = normal = hard = value;
	}
	
	public DSInt(int easy, int normal, int hard)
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
	/// <summary>
	/// Easy and Hard pick their own fields; every other DifficultyLevel, Normal included, falls
	/// through to normal.
	/// </summary>
	public static int Get(DSInt ds)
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

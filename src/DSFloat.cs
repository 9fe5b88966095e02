/*
 * Holds one float per difficulty, and Init stores the one DifficultySetup.Get picks in value.
 * value changes only when Init runs, so call Init once the difficulty is known.
 */
using System;

[Serializable]
public class DSFloat
{
	public float easy;
	public float normal;
	public float hard;
    [UnityEngine.HideInInspector] public float value;

	public DSFloat(float value)
	{
		easy = normal = hard = value;
	}

	public DSFloat(float easy, float normal, float hard)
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
	public static float Get(DSFloat ds)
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

/*
 * Adds the Vector3 per-difficulty value and the difficulty rule that every DifficultySetup.Get
 * overload uses.
 */
using System;
using UnityEngine;

[Serializable]
public class DSVector3
{
	public Vector3 easy;
	public Vector3 normal;
	public Vector3 hard;
	[HideInInspector] public Vector3 value;

	public DSVector3(Vector3 value)
	{
		easy = normal = hard = value;
	}

	public DSVector3(Vector3 easy, Vector3 normal, Vector3 hard)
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
    /// Challenge and Arena gameplay always count as Hard; with no active gameplay, or any other
    /// gameplay type, the profile's difficulty applies. It is read on each Get call, so cached DS
    /// values lag behind a change until their Init runs again.
    /// </summary>
    private static DifficultyLevel GameplayDifficulty
    {
        get
        {
			if(GameManager.Gameplay != null)
            {
                GameplayType gameplayType = GameManager.Gameplay.gameplayType;
                if(gameplayType == GameplayType.Challenge || gameplayType == GameplayType.Arena)
                    return DifficultyLevel.Hard;
            }

            return GameManager.Profile.Difficulty;
        }
    }
	
	public static Vector3 Get(DSVector3 ds)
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

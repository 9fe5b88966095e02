/// <summary>
/// The player's settings that the game reads.
/// </summary>
[System.Serializable]
public class Profile
{
	public DifficultyLevel Difficulty = DifficultyLevel.Normal;
}

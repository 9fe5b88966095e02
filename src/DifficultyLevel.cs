/// <summary>
/// Three difficulty levels, from Easy through Normal to Hard.
/// </summary>
public enum DifficultyLevel { Easy, Normal, Hard }

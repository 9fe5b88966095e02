/// <summary>
/// The kind of level that a Gameplay holds in its gameplayType field.
/// </summary>
public enum GameplayType { Campaign, Challenge, Arena }

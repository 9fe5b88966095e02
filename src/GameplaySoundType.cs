/// <summary>
/// Sound keys that GameplaySounds.Play maps to its Sound fields.
/// </summary>
public enum GameplaySoundType {
	DefaultClick
}

/// <summary>
/// Sets whether an AnalogStick moves or fires; GUIGameplay makes one of each.
/// </summary>
public enum AnalogStickType { MoveStick, FireStick }

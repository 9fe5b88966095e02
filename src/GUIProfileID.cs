/// <summary>
/// Profile keys; GetCurrentProfileScale ignores the key and scales by screen height.
/// </summary>
public enum GUIProfileID { Default }

/// <summary>
/// Placement modes; GUIProfileManager rescales only CenterScale items and leaves the others.
/// </summary>
public enum GUIPositionType { Fixed, CenterScale, Custom }

/// <summary>
/// The icon kind that GUIRadar stores for each tracked transform.
/// </summary>
public enum RadarItemType { None, Objective }

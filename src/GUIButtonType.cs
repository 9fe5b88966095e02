/// <summary>
/// GUIButtons.Show hides the button for None and shows it for Default and Use.
/// </summary>
public enum GUIButtonType { None, Default, Use }

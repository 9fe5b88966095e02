/// <summary>
/// The side of the screen where a tutorial texture is placed.
/// </summary>
public enum TutorialTexturePosition {
	Top,
	Bottom,
	Left,
	Right
}

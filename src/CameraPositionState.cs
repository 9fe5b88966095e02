/// <summary>
/// Five camera states: base, custom, or moving between views.
/// </summary>
public enum CameraPositionState {
	Base,
	MovingToCustom,
	Custom,
	MovingFromCustom,
	MovingBetweenCustoms
}

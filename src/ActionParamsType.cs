/// <summary>
/// Action.Type switches on this to choose which ActionParams class to create.
/// </summary>
public enum ActionParamsType {
	ActivatePlayer,
	CameraPosition,
	ActivateObject,
	ActivateBoss
}

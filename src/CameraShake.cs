/// <summary>
/// A CameraEffect with no members of its own, so it inherits the base's empty hooks.
/// </summary>
[System.Serializable]
public class CameraShake : CameraEffect {
}

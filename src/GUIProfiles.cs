/// <summary>Per-item profile settings; the one default profile needs none.</summary>
[System.Serializable]
public class GUIProfiles
{
}

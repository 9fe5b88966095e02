/// <summary>
/// Three audio groups: voiceover, GUI and all other sounds.
/// </summary>
public enum AudioGroupID {
	Other,
	GUI,
	Voiceover
}

using UnityEngine;

/// <summary>The scene's sound device stand-in: it only prints.</summary>
public class AudioManager : MonoBehaviour {
	public void StopVoiceover() {
		Debug.Log("AudioManager.StopVoiceover");
	}
}

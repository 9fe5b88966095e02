using UnityEngine;

/// <summary>A sound setting. The sound device is a stand-in: playing prints what would play.</summary>
[System.Serializable]
public class Sound {
	public AudioClip clip;
	public AudioGroupID group;
	
	public Sound(AudioGroupID group) {
		this.group = group;
	}
	
	public void Init() {
		if(clip == null) {
			Debug.Log("Sound.Init: no clip in group " + group);
		}
	}
	
	public void Play() {
		Debug.Log("Sound.Play: " + ClipName + " (" + group + ")");
	}
	
	public void Play(Vector3 position) {
		Debug.Log("Sound.Play: " + ClipName + " (" + group + ") at " + position);
	}
	
	private string ClipName {
		get {
			if(clip == null) { return "no clip"; }
			return clip.name;
		}
	}
}

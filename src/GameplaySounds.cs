using UnityEngine;

[System.Serializable]
public class GameplaySounds {
	public Sound defaultClick = new Sound(AudioGroupID.GUI);
	
	public void Play(GameplaySoundType type) {
		if(type == GameplaySoundType.DefaultClick) {
			defaultClick.Play();
		}
		else {
			Debug.Log("GameplaySounds.Play: no sound for " + type);
		}
	}
}

/*
 * Maps each GameplaySoundType to a Sound in the GUI audio group and plays it.
 */
using UnityEngine;

[System.Serializable]
public class GameplaySounds {
	public Sound defaultClick = new Sound(AudioGroupID.GUI);
	
	public void Play(GameplaySoundType type) {
		if(type == GameplaySoundType.DefaultClick) {
			defaultClick.Play();
		}
	}
}

/*
 * Turns Escape or Menu into a back action: when a press starts, it pauses gameplay if unpaused and
 * the pause button is enabled, then calls Back on any open in-game menu.
 */
using UnityEngine;

public class BackButtonAction : MonoBehaviour, IPause{
	
	private bool backKeyHeld;
	
	private void FixedUpdate () {
		// A press held over several fixed steps acts once.
		bool wasHeld = backKeyHeld;
		backKeyHeld = Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu);
		if (backKeyHeld && !wasHeld) {
			if ((!GameManager.Paused) && GameManager.Gameplay.gui.buttonPause.Enabled) {
				GameManager.Gameplay.gui.Pause();
			}		
				
			if (GameManager.Gameplay.inGameMenu != null) {
				GameManager.Gameplay.inGameMenu.Back();	
			}
		}
	}
	
	/// <summary>
	/// Unity calls this on both suspend and resume; pauseStatus is ignored.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		if ((!GameManager.Paused) && GameManager.Gameplay.gui.buttonPause.Enabled) {
			GameManager.Gameplay.gui.Pause();	
		}
	}
	
	public void Pause(bool pause) {
		
	}

	public bool IsPaused {
		get {
			return true;
		}
	}
}

/*
 * Sets the player's movement, the gameplay GUI and the movie bars from its three flags, skipping
 * the player or the gameplay when either is missing.
 */
using UnityEngine;

public class ActivatePlayerAP : ActionParams {
	public bool movement = true;
	public bool gui = true;
	public bool movieBars;
	
	public override void Execute(MonoBehaviour parent) {
		if(GameManager.Player != null) {
			GameManager.Player.MovementEnabled = movement;
		}
		if(GameManager.Gameplay != null) {
			GameManager.Gameplay.gui.Enabled = gui;
			GameManager.Gameplay.gui.ShowMovieBars(movieBars);
		}
	}
}

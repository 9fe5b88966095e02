/*
 * Builds, at Start, a scripted sequence that shows an object to the player. The player is frozen,
 * the camera moves to targetObject, objectToActivate optionally blinks into view, then the camera
 * returns and control comes back. The steps are Action instances made in code and stored in
 * actions, each with a delay that places it on one timeline.
 */
using UnityEngine;

public class TriggerShowObject : Trigger {
	public GameObject targetObject;
	public GameObject objectToActivate;
	
	public float cameraMoveTime = 1.0f;
	public float showTime = 1.0f;
	public float moveShowInterval = 0.5f;
	
	private Action deactivatePlayer;
	private Action cameraToCustom;
	private Action activateObject;
	private Action cameraToBase;
	private Action activatePlayer;
	
	private void Start() {
		// actions is filled before base.Start runs.
		InitActions();
		base.Start();
	}
	
	
	private void InitActions() {
		bool initialized = true;     
		
		if ( targetObject == null ) {
			Debug.Log("TriggerShowObject on object: "+gameObject.name+" targetObject is null");
			initialized = false;
		}
		if ( !initialized ) {
			// Without a target, the trigger gets an empty action list.
			actions = new Action[0];
			return;
		}
		
		System.Collections.Generic.List<Action> actionsList = new System.Collections.Generic.List<Action>();
		
		// Deactivate Player
		deactivatePlayer = ScriptableObject.CreateInstance( typeof(Action) ) as Action;
		deactivatePlayer.Type = ActionParamsType.ActivatePlayer;
		// The casts expect actionParams to match the Type set just before.
		ActivatePlayerAP deactivatePlayerAP = deactivatePlayer.actionParams as ActivatePlayerAP;
		deactivatePlayerAP.movement = false;
		deactivatePlayerAP.gui = false;		
		deactivatePlayerAP.movieBars = false;
		actionsList.Add(deactivatePlayer);
		
		// Camera move to targetObject
		cameraToCustom = ScriptableObject.CreateInstance( typeof(Action) ) as Action;
		cameraToCustom.Type = ActionParamsType.CameraPosition;
		CameraPositionAP cameraToCustomAP = cameraToCustom.actionParams as CameraPositionAP;
		cameraToCustomAP.custom = true;
		// A null position with a target set makes this step look at targetObject.
		cameraToCustomAP.position = null;
		cameraToCustomAP.target = targetObject.transform;
		cameraToCustomAP.time = cameraMoveTime;
		actionsList.Add(cameraToCustom);
		
		// activate object
		if ( objectToActivate != null ) {
			activateObject = ScriptableObject.CreateInstance( typeof(Action) ) as Action;
			activateObject.Type = ActionParamsType.ActivateObject;
			// With defaults, the object appears at 1 + 0.5 = 1.5 s, once the camera has arrived
			// and a pause has passed.
			activateObject.delay = cameraMoveTime + moveShowInterval;
			ActivateObjectAP activateObjectAP = activateObject.actionParams as ActivateObjectAP;
			activateObjectAP.gameObject = objectToActivate;
			activateObjectAP.activate = true;
			activateObjectAP.useBlink = true;
			activateObjectAP.blinkTime = showTime;
			activateObjectAP.blinkSpeed = 2.0f;
			actionsList.Add(activateObject);
		}
		
		// Camera move to base
		cameraToBase = ScriptableObject.CreateInstance( typeof(Action) ) as Action;
		cameraToBase.Type = ActionParamsType.CameraPosition;
		// With defaults, the return starts at 1 + 1 + 0.5*2 = 3 s, after the blink ends and
		// another pause passes.
		cameraToBase.delay = cameraMoveTime + showTime + moveShowInterval * 2;
		// The camera params variable is reused for the return step; index -1 is passed for the
		// base position.
		cameraToCustomAP = cameraToBase.actionParams as CameraPositionAP;
		cameraToCustomAP.custom = false;
		cameraToCustomAP.index = -1;
		cameraToCustomAP.time = cameraMoveTime; 
		actionsList.Add(cameraToBase);
		
		// Activate player
		activatePlayer = ScriptableObject.CreateInstance( typeof(Action) ) as Action;
		activatePlayer.Type = ActionParamsType.ActivatePlayer;
		// Control returns on the same delay as the camera's return, and movie bars stay off.
		activatePlayer.delay = cameraMoveTime + showTime + moveShowInterval * 2;
		deactivatePlayerAP = activatePlayer.actionParams as ActivatePlayerAP;
		deactivatePlayerAP.movement = true;
		deactivatePlayerAP.gui = true;		
		deactivatePlayerAP.movieBars = false;
		actionsList.Add(activatePlayer);
		
		actions = actionsList.ToArray();
	}
}

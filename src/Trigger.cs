/*
 * Runs its list of actions through an ActionsStarter when the player, or with enemyTrigger any
 * non-player collider, enters its trigger collider. This happens either at once or after the
 * player presses the GUI button of buttonType. Start drops null actions, initializes the rest and
 * treats a player already inside the collider as entering. The component implements IPause, so the
 * starter stalls between groups while it is paused. When the actions finish, a one-shot trigger
 * destroys its object, and any other trigger refreshes its activation and radar icon.
 */
using UnityEngine;
using System.Collections;

public class Trigger : MonoBehaviour, IPause, IItemsOwner<Action> {
	public bool oneShot = true;
	public bool enemyTrigger;
	
	public GUIButtonType buttonType;
	
	public Action[] actions = new Action[0];
	
	private ActionsStarter actionsStarter = new ActionsStarter();
	
	private void Awake() {
		gameObject.layer = 8;
	}

	protected void Start() {
		
		System.Collections.Generic.List<Action> validActions = new System.Collections.Generic.List<Action>();
		foreach(Action a in actions) {
			if(a!=null) {
				a.Init(this);
				validActions.Add(a);
			}
		}
		actions = validActions.ToArray();
		
		CheckPlayerCollisionOnStart();
	}

	/// <summary>
	/// Button callback: plays a click for Use and Default buttons, hides the button, then runs the
	/// actions.
	/// </summary>
	private void Execute(MyTouch touch) {
		if(buttonType == GUIButtonType.Use || buttonType == GUIButtonType.Default) {
			GameManager.Gameplay.sounds.Play(GameplaySoundType.DefaultClick);
		}
		ShowButton(false);
		Execute();
	}

	public void Execute() {
		finished = false;
		// A one-shot trigger loses its collider here, so it cannot fire again during or after its
		// run.
		if(oneShot && collider!=null) {
			Destroy(collider);
		}
		if(allowSkip) {
			GameManager.Gameplay.gui.ShowButtonTapToSkip(true, new GUIButtonCallback(Skip));
		}
		// The starter's Start returns without restarting while a run is still executing.
		actionsStarter.Start(this, actions, new ActionCallback(ActionsFinished));
		
		if(debug) {
			debugTime = 0;
			StartCoroutine(DebugCoroutine());
		}
		
	}
	
	private void Skip(MyTouch touch) {
		// Skipping ends the actions, hides the skip button and stops any voiceover;
		// ActionsFinished still follows from the starter.
		if(actionsStarter!=null) {
			actionsStarter.Skip(this);
		}
		GameManager.Gameplay.gui.ShowButtonTapToSkip(false, new GUIButtonCallback(Skip));
		GameManager.AudioManager.StopVoiceover();
	}

	/// <summary>
	/// Invoked by the starter when a run completes, including after a skip.
	/// </summary>
	private void ActionsFinished() {
		if(allowSkip) {
			GameManager.Gameplay.gui.ShowButtonTapToSkip(false, new GUIButtonCallback(Skip));
		}
		if(oneShot) {
			Destroy(gameObject);
		}
		else {
			UpdateIsActive();
		}
		finished = true;
	}
	
	public bool Finished {
		get { return finished; }
	}

	private void ShowButton(bool show) {
		GameManager.Gameplay.guiButtons.Show(show, buttonType, new GUIButtonCallback(Execute));
	}

	#region IPause implementation
	
	private bool paused;
	public void Pause(bool pause) {
		paused = pause;
	}

	public bool IsPaused {
		get { return paused; }
	}
	
	#endregion

	#region IItemsOwner<Action> implementation
	public void AddNew() {
		Action[] newActions = new Action[actions.Length+1];
		actions.CopyTo(newActions, 0);
		newActions[actions.Length] = ScriptableObject.CreateInstance(typeof(Action)) as Action;
		actions = newActions;
	}

	public void RemoveAt(int index) {
		Action[] newActions = new Action[actions.Length-1];
		int i = 0;
		for(int j=0; j<actions.Length; j++) {
			if(j==index) { continue; }
			newActions[i++] = actions[j];
		}
		actions = newActions;
	}
	public void Remove(Action a) {
		int index = System.Array.IndexOf(actions, a);
		if(index == -1) { return; }
		RemoveAt(index);
	}
	public void MoveUp(Action a) {
		int index = System.Array.IndexOf(actions, a);
		if(index < 1) { return; }
		Action aux = actions[index];
		actions[index] = actions[index-1];
		actions[index-1] = aux;
	}
	public void MoveDown(Action a) {
		int index = System.Array.IndexOf(actions, a);
		if(index==-1 || index==actions.Length-1) { return; }
		Action aux = actions[index];
		actions[index] = actions[index+1];
		actions[index+1] = aux;
	}
	public Action[] Items {
		get { return actions; }
	}
	
	public Action[] Actions {
		get { return actions; }
	}
	#endregion

	#region Activation
	public RadarItemType radarIconType;
	
	public bool allowSkip;
	
	private bool finished;
	
	public bool debug;
	private float debugTime;
	
	private bool isActive = true;

	/// <summary>
	/// Does nothing while actions are running or unfinished. Otherwise it matches the object's
	/// activation and radar entry to isActive.
	/// </summary>
	private void UpdateIsActive() {
		
		if(actionsStarter.Executing) { return; }
		
		if(isActive) {
			if(!gameObject.active) {
				Helpers.ActivateWithChildren(transform, true);
			}
			UpdateRadar(true);
		}
		else {
			if(gameObject.active) {
				Helpers.ActivateWithChildren(transform, false);	
			}
			UpdateRadar(false);
		}
		
	}

	private void UpdateRadar(bool enable) {
		// Radar updates need an icon type other than None and a gameplay manager.
		if(radarIconType!=RadarItemType.None && GameManager.Gameplay!=null) {
			if(enable) {
				GameManager.Gameplay.guiRadar.Add(radarIconType, transform);
			}
			else {
				GameManager.Gameplay.guiRadar.Remove(transform);
			}
		}
	}

	private void CheckPlayerCollisionOnStart() {
		
		if(collider is SphereCollider) {
			Transform t = transform;
			Player p = GameManager.Player;
			// The radius is scaled by the x scale only, and distance is measured from the
			// transform position to the player.
			float r = (collider as SphereCollider).radius*t.localScale.x;
			Vector3 v = t.position-p.Position;
			if(v.magnitude <= r) {
				OnTriggerEnter(p.CharacterController);
			}
		}
		else if(collider is BoxCollider) {
			Transform t = transform;
			Player p = GameManager.Player;
			Vector3 size = Vector3.Scale((collider as BoxCollider).size, t.localScale)*0.5f;
			Vector3 v = t.position-p.Position;
			// Height is not tested. Only the offsets along the trigger's forward and right axes
			// are compared with the scaled half size.
			if(Mathf.Abs(Vector3.Dot(t.forward,v))<size.z && Mathf.Abs(Vector3.Dot(t.right,v))<size.x) {
				OnTriggerEnter(p.CharacterController);
			}
		}
		
	}

    private void OnTriggerEnter(Collider other) {
        // Entry is ignored while the starter reports Executing, which includes waiting for started
        // actions to finish.
        if (!isActive || actionsStarter.Executing)	{
			return;
		}
		// An enemy trigger fires for any collider not tagged Player. A normal trigger reacts only
		// to the player: it runs at once when the button type is None and otherwise offers the
		// button.
		if(enemyTrigger && !other.CompareTag("Player")) {
			Execute();
		}
		else if(!enemyTrigger && other.CompareTag("Player")) {
			if(buttonType==GUIButtonType.None) {
				Execute();
			}
			else {
				ShowButton(true);
			}
		}
    }

    private void OnTriggerExit(Collider other) {
    	if(!other.CompareTag("Player")) { return; }
    	if(buttonType!=GUIButtonType.None) {
			ShowButton(false);
		}
   	}

	private IEnumerator DebugCoroutine() {
		// Counts time since Execute while the starter is executing, leaving out frames where the
		// game is paused.
		while(actionsStarter.Executing) {
			if(!GameManager.Paused) {
				debugTime += Time.deltaTime;
			}
			yield return null;
		}
	}
	#endregion
}

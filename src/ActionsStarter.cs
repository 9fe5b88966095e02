/*
 * Runs a list of IAction items in Delay order, grouping actions whose delays lie within 0.01 of
 * each other and executing each group together. Start works on a sorted copy and runs a first
 * group with zero delay at once. The rest is driven by a coroutine on the parent MonoBehaviour,
 * which waits out the gap between groups, holds while the parent reports pause or the current
 * group is unfinished, and runs the next group. It then polls until every action reports Finished
 * and invokes the finish callback. Skip ends a run early, and the run counter silences coroutines
 * left from earlier runs.
 */
using UnityEngine;
using System.Collections;


public class ActionUtils {
}

/// <summary>
/// A ScriptableObject holding an Action array; each IItemsOwner edit either replaces the array or
/// swaps two entries in place.
/// </summary>
public class ActionsOwner : ScriptableObject, IItemsOwner<Action> {
	public Action[] actions = new Action[0];
	public void AddNew() {
		Action[] newActions = new Action[actions.Length+1];
		actions.CopyTo(newActions, 0);
		newActions[actions.Length] = ScriptableObject.CreateInstance(typeof(Action)) as Action;
		actions = newActions;
	}

	/// <summary>
	/// Builds an array one shorter and copies every element except the one at index, keeping the
	/// remaining order.
	/// </summary>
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
		// An index below 1 covers both a missing action and one already first, so nothing moves.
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
}


public class IActionComparer : System.Collections.Generic.IComparer<IAction> {
	public int Compare(IAction x, IAction y) {
		if(x.Delay < y.Delay) {
			return -1;
		}
		else if(x.Delay > y.Delay) {
			return 1;
		}
		else {
			return 0;
		}
	}
}

public class ActionsStarter {
	
	private MonoBehaviour parent;
	private IPause pauseParent;
	
	private IAction[] actions;
	
	private ActionCallback finishCallback;
	
	private bool executing;
	
	private int currentAction = -1;
	private float currentTime = 0.0f;
	private float nextActionDelay;
	private bool waitForNextAction;
	private int nextAction;
	
	private bool skipped = false;
	// A coroutine left from a skipped run stops once a new run starts.
	private int run;
	
	public void Start(MonoBehaviour parent, IAction[] actions, ActionCallback finishCallback) {
		
		if(executing) { return; }
		// A skip counts only for the run it ended.
		skipped = false;
		run++;
		
		this.parent = parent;
		this.pauseParent = parent as IPause;
		
		// The copy is what gets sorted by Delay, so the caller's array keeps its order.
		this.actions = actions.Clone() as IAction[];
		Helpers.StableSort(this.actions, new IActionComparer());
		
		this.finishCallback = finishCallback;

		ExecuteFirstAction();
	}

	public void Skip(MonoBehaviour parent) {
		if(!executing) { return; }
		// Before the first group runs, currentAction is -1, so skipping starts at index 0.
		// Otherwise the already executed current group is skipped again along with every later
		// action.
		if(currentAction<0) { currentAction = 0; }
		while(currentAction<actions.Length) {
			actions[currentAction++].Skip(parent);
		}
		// The callback is not called here. Clearing executing ends the coroutine's main loop, and
		// skipped makes AllActionsFinished true, so the callback runs when the coroutine next
		// resumes.
		executing = false;
		skipped = true;
	}
	
	#region ActionsStarter execution
	
	private bool SameTime(float a, float b) {
		return Mathf.Abs(a-b) < 0.01f;
	}
	
	/// <summary>
	/// A group extends while delays stay within 0.01 of its first action's delay. Delays 0, 0.008
	/// and 0.016 therefore give groups {0, 0.008} and {0.016}.
	/// </summary>
	private void UpdateNextAction() {
		nextAction = currentAction+1;
		while(nextAction<actions.Length && SameTime(actions[currentAction].Delay, actions[nextAction].Delay)) {
			nextAction++;
		}
	}
	
	private void ExecuteCurrentActions() {
		for(int i=currentAction; i<nextAction; i++) {
			actions[i].Execute(parent);
		}
	}
	
	private void ExecuteFirstAction() {
		
		if(actions==null || actions.Length==0) {
			executing = false;
			if(finishCallback != null) { finishCallback(); }
			return;
		}
		
		executing = true;
		currentTime = 0;
		
		// Only an exact zero runs immediately. Any other first delay leaves currentAction at -1,
		// and the coroutine first waits the full delay of action 0.
		if(actions[0].Delay==0) {
			
			currentAction = 0;
			UpdateNextAction();
			ExecuteCurrentActions();
			
			if(nextAction < actions.Length) {
				waitForNextAction = true;
				// Gaps are differences between group delays: delays 0, 2 and 5 give waits of 2 and
				// then 3 seconds.
				nextActionDelay = actions[nextAction].Delay-actions[currentAction].Delay;
			}
			else {
				nextActionDelay = 0;
				executing = false;
			}
			
		}
		else {
			
			currentAction = -1;
			nextAction = 0;
			waitForNextAction = true;
			nextActionDelay = actions[0].Delay;
			
		}
		
		// If the first group held every action and all already report finished, the callback runs
		// synchronously inside Start. Otherwise the coroutine runs the later groups or polls for
		// completion.
		if(executing || !AllActionsFinished) {
			parent.StartCoroutine(ExecuteActionsCoroutine(run));
		}
		else {
			if(finishCallback != null) { finishCallback(); }
		}
	}
	
	private void ExecuteNextActions() {
		
		currentAction = nextAction;
		UpdateNextAction();
		
		currentTime += nextActionDelay;
		
		ExecuteCurrentActions();
		
		if(nextAction < actions.Length) {
			nextActionDelay = actions[nextAction].Delay-actions[currentAction].Delay;
		}
		else {
			nextActionDelay = 0;
			executing = false;
		}
	}
	
	/// <summary>
	/// Each pass either idles a frame while paused or while the current group is unfinished, waits
	/// the gap, or runs the next group. Because of this, a gap counts from when the previous group
	/// finished, not from the start of the run.
	/// </summary>
	private IEnumerator ExecuteActionsCoroutine(int myRun) {
		
		while(executing && run == myRun) {
			
			if(Waiting) {
				yield return null;
			}
			else if(waitForNextAction) {
                waitForNextAction = false;
                yield return new WaitForSeconds(nextActionDelay);
			}
			else {
				
				ExecuteNextActions();
				
				waitForNextAction = true;
				if(Waiting) {
					yield return null;
				}
				else {
	                waitForNextAction = false;
	                yield return new WaitForSeconds(nextActionDelay);
				}
			}
		}
		
		while(run == myRun && !AllActionsFinished) {
			yield return new WaitForSeconds(0.5f);
		}
		
		if(run == myRun && finishCallback != null) { finishCallback(); }
	}

	#endregion
	
	#region Status
	
	private bool IsPaused {
		get { return pauseParent!=null && pauseParent.IsPaused; }
	}
	
	private bool Waiting {
		get {
			
			if(IsPaused) {
				return true;
			}
			
			if(currentAction>=0) {
				for(int i=currentAction; i<nextAction; i++) {
					if(!actions[i].Finished) { return true; }
				}
			}
			
			return false;
		}
	}
	
	private bool AllActionsFinished {
		get {
			// After a skip, all actions of that run count as finished whatever they report.
			if(skipped) {
				return true;
			}
			foreach(IAction a in actions) {
				if(!a.Finished) { return false; }
			}
			return true;
		}
	}

	public bool Executing {
		// Stays true after the last group has run, until every action reports Finished.
		get { return executing || (actions!=null && !AllActionsFinished); }
	}
	
	#endregion
}

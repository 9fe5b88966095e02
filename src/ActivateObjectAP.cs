using UnityEngine;
using System.Collections;

/// <summary>Activates or deactivates an object, at once or after blinking its renderers blinkSpeed times a second for blinkTime.</summary>
public class ActivateObjectAP : ActionParams {
	public GameObject gameObject;
	public bool activate = true;
	public bool useBlink;
	public float blinkTime = 1.0f;
	public float blinkSpeed = 2.0f;
	
	private Component[] renderers;
	// A new run or a skip ends the blink of an earlier run.
	private int run;
	
	public override void Execute(MonoBehaviour parent) {
		if(gameObject == null) {
			Debug.Log("ActivateObjectAP.Execute: gameObject is null, object " + parent.name);
			return;
		}
		run++;
		if(!useBlink) {
			EndState();
			return;
		}
		Helpers.ActivateWithChildren(gameObject.transform, true);
		renderers = gameObject.GetComponentsInChildren(typeof(Renderer));
		parent.StartCoroutine(BlinkCoroutine(run));
	}
	
	public override void Skip(MonoBehaviour parent) {
		if(gameObject == null) { return; }
		run++;
		EndState();
	}
	
	private void EndState() {
		if(renderers != null) {
			ShowRenderers(true);
			renderers = null;
		}
		Helpers.ActivateWithChildren(gameObject.transform, activate);
	}
	
	private void ShowRenderers(bool show) {
		foreach(Component c in renderers) {
			if(c != null) {
				(c as Renderer).enabled = show;
			}
		}
	}
	
	private IEnumerator BlinkCoroutine(int myRun) {
		float start = Time.time;
		while(run == myRun && gameObject != null && Time.time - start < blinkTime) {
			// Shown first, then toggled every 1/blinkSpeed seconds.
			ShowRenderers(((int)((Time.time - start) * blinkSpeed)) % 2 == 0);
			yield return null;
		}
		if(run == myRun && gameObject != null) {
			EndState();
		}
	}
}

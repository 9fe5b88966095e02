using UnityEngine;
using System.Collections;

public delegate void CameraEffectCallback();

/// <summary>A timed camera effect: Process runs each frame over duration, then FinalEffect and finishedCallback.</summary>
[System.Serializable]
public class CameraEffect {
	public float duration;
	public CameraEffectCallback finishedCallback;
	
	protected CameraScript parent;
	protected float timeStart;
	private bool active;
	
	public virtual void Init(CameraScript parent) {
		this.parent = parent;
	}
	
	public virtual void Start(params float[] f) {
	}
	
	public virtual void Start() {
	}
	
	protected virtual void Process(float time) {
	}
	
	protected virtual void FinalEffect() {
	}
	
	protected float TimeNow {
		get { return Time.time; }
	}
	
	public bool IsActive {
		get { return active; }
	}
	
	/// <summary>Starts the effect's coroutine unless it runs already; a running one takes up new timeStart and duration.</summary>
	protected void StartCoroutine() {
		if(active) { return; }
		active = true;
		parent.StartCoroutine(EffectCoroutine());
	}
	
	private IEnumerator EffectCoroutine() {
		while(TimeNow - timeStart < duration) {
			Process(TimeNow - timeStart);
			yield return null;
		}
		FinalEffect();
		duration = 0;
		active = false;
		if(finishedCallback != null) {
			finishedCallback();
		}
	}
}

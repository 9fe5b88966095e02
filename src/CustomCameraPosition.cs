using UnityEngine;

/// <summary>A scripted view; with transforms it follows them while it lasts.</summary>
public class CustomCameraPosition {
	private Transform positionTransform;
	private Transform targetTransform;
	// The fixed position, or the offset added to positionTransform.
	private Vector3 position;
	private Vector3 target;
	private float moveDuration;
	
	public CustomCameraPosition(Vector3 position, Vector3 target, float duration) {
		this.position = position;
		this.target = target;
		moveDuration = duration;
	}
	
	/// <summary>The view sits offset before offsetBase (offset points from camera to offsetBase).</summary>
	public CustomCameraPosition(Transform offsetBase, Vector3 offset, Transform target, float duration) {
		positionTransform = offsetBase;
		position = -offset;
		targetTransform = target;
		moveDuration = duration;
	}
	
	public CustomCameraPosition(Transform position, Transform target, float duration) : this(position, Vector3.zero, target, duration) {
	}
	
	public Vector3 Position {
		get {
			if(positionTransform != null) {
				return positionTransform.position + position;
			}
			return position;
		}
	}
	
	public Vector3 Target {
		get {
			if(targetTransform != null) {
				return targetTransform.position;
			}
			return target;
		}
	}
	
	public float MoveDuration {
		get { return moveDuration; }
	}
}

/*
 * Holds a preset camera view given by distance and downward angle; Init, which must run before
 * Position or Target are read, turns these into an offset that places the camera above and behind
 * its target.
 */
using UnityEngine;

/// <summary>A preset view: distance from the target, pitched angle degrees down, looking along +z.</summary>
[System.Serializable]
public class BaseCameraPosition {
	public float distance;
	public float angle;
	
	[HideInInspector]
	public int index;
	// From camera to target.
	[HideInInspector]
	public Vector3 offset;
	[HideInInspector]
	public Vector3 normalizedOffset;
	[HideInInspector]
	public float yaw;
	
	private Transform target;
	
	public BaseCameraPosition(float distance, float angle) {
		this.distance = distance;
		this.angle = angle;
	}
	
	public void Init(int index, Transform target) {
		this.index = index;
		this.target = target;
		float a = angle * Mathf.Deg2Rad;
		// E.g. angle 30, distance 10: offset (0, -5, 8.66), so Position lies 5 above the target
		// and 8.66 back along z.
		normalizedOffset = new Vector3(0, -Mathf.Sin(a), Mathf.Cos(a));
		offset = normalizedOffset * distance;
		yaw = Mathfx.GetAngleY(new Vector3(offset.x, 0, offset.z));
	}
	
	public Vector3 Position {
		get { return target.position - offset; }
	}
	
	public Vector3 Target {
		get { return target.position; }
	}
}

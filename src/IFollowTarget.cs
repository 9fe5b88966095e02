/*
 * A point with a radius to follow; Player gives its controller's radius.
 */
using UnityEngine;

public interface IFollowTarget {
	Vector3 Position { get; }
	float Radius { get; }
}

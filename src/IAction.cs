/*
 * A step that a parent behaviour runs or skips after a delay, and that reports when it has
 * finished.
 */
using UnityEngine;

public interface IAction {
	float Delay { get; }
	void Execute(MonoBehaviour parent);
	void Skip(MonoBehaviour parent);
	bool Finished { get; }
}

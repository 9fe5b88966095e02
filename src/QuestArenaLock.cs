using UnityEngine;

/// <summary>A barrier that closes an arena while a quest runs.</summary>
public class QuestArenaLock : MonoBehaviour {
	public void Deactivate() {
		Helpers.ActivateWithChildren(transform, false);
	}
}

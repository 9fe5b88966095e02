using UnityEngine;

/// <summary>
/// Shared settings of an enemy kind; each enemy gets its own script from them.
/// </summary>
public abstract class EnemyBehaviour : ScriptableObject {
	public abstract EnemyBehaviourScript CreateEnemyBehaviourScript( EnemyScript parent );
}

using UnityEngine;

public class EnemyBehaviourBarrel : EnemyBehaviour
{
	public GameObject fireParticlesPrefab;
	public Vector3 fireParticlesOffset = new Vector3(0, 5, 0);
	
	public float explosionRange = 60; // only objects within this range get hurt
	public float explosionDelay = 0.2f; // explode after this delay
	public float explosionDamage = 1;
	
	public float burnHit = 0;

	/// <summary>
	/// Each call makes a new EBBarrel bound to these shared settings and its parent enemy.
	/// </summary>
	public override EnemyBehaviourScript CreateEnemyBehaviourScript(EnemyScript parent)
	{
		return new EBBarrel(this, parent);
	}
}

using UnityEngine;

public interface IBulletTarget {
	Vector3 Position { get; }
	/// Returns false when the hit was not taken (the target is already dead or immortal).
	bool Hit( float damage, Vector3 pos, DamageType damageType );
}

/*
 * Scales incoming damage down by a factor chosen per damage type, taken from that type's Range at
 * the armor level's fraction of range. UpdateDamage turns the factor from GetFactor into the
 * damage that remains.
 */
using UnityEngine;

// Armor gets current armor level param and decrease damage.
// damage is decreased on factor proportional armorLevel/this.range 
// (if factor is 1 damage * 0)

[System.Serializable]
public class Armor {
	public int range = 20;

	public Range enemy = new Range(0,0);
	public Range bullet = new Range(0,0);
	public Range fire = new Range(0,0);
	public Range laser = new Range(0,0);
	public Range zombie = new Range(0,0);
	public Range explosion = new Range(0,0);
	public Range drop = new Range(0,0);
	
	/// <summary>
	/// f is level over range, so level 10 with range 20 passes 0.5 to the Range kept for dt. Types
	/// with no case get factor 0.
	/// </summary>
	public float GetFactor( DamageType dt, int level ) {
		float f = (float)level/range;
		
		switch ( dt ) {
		case DamageType.Enemy : return enemy.Lerp(f);
		case DamageType.Bullet : return bullet.Lerp(f);
		case DamageType.Fire : return fire.Lerp(f);
		case DamageType.Laser : return laser.Lerp(f);
		case DamageType.Zombie : return zombie.Lerp(f);
		case DamageType.Explosion : return explosion.Lerp(f);
		case DamageType.Drop : return drop.Lerp(f);
		default : return 0;		
		}			
	}
	
	public float UpdateDamage( float damage, DamageType dt, int level ) {
		// Damage is multiplied by 1 minus the factor, clamped to 0..1. A factor of 0.3 turns 100
		// into 70, a factor of 1 or more gives 0, and a negative factor leaves the damage whole.
		float f = 1.0f-GetFactor(dt, level);
		f = Mathf.Clamp01(f);
		return f*damage;
	}
}

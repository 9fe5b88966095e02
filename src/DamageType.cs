/// <summary>
/// The kind of damage passed to Hit, with Bullet as a bullet's default.
/// </summary>
public enum DamageType { Enemy, Bullet, Fire, Laser, Zombie, Explosion, Drop, Other }

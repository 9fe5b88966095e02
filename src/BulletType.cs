/// <summary>
/// Bullet.Activate switches on this to pick BBBomb, BBChainsaw, BBElectric or BBEnemy.
/// </summary>
public enum BulletType { Bomb, Chainsaw, Electric, Enemy }

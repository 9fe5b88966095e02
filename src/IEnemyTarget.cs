/// <summary>
/// Something enemies go after; Player's Destroyed is true once its object is gone.
/// </summary>
public interface IEnemyTarget {
	bool Killed { get; }
	bool Destroyed { get; }
}

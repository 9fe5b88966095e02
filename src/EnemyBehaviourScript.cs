public class EnemyBehaviourScript {
	protected EnemyScript parent;
	
	public EnemyBehaviourScript( EnemyScript parent ) {
		this.parent = parent;
	}
	
	/// Called once when the enemy dies; true means the script destroys the enemy itself.
	public virtual bool OnKill() {
		return false;
	}
}

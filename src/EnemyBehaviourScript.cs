public class EnemyBehaviourScript {
	protected EnemyScript parent;
	
	public EnemyBehaviourScript( EnemyScript parent ) {
		this.parent = parent;
	}
	
	public virtual void Update() {
	}
	
	/// Called once when the enemy dies; true means the script destroys the enemy itself.
	public virtual bool OnKill() {
		return false;
	}
}

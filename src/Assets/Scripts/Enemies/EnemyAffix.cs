using UnityEngine;

// A special power on an enemy; it tells its EnemyAI about itself and hears of its attacks, hits and death
[System.Serializable]
public class EnemyAffix : MonoBehaviour
{
	protected EnemyAI _enemy;

	public virtual void Start()
	{
		// Without an EnemyAI on the same object the affix is never registered, so it hears no
		// attacks, hits or death.
		_enemy = GetComponent(typeof(EnemyAI)) as EnemyAI;
		if (_enemy)
			_enemy.AddAffix(this);
	}

	public virtual void OnAttack(Transform target) { }
	public virtual void OnHit(Transform target) { }
	public virtual void Die() { Destroy(this); }
	public virtual string GetDescription() { return string.Empty; }
}

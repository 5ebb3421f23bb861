using UnityEngine;

// The enemy is unseen and quiet until it strikes, and fades again a moment later
[System.Serializable]
public class Cloaking : EnemyAffix
{
	public float RevealTime = 2;

	public override void Start()
	{
		base.Start();
		Cloak();
	}

	public virtual void Cloak() { SetCloaked(true); }

	protected virtual void SetCloaked(bool cloaked)
	{
		if (_enemy)
			_enemy.SetCloak(cloaked);
		if (_enemy && _enemy.bodyRenderer)
			_enemy.bodyRenderer.enabled = !cloaked;
	}

	/// <summary>
	/// Each strike reveals the enemy for RevealTime. Cancelling first restarts the timer instead of
	/// stacking calls.
	/// </summary>
	public override void OnAttack(Transform target)
	{
		SetCloaked(false);
		CancelInvoke("Cloak");
		Invoke("Cloak", RevealTime);
	}

	public override void Die()
	{
		// Cancelled so that a pending Cloak cannot hide the dying body.
		CancelInvoke("Cloak");
		SetCloaked(false);
		base.Die();
	}

	public override string GetDescription() { return "Cloaked"; }
}

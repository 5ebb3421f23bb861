using UnityEngine;

// The enemy's blows set their target on fire
[System.Serializable]
public class FireEnchant : EnemyAffix
{
	public override void OnHit(Transform target)
	{
		if (_enemy && target)
			target.SendMessage("AddBuff", new BuffPacket(BuffEnum.OnFire, _enemy.GetDamage()), SendMessageOptions.DontRequireReceiver);
	}

	public override string GetDescription() { return "Fire Enchanted"; }
}

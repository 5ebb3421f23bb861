/*
 * Deals this enemy laser's stored damage at the hit point, then sends a burn buff built from the
 * same packet to the target.
 */
using UnityEngine;

[System.Serializable]
public class FireEnemyLasgunLaser : EnemyLasgunLaser {
	protected override void DealDamage (Transform target, Vector3 hitPoint)
	{
		DamagePacket dp = _damagePacket;
		
		dp.Location = hitPoint;
		target.SendMessage("TakeDamage", dp, SendMessageOptions.DontRequireReceiver);
		
		//apply burn
		target.SendMessage("AddBuff", new BuffPacket(BuffEnum.OnFire, dp), SendMessageOptions.DontRequireReceiver);
	}
}

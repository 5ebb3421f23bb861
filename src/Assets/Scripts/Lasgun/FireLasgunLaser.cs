/*
 * Deals the lasgun's final damage at the hit point, then sets the target on fire with that damage
 * divided by the lasgun's tick rate.
 */
using UnityEngine;

[System.Serializable]
public class FireLasgunLaser : LasgunLaser {
	protected override void DealDamage (Transform target, Vector3 hitPoint)
	{	
		DamagePacket dp = _lasgun.getDamageFinal();
		
		dp.Location = hitPoint;
		target.SendMessage("TakeDamage", dp, SendMessageOptions.DontRequireReceiver);
		
		//apply burn
		dp.Damage = dp.Damage / _lasgun.getTickRate();
		target.SendMessage("AddBuff", new BuffPacket(BuffEnum.OnFire, dp), SendMessageOptions.DontRequireReceiver);
	}
}

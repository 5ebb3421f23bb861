/*
 * Extends the base damage step so that each target hit is also sent an on-fire buff built from the
 * same damage packet.
 */
using UnityEngine;
using System;

[Serializable]
public class BouncyFireballManager : BouncyBallManager {
	
	public BouncyFireballManager ()
	{
		 
	}
	
	protected override void DealDamage (Transform target, Vector3 hitPoint)
	{
		base.DealDamage (target, hitPoint);
		target.SendMessage ("AddBuff", new BuffPacket(BuffEnum.OnFire, _damagePacket), SendMessageOptions.DontRequireReceiver);
	} // DealDamage()
	
	
} // class BouncyFireballManager

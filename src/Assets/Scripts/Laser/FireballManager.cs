/*
 * A faster variant of the base laser that also sets each damaged target on fire after the normal
 * hit.
 */
using UnityEngine;

[System.Serializable]
public class FireballManager : LaserManager {
	public override void setSpeed (float value)
	{
		// For example, setSpeed(10) gives a speed of 15.
		speed = 1.5f * value;
	}
	
	protected override void DealDamage (Transform target, Vector3 hitPoint)
	{
		base.DealDamage (target, hitPoint);
		target.SendMessage("AddBuff", new BuffPacket(BuffEnum.OnFire, _damagePacket), SendMessageOptions.DontRequireReceiver);
	}
}

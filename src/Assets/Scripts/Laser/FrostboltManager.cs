/*
 * A slower variant of the base laser that adds a Frozen debuff after dealing its normal damage.
 */
using UnityEngine;

[System.Serializable]
public class FrostboltManager : LaserManager {
	public override void setSpeed (float value)
	{
		// For example, setSpeed(10) gives a speed of 7.5.
		speed = 0.75f * value;
	}
	
	protected override void DealDamage (Transform target, Vector3 hitPoint)
	{
		base.DealDamage (target, hitPoint);
		
		BuffPacket debuff = new BuffPacket(BuffEnum.Frozen, _damagePacket);
		target.SendMessage("AddBuff", debuff, SendMessageOptions.DontRequireReceiver);
	}
}

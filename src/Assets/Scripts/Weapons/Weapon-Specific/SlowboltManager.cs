/// <summary>
/// A LaserManager projectile that moves at 80% of the given speed; each hit also sends the target a
/// Slowing buff with effect 40.
/// </summary>
[System.Serializable]
public class SlowboltManager : LaserManager
{
	public SlowboltManager()
	{
	}

	public override void setSpeed(float value)
	{
		speed = 0.8f * value;
	}

	protected override void DealDamage(UnityEngine.Transform target, UnityEngine.Vector3 hitPoint)
	{
		base.DealDamage(target, hitPoint);
		BuffPacket packet = new BuffPacket(BuffEnum.Slowing, _damagePacket);
		packet.Effect = 40;
		target.SendMessage("AddBuff", packet, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}

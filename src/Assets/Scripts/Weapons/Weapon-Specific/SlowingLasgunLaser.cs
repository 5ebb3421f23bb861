[System.Serializable]
public class SlowingLasgunLaser : LasgunLaser
{
	public SlowingLasgunLaser()
	{
	}

	protected override void DealDamage(UnityEngine.Transform target, UnityEngine.Vector3 hitPoint)
	{
		DamagePacket packet = _lasgun.getDamageFinal();
		{
			packet.Location = hitPoint;
		}
		target.SendMessage("TakeDamage", packet, UnityEngine.SendMessageOptions.DontRequireReceiver);
		BuffPacket packet2 = new BuffPacket(BuffEnum.Slowing, _damagePacket);
		{
			packet2.Effect = 50;
		}
		target.SendMessage("AddBuff", packet2, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Lasgun laser whose hits send TakeDamage using the lasgun's final damage at the hit point, then a
/// Slowing buff of effect 50 built from the stored packet rather than that final one.
/// </summary>
[System.Serializable]
public class SlowingLasgunLaser : LasgunLaser
{
	public SlowingLasgunLaser()
	{
	}

	protected override void DealDamage(UnityEngine.Transform target, UnityEngine.Vector3 hitPoint)
	{
		DamagePacket packet = _lasgun.getDamageFinal();
		packet.Location = hitPoint;
		target.SendMessage("TakeDamage", packet, UnityEngine.SendMessageOptions.DontRequireReceiver);
		BuffPacket debuff = new BuffPacket(BuffEnum.Slowing, _damagePacket);
		debuff.Effect = 50;
		target.SendMessage("AddBuff", debuff, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}

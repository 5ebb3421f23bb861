/// <summary>
/// Enemy lasgun laser whose hits send TakeDamage with its own packet set to the hit point, then a
/// Slowing buff of effect 50 built from that packet; a receiver is optional.
/// </summary>
[System.Serializable]
public class SlowingEnemyLasgunLaser : EnemyLasgunLaser
{
	public SlowingEnemyLasgunLaser()
	{
	}

	protected override void DealDamage(UnityEngine.Transform target, UnityEngine.Vector3 hitPoint)
	{
		DamagePacket packet = _damagePacket;
		packet.Location = hitPoint;
		target.SendMessage("TakeDamage", packet, UnityEngine.SendMessageOptions.DontRequireReceiver);
		BuffPacket debuff = new BuffPacket(BuffEnum.Slowing, packet);
		debuff.Effect = 50;
		target.SendMessage("AddBuff", debuff, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}

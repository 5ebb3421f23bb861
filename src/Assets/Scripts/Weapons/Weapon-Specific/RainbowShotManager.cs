/// <summary>
/// Laser variant that tags every hit as Rainbow damage at the exact hit point.
/// </summary>
[System.Serializable]
public class RainbowShotManager : LaserManager
{
	public RainbowShotManager()
	{
	}

	protected override void DealDamage(UnityEngine.Transform target, UnityEngine.Vector3 hitPoint)
	{
		_damagePacket.Location = hitPoint;
		_damagePacket.Type = DamageType.Rainbow;
		// Overwrites the inherited packet in place; targets without a TakeDamage receiver are
		// skipped without error.
		target.SendMessage("TakeDamage", _damagePacket, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}

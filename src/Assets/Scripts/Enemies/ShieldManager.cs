/*
 * Absorbs damage before health. DamageShield takes as much as the shield holds and returns a copy
 * of the packet carrying the rest. Update refills the shield at RechargePerSecond, capped at
 * MaxShield, once RechargeDelay seconds pass without a hit.
 */
using UnityEngine;

// A shield in front of an enemy's health: it soaks up damage first and recharges after a quiet spell
[System.Serializable]
public class ShieldManager : MonoBehaviour
{
	public int MaxShield = 100;
	public float RechargeDelay = 5;
	public float RechargePerSecond = 10;
	protected float _currentShield;
	protected float _lastHitTime;

	public virtual void Awake()
	{
		_currentShield = MaxShield;
	}

	public virtual void Update()
	{
		if (Time.time - _lastHitTime > RechargeDelay)
			_currentShield = Mathf.Min(MaxShield, _currentShield + RechargePerSecond * Time.deltaTime);
	}

	public virtual DamagePacket DamageShield(DamagePacket packet)
	{
		// Zero or negative damage returns the same packet and does not restart the recharge delay.
		if (packet.Damage <= 0)
			return packet;
		_lastHitTime = Time.time;
		// With 30 shield and 50 damage, 30 is absorbed, the shield drops to 0, and 20 passes on.
		float absorbed = Mathf.Min(_currentShield, packet.Damage);
		_currentShield -= absorbed;
		DamagePacket rest = new DamagePacket(packet.Damage - absorbed, packet.Originator, packet.OwnerBuilding, packet.Level);
		rest.OwnerPlayer = packet.OwnerPlayer;
		rest.Crit = packet.Crit;
		rest.Location = packet.Location;
		rest.Returnable = packet.Returnable;
		rest.Type = packet.Type;
		return rest;
	}

	public virtual float getCurrentShield()
	{
		return _currentShield;
	}

	public virtual int getMaxShield()
	{
		return MaxShield;
	}
}

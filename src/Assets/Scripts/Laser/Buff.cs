/*
 * BuffManager creates or reuses the component and calls Setup, which sets its end time and starts
 * any burning or colour change; Update ends it through Die once Time.time reaches that end.
 * BuffManager reads DamageBonus and SlowAmount from running buffs and Owner for conversions, and
 * Die tells the manager to restore colour and recheck affixes.
 */
using UnityEngine;

// One running buff or debuff: it lasts its duration; fire burns, slows and freezes slow (percent), a stun holds still,
// colorizing turns an enemy on anyone and converting turns it to the converter's side
[System.Serializable]
public class Buff : MonoBehaviour
{
	public BuffEnum Type;
	public float Duration;
	protected BuffPacket _packet;
	protected BuffManager _manager;
	protected float _endTime;

	public virtual void Setup(BuffManager manager, BuffPacket packet)
	{
		_manager = manager;
		_packet = packet;
		Type = packet.Type;
		Duration = GetDuration();
		// Time.time is scaled game time, so a paused game also pauses buff expiry; with a
		// Mathf.Infinity duration the end is never reached.
		_endTime = Time.time + Duration;
		// Setup also runs again when BuffManager refreshes a running buff, so the old Burn timer
		// is cancelled before a new one could start beside it.
		CancelInvoke("Burn");
		if (Type == BuffEnum.OnFire)
			InvokeRepeating("Burn", 0.5f, 0.5f);
		if (Type == BuffEnum.Colorized || Type == BuffEnum.Converted)
			_manager.SendMessage("RandomizeColorAndRemoveTarget", SendMessageOptions.DontRequireReceiver);
	}

	protected virtual float GetDuration()
	{
		switch (Type)
		{
			case BuffEnum.Sprinting: return Mathf.Infinity; // until the sprint ends it
			case BuffEnum.OnFire: case BuffEnum.TempSprinting: return 3;
			case BuffEnum.Colorized: case BuffEnum.Converted: return 10;
			default: return 2;
		}
	}

	public virtual void Update()
	{
		if (Time.time >= _endTime)
			Die();
	}

	protected virtual void Burn()
	{
		// A tick keeps the original originator, building and level, so the damage is credited like
		// the hit that lit the fire.
		DamagePacket packet = new DamagePacket(_packet.Damage.Damage * 0.1f, _packet.Damage.Originator, _packet.Damage.OwnerBuilding, _packet.Damage.Level);
		packet.OwnerPlayer = _packet.Damage.OwnerPlayer;
		packet.Returnable = false;
		if (_manager)
			_manager.SendMessage("TakeDamage", packet, SendMessageOptions.DontRequireReceiver);
	}

	public virtual float DamageBonus()
	{
		return 0;
	}

	public virtual float SlowAmount()
	{
		switch (Type)
		{
			case BuffEnum.Slowing: return _packet.Effect;
			// A freeze with no positive Effect slows by 50 percent.
			case BuffEnum.Frozen: return _packet.Effect > 0 ? _packet.Effect : 50;
			// Negated so that summing in BuffManager.SlowAmount lets sprints cancel slows, e.g.
			// Slowing 30 plus Sprinting 50 gives -20.
			case BuffEnum.Sprinting: case BuffEnum.TempSprinting: return -_packet.Effect;
			default: return 0;
		}
	}

	public virtual int Owner()
	{
		// An OwnerPlayer of -1 means no player owns the damage, so the originator's view ID is
		// used instead.
		return _packet.Damage.OwnerPlayer != -1 ? _packet.Damage.OwnerPlayer : _packet.Damage.Originator;
	}

	public virtual void Die()
	{
		// Update and BuffManager.RemoveAllBuffs can both reach Die, so disabling first makes the
		// cleanup run once.
		if (!enabled)
			return;
		enabled = false;
		CancelInvoke("Burn");
		if (_manager && (Type == BuffEnum.Colorized || Type == BuffEnum.Converted))
			_manager.SendMessage("ResetColor", SendMessageOptions.DontRequireReceiver);
		if (_manager)
			_manager.SendMessage("CheckAffixes", SendMessageOptions.DontRequireReceiver);
		Destroy(this);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

// Keeps one Buff per BuffEnum on the "Buffs" child of a player or enemy, and sums what they do
[Serializable]
public class BuffManager : MonoBehaviour
{
	protected Transform _buffs;
	protected Dictionary<BuffEnum, Buff> _active = new Dictionary<BuffEnum, Buff>();

	public virtual void Awake()
	{
		_buffs = transform.Find("Buffs");
		if (_buffs)
			return;
		_buffs = new GameObject("Buffs").transform;
		_buffs.parent = transform;
		_buffs.localPosition = Vector3.zero;
	}

	// Also the receiver of SendMessage("AddBuff"); a buff already running is refreshed
	public virtual Buff AddBuff(BuffPacket packet)
	{
		Buff buff;
		if (!_active.TryGetValue(packet.Type, out buff) || !buff || !buff.enabled)
			_active[packet.Type] = buff = (Buff)_buffs.gameObject.AddComponent(packet.Type == BuffEnum.Sprinting ? typeof(Sprinting) : typeof(Buff));
		buff.Setup(this, packet);
		SendMessage("CheckAffixes", SendMessageOptions.DontRequireReceiver); // the player's speed follows its slows and sprints
		return buff;
	}

	public virtual Buff GetBuff(Type type)
	{
		foreach (Buff buff in _active.Values)
			if (buff && buff.enabled && type.IsInstanceOfType(buff))
				return buff;
		return null;
	}

	public virtual void RemoveAllBuffs()
	{
		foreach (Buff buff in new List<Buff>(_active.Values))
			if (buff)
				buff.Die();
		_active.Clear();
	}

	protected virtual List<Buff> Running()
	{
		List<Buff> result = new List<Buff>();
		foreach (Buff buff in _active.Values)
			if (buff && buff.enabled)
				result.Add(buff);
		return result;
	}

	public virtual float DamageBonus()
	{
		float total = 0;
		foreach (Buff buff in Running()) total += buff.DamageBonus();
		return total;
	}

	// In percent; sprinting counts as a negative slow
	public virtual float SlowAmount()
	{
		float total = 0;
		foreach (Buff buff in Running()) total += buff.SlowAmount();
		return total;
	}

	protected virtual bool Has(BuffEnum type)
	{
		Buff buff;
		return _active.TryGetValue(type, out buff) && buff && buff.enabled;
	}

	public virtual bool IsImmobilized() { return Has(BuffEnum.Stunned); }
	public virtual bool IsStunned() { return Has(BuffEnum.Stunned); }
	public virtual bool IsColorized() { return Has(BuffEnum.Colorized); }
	public virtual bool IsConverted() { return Has(BuffEnum.Converted); }

	// The view ID of the player an enemy was converted to, -1 when none
	public virtual int ConversionOwner()
	{
		return IsConverted() ? _active[BuffEnum.Converted].Owner() : -1;
	}
}

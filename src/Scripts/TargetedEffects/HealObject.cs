/*
 * Heals its parent twice a second. Once Setup supplies a Heal item, each tick sends that item's
 * effect as negative damage, so an effect of 5 becomes TakeDamage of -5.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class HealObject : MonoBehaviour
{
	float _cooldown;
	Heal _healItem;
	Transform _player;
	public HealObject()
	{
		_cooldown = 0.5f;
	}
	public virtual void Start()
	{
		_player = transform.parent;
		InvokeRepeating("Heal", _cooldown, _cooldown);
	}
	public virtual void Heal()
	{
		if (!_player || _healItem == null)
		{
			return;
		}
		_player.SendMessage("TakeDamage", new DamagePacket(-1 * _healItem.getEffect(), -1));
	}
	public virtual void Setup(Item heal)
	{
		_healItem = (Heal)heal;
	}
	public virtual void Die()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}

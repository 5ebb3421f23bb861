/*
 * Defines a unique slow, heavy projectile weapon with a 30-second cooldown. It is built either
 * from fixed random ranges or, given an item level, from a random entry in the manager's
 * DiscoDeathball payload list. When they run to the end, both constructors set projectile speed to
 * 3 and range to 20. Both DPS getters multiply the base result by thirty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class DiscoDeathball : Weapon
{
	public DiscoDeathball()
	{
		_rarity = RarityType.Unique;
		_cooldown = 30f;
		_accuracy = 95;
		_pitch = Random.Range(0.5f, 0.66f);
		_projectileType = PayloadIndex.DiscoDeathball;
		_icon = IconIndex.DiscoDeathball;

		_name = "Disco Deathball";
		_minDamage = Random.Range(10, 15);
		_maxDamage = Random.Range(20, 25);
		_ramConsumed = Random.Range(9, 15);
		_projectileSpeed = 3f;
		_range = 20f;

		DetermineValue();
	}

	public DiscoDeathball(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_icon = IconIndex.DiscoDeathball;
		_cooldown = 30f;
		_itemLevel = itemLevel;

		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance) return;

		var payloads = ItemValuesManager.instance.CustomUniquePayloads["DiscoDeathball"] as List<PayloadValues>;
		var r = Random.Range(0, payloads.Count);

		PayloadValues payload = payloads[r];


		// Basic payload info
		_projectileType = payload.projectileType;
		_icon = payload.icon;
		_name = payload.names[(int)_rarity];

		_minDamage = (int)ItemGenerator.GetMinDamage(payload, itemLevel, _rarity);
		_maxDamage = (int)ItemGenerator.GetMaxDamage(payload, itemLevel, _rarity);

		_ramConsumed = ItemGenerator.GetRamConsumed(payload, itemLevel);
		_specialProperties = payload.specialProperties;
		_weaponSound = payload.soundIndex;

		// Affix additions from the payload
		_affixes = new Dictionary<Affix, float>();
		foreach (DictionaryEntry entry in payload.affixes)
		{
			_affixes[(Affix)entry.Key] = System.Convert.ToSingle(entry.Value);
		}

		float cooldownScalar = 1f / payload.speedRatio;
		_cooldown *= cooldownScalar;


		// Speed and range are assigned after DetermineValue, so that call runs before these two
		// fields hold their final values.
		DetermineValue();
		_projectileSpeed = 3f;
		_range = 20f;

	}


	public override float getDPS()
	{
		return base.getDPS() * 30;
	}
	public override float getDPSFinal()
	{
		return base.getDPSFinal() * 30;
	}
}

/*
 * Defines a unique ricochet weapon with two ways to build it. The parameterless constructor rolls
 * small fixed ranges and adds a ChanceToRicochet affix of 100. The item-level constructor picks a
 * random entry from the manager's BouncyFireball payload list, gets damage and RAM from
 * ItemGenerator, and shortens the cooldown by the entry's speed ratio. Both constructors end with
 * DetermineValue once the stats are set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class BouncyFireball : Weapon
{
	public BouncyFireball()
	{
		_rarity = RarityType.Unique;
		_cooldown = 0.3f;
		_accuracy = 95;
		_pitch = Random.Range(0.9f, 1.2f);
		_projectileType = PayloadIndex.BouncyFireball;
		_icon = IconIndex.Laser;	
	
		_name = "The Spicy Meatball";
		// Unity's integer Random.Range excludes its upper bound, so minimum damage is always 1 and
		// maximum is 2 or 3.
		_minDamage = Random.Range(1, 2);
		_maxDamage = Random.Range(2, 4);
		_ramConsumed = Random.Range(1, 3);

		addAffix(Affix.ChanceToRicochet, 100);

		DetermineValue();
	}

	public BouncyFireball(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_icon = IconIndex.Fireball;
		_cooldown = 0.15f;
		_itemLevel = itemLevel;

		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance) return;

		var payloads = ItemValuesManager.instance.CustomUniquePayloads["BouncyFireball"] as List<PayloadValues>;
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

		// Example: a speedRatio of 2 gives a scalar of 0.5, which turns the 0.15 base cooldown
		// into 0.075.
		float cooldownScalar = 1f / payload.speedRatio;
		_cooldown *= cooldownScalar;

		
		DetermineValue();
	}
}

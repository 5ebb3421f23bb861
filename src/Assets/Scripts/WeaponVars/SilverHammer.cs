/*
 * Defines a unique heavy-hitting hammer weapon. The parameterless constructor rolls large fixed
 * damage ranges and adds a Knockback affix of 35. The item-level constructor picks a random entry
 * from the manager's SilverHammer list, gets damage and RAM from ItemGenerator, and copies the
 * entry's affixes into a new dictionary.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class SilverHammer : Weapon
{
	

	public SilverHammer()
	{
		_rarity = RarityType.Unique;
		_cooldown = 0.3f;
		_accuracy = 95;
		_pitch = UnityEngine.Random.Range(0.5f, 0.66f);
		_projectileType = PayloadIndex.Hammer;
		_icon = IconIndex.Laser;
		
		_name = "Shaxwell's Silver Hammer";
		_minDamage = UnityEngine.Random.Range(150, 200);
		_maxDamage = UnityEngine.Random.Range(200, 300);
		_ramConsumed = UnityEngine.Random.Range(9, 15);

		addAffix(Affix.Knockback, 35);

		DetermineValue();
	}

	public SilverHammer(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_icon = IconIndex.Laser;
		_cooldown = 0.25f;
		_itemLevel = itemLevel;

		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance) return;

		var weapons = ItemValuesManager.instance.CustomUniquePayloads["SilverHammer"] as List<PayloadValues>;
		// The integer Range excludes its upper bound, so r is always an index from 0 to Count - 1.
		var r = UnityEngine.Random.Range(0, weapons.Count);

		PayloadValues weapon = weapons[r];

		// Basic weapon info
		_projectileType = weapon.projectileType;
		_icon = weapon.icon;
		_name = weapon.names[(int)_rarity];

		_minDamage = (int)ItemGenerator.GetMinDamage(weapon, itemLevel, _rarity);
		_maxDamage = (int)ItemGenerator.GetMaxDamage(weapon, itemLevel, _rarity);

		_ramConsumed = ItemGenerator.GetRamConsumed(weapon, itemLevel);
		_specialProperties = weapon.specialProperties;
		_weaponSound = weapon.soundIndex;

		// Affix additions from the weapon
		_affixes = new Dictionary<Affix, float>();
		foreach (DictionaryEntry entry in weapon.affixes)
		{
			_affixes[(Affix)entry.Key] = Convert.ToSingle(entry.Value);
		}

		// Example: a speedRatio of 0.5 doubles the 0.25 base cooldown to 0.5 seconds, and a ratio
		// above 1 shortens it.
		float cooldownScalar = 1f / weapon.speedRatio;
		_cooldown *= cooldownScalar;

		DetermineValue();
	}
}

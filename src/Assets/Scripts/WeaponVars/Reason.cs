/*
 * Unique Weapon with a fixed-stat parameterless constructor that grants a 100 ChanceToPierce
 * affix, and a level-based constructor that reads stats from a random "Reason" payload entry and
 * divides the cooldown by its speedRatio. getCooldownFinal turns the cooldown into a fire rate,
 * applies the inventory's AttackSpeed affix, rounds to hundredths and never returns less than
 * 0.05.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Reason : Weapon
{
	public Reason()
	{
		_rarity = RarityType.Unique;
		_cooldown = 0.05f;
		_accuracy = 92;
		_projectileType = PayloadIndex.Laser;
		_icon = IconIndex.Laser;
		
		_name = "Reason";
		_minDamage = 10;
		_maxDamage = 15;
		_ramConsumed = 1;

		addAffix(Affix.ChanceToPierce, 100);
		
		DetermineValue();
	}

	public Reason(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_itemLevel = itemLevel;

		_cooldown = 0.2f;

		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance) return;

		var weapons = ItemValuesManager.instance.CustomUniquePayloads["Reason"] as List<PayloadValues>;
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

		float cooldownScalar = 1f / weapon.speedRatio;
		_cooldown *= cooldownScalar;


		DetermineValue();
	}

	public override float getCooldownFinal()
	{
		if (inventory == null)
		{
			return 0.05f;
		}
		// Worked example: AttackSpeed total 50 gives 1.5; a 0.2 cooldown is a base rate of 5, so
		// 7.5 shots per second and cooldown 0.1333, rounded to 0.13.
		float attackSpeed = 1 + inventory.GetAffixTotal(Affix.AttackSpeed, this) * 0.01f;

		float baseRate = 1f / _cooldown;
		float cooldown = 1f / (baseRate * attackSpeed);
		// Rounding happens before the floor check, so a value like 0.046 rounds to 0.05 and
		// passes, while anything rounding lower is raised to 0.05.
		cooldown = Mathf.Round(cooldown * 100.0f) / 100.0f;

		if (cooldown < 0.05f)
			return 0.05f;

		return cooldown;
	}

}

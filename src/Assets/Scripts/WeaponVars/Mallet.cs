/*
 * Builds a unique Weapon whose stats come from a randomly chosen "Mallet" payload entry when an
 * ItemValuesManager instance exists; otherwise only rarity, cooldown, range and item level are
 * set. The cooldown is divided by the entry's speedRatio. Firing reuses the base projectile spawn
 * and adds a SpiralOutward component to the spawned object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Mallet : Weapon
{
	public Mallet() : this(1)
	{
	}

	public Mallet(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_cooldown = 0.4f;
		_range = 100;
		
		_itemLevel = itemLevel;

		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance) return;

		var weapons = ItemValuesManager.instance.CustomUniquePayloads["Mallet"] as List<PayloadValues>;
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

		// Worked example: speedRatio 0.8 gives scalar 1.25, so the 0.4 base cooldown becomes 0.5;
		// a ratio above 1 shortens it.
		float cooldownScalar = 1f / weapon.speedRatio;
		_cooldown *= cooldownScalar;

		
		DetermineValue();
	}
	protected override GameObject FireProjectile()
	{
		// The object spawned by the base class is given SpiralOutward here; this override then
		// returns null, so callers receive no object.
		GameObject instance = base.FireProjectile();

		instance.AddComponent(typeof(SpiralOutward));

		return null;
	}
}

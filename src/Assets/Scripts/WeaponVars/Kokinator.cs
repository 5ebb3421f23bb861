/*
 * Shotgun variant with two construction paths. The parameterless constructor rolls fixed
 * hard-coded stats and does not chain to the level-based one. The level-based constructor scales
 * per-pellet damage from a randomly chosen "Kokinator" payload entry, so spreading damage over
 * seven pellets keeps the total in line. getPrefab flips the public nextIsFireball flag on each
 * call, so the weapon's successive shots alternate between fireball and missile prefabs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Kokinator : Shotgun
{
	public bool nextIsFireball = true;



	/// <summary>
	/// Int Random.Range excludes its upper bound, so min damage rolls 100 to 129, max damage 130 to
	/// 149 and RAM cost 2 or 3; _accuracy is assigned twice and ends at 65.
	/// </summary>
	public Kokinator()
	{
		_rarity = RarityType.Unique;
		_cooldown = 0.4f;
		_accuracy = 75;
		_pitch = UnityEngine.Random.Range(0.5f, 0.66f);
		_accuracy = 65;
		_range = UnityEngine.Random.Range(18, 23);
		_projectileSpeed = 30;
		_projectileCount = 7;
		_projectileType = PayloadIndex.Missile;
		_icon = IconIndex.Missile;

		_name = "The Kokinator";
		_minDamage = UnityEngine.Random.Range(100, 130);
		_maxDamage = UnityEngine.Random.Range(130, 150);
		_ramConsumed = UnityEngine.Random.Range(2, 4);
		_specialProperties = "Causes Fire & Explosions\n";

		DetermineValue();
	}

	public Kokinator(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_icon = IconIndex.Laser;
		_cooldown = 0.4f;
		_itemLevel = itemLevel;

	    _accuracy = 65;
		_range = UnityEngine.Random.Range(13, 16);
		_projectileSpeed = 30;
		_projectileCount = 7;

		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance) return;

		var weapons = ItemValuesManager.instance.CustomUniquePayloads["Kokinator"] as List<PayloadValues>;
		var r = UnityEngine.Random.Range(0, weapons.Count);

		PayloadValues weapon = weapons[r];

		float cooldownScalar = 1f / weapon.speedRatio;
		_cooldown *= cooldownScalar;
		// Worked example: speedRatio 2 gives cooldown 0.4 * 0.5 = 0.2, so damageModifier = 0.2 /
		// 0.25 / 7, about 0.114, and each of the seven pellets gets roughly a ninth of the
		// generated damage.
		float damageModifier = _cooldown / 0.25f / _projectileCount;  //base weapon is a shotgun, cooldown .25f. cooldown determines projectile count as well
		// Basic weapon info
		_projectileType = weapon.projectileType;
		_icon = weapon.icon;
		_name = weapon.names[(int)_rarity];

		// Mathf.Max keeps each bound at least 1 before the int cast truncates, so a tiny modifier
		// cannot produce zero damage.
		_minDamage = (int)Mathf.Max(1, damageModifier * ItemGenerator.GetMinDamage(weapon, itemLevel, _rarity));
		_maxDamage = (int)Mathf.Max(1, damageModifier * ItemGenerator.GetMaxDamage(weapon, itemLevel, _rarity));

		_ramConsumed = ItemGenerator.GetRamConsumed(weapon, itemLevel);
		_specialProperties = weapon.specialProperties;
		_weaponSound = weapon.soundIndex;

		// Affix additions from the weapon
		_affixes = new Dictionary<Affix, float>();
		foreach (DictionaryEntry entry in weapon.affixes)
		{
			_affixes[(Affix)entry.Key] = Convert.ToSingle(entry.Value);
		}

		

		DetermineValue();	
		
	}

	public override string getPrefab()
	{
		string prefab;
		// The flag starts true, so the first call returns the fireball and later calls alternate;
		// because it is an instance field the alternation carries across shots.
		if (nextIsFireball)
		{
			nextIsFireball = false;
			prefab = PrefabContainer.instance.getPayload(PayloadIndex.Fireball);
		}
		else
		{
			nextIsFireball = true;
			prefab = PrefabContainer.instance.getPayload(PayloadIndex.Missile);
		}

		return prefab;

	}
}

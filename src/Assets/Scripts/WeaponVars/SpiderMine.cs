/*
 * Defines a unique mine, built on Mine, whose tooltip says activating it lays a seeking mine. Both
 * constructors load the mine prefab from AbilityContainer particle slot 3. The item-level
 * constructor then takes a random entry from the manager's CustomUniqueWeapons table, not the
 * payload table, and copies its icon, name, sound, special properties and affixes. ToolTip builds
 * the display text from these stats.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class SpiderMine : Mine
{
	public SpiderMine()
	{
		_rarity = RarityType.Unique;
		_icon = IconIndex.Spider;
		// The prefab is assigned only when an AbilityContainer instance exists; otherwise it is
		// left unset.
		if (AbilityContainer.instance)
			_minePrefab = AbilityContainer.instance.getAbilityParticle(3);

		_cooldown = 0.5f;

		_name = "Spider Mine";
		_minDamage = UnityEngine.Random.Range(25, 35);
		_maxDamage = UnityEngine.Random.Range(35, 50);
		_ramConsumed = UnityEngine.Random.Range(30, 35);
		DetermineValue();
	}

	public SpiderMine(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_icon = IconIndex.Mine;
		_minePrefab = AbilityContainer.instance.getAbilityParticle(3);
		_cooldown = 0.5f;
		_itemLevel = itemLevel;

		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance) return;

		var weapons = ItemValuesManager.instance.CustomUniqueWeapons["SpiderMine"] as List<PayloadValues>;
		var r = UnityEngine.Random.Range(0, weapons.Count);

		PayloadValues weapon = weapons[r];

		// Basic weapon info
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
	public override string ToolTip()
	{
		string tip;
		//set up the basic bits
		tip = _name + "\n" + _rarity + " Spider Mine\n";
		tip += "Activate to lay a seeking mine.\n";

		//stats
		tip += "----------\n";
		tip += "DPS: " + getDPS() + "\n";
		tip += "Damage: " + getMinDamage() + " - " + getMaxDamage() + "\n";
		tip += "Cooldown: " + getCooldown() + "\n";
		tip += GetRAMToolTip();

		tip += GetAffixTooltip();     //print the affix
		// The flavor line sits between the affix block and the value block, so the value text
		// always closes the tooltip.
		tip += "What was that skittering sound?\n";
		tip += GetValueTooltip();

		return tip;

	}
}

/*
 * Builds a unique Lasgun variant. The constructor sets fixed base stats and, when an
 * ItemValuesManager instance exists, takes the name, payload, icon, damage, RAM cost, sound and
 * affixes from a randomly chosen "IceLasgun" entry. Without that manager it returns with only the
 * base stats set. The two overrides supply fixed tooltip and flavor text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Frostbiter : Lasgun
{
	public Frostbiter() : this(1)
	{
	}

	public Frostbiter(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_cooldown = 0.1f;
		_accuracy = 100;
		_itemLevel = itemLevel;
		_pitch = Random.Range(2f, 2.5f);

		_range = 30;
		
		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance) return;

		// Random.Range with int bounds excludes the upper bound, so r always lies between 0 and
		// Count-1 and picks one entry with equal chance.
		var weapons = ItemValuesManager.instance.CustomUniqueWeapons["IceLasgun"] as List<PayloadValues>;
		var r = Random.Range(0, weapons.Count);

		PayloadValues weapon = weapons[r];

		// Basic weapon info
		_name = weapon.names[(int)_rarity];
		_projectileType = weapon.projectileType;
		_icon = weapon.icon;

		_minDamage = (int)ItemGenerator.GetMinDamage(weapon, itemLevel, _rarity);
		_maxDamage = (int)ItemGenerator.GetMaxDamage(weapon, itemLevel, _rarity);

		_ramConsumed = ItemGenerator.GetRamConsumed(weapon, itemLevel);
		_specialProperties = weapon.specialProperties;
		_weaponSound = weapon.soundIndex;

		// Affix additions from the weapon
		_affixes = new Dictionary<Affix, float>();
		foreach (DictionaryEntry entry in weapon.affixes)
		{
			_affixes[(Affix)entry.Key] = System.Convert.ToSingle(entry.Value);
		}

		DetermineValue();
		
	}
	public override string GetSpecialPropertiesTooltip()
	{
		return "Slows Targets\n";
	}

	public override string GetFlavorText()
	{
		return "Back, you fiends!\n";
	}
}

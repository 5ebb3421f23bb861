using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using Array = System.Array;
using Random = UnityEngine.Random;

[JsonObject(MemberSerialization.OptIn)]
[Serializable]
public class TorvivansLoveBeam : Lasgun
{

	/// <summary>
	/// The parameterless form builds a level 1 item.
	/// </summary>
	public TorvivansLoveBeam() : this(1) //hardcoded
	{
	}

	public TorvivansLoveBeam (int itemLevel) //hardcoded
	{
		_rarity = RarityType.Unique;
		
		_cooldown = 0.1f;
		_accuracy = 100;
		_itemLevel = itemLevel;
		_pitch = Random.Range(2f, 2.5f);

		_range = 25;

		// Without the values manager, only the fixed stats are set. Name, damage and affixes stay
		// unset and DetermineValue is never called.
		if (!ItemValuesManager.instance)
			return;

		//generates a random weapon from the FireLasgun list
		List<PayloadValues> pvs = (List<PayloadValues>)ItemValuesManager.instance.CustomUniqueWeapons["FireLasgun"];

		// Unity's int Range excludes the maximum, so any entry can be picked. An empty list throws
		// on the index.
		int whichLvIndex = Random.Range(0, pvs.Count);
		PayloadValues pv = pvs[whichLvIndex];

		// The names list is indexed by the rarity's enum value.
		_name = pv.names[(int)_rarity];
		_projectileType = pv.projectileType;
		_icon = pv.icon;
		
		_minDamage = (int)ItemGenerator.GetMinDamage(pv, itemLevel, _rarity);
		_maxDamage = (int)ItemGenerator.GetMaxDamage(pv, itemLevel, _rarity);

		_ramConsumed = ItemGenerator.GetRamConsumed(pv, itemLevel);
		_specialProperties = pv.specialProperties;
		_weaponSound = pv.soundIndex;

		//copies affixes, instead of just referencing them
		//this way the Torvivan's Love Beam affixes don't fuck around with the lasgun affixes

		_affixes = new Dictionary<Affix, float>(pv.affixes.Count);
		foreach (System.Collections.DictionaryEntry aff in pv.affixes)
			_affixes[(Affix)aff.Key] = (float)aff.Value;

		DetermineValue();
	}
	
	public override string GetFlavorText()
	{
		return "Burn, baby, burn!\n";
	}
	
}

using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Sniper : Weapon
{
	public Sniper() : this(RarityType.Common, new Payload())
	{
	}


	public Sniper(RarityType rarity, Payload payload)
	{
		_rarity = rarity;
		_cooldown = Random.Range(0.7f, 0.85f);
		_accuracy = Random.Range(92, 97);
		// Int ranges exclude the max: accuracy is 92..96 and range 50..74.
		_range = Random.Range(50, 75);
		_pitch = Random.Range(1.5f, 2f);
		_projectileSpeed = 60;

		//Damage and Ramp Cost are derived from the default cooldowns of each weapon
		//ex: DamageMin and DamageMax for Lasgun are doubled from guidelines because it has half cooldown

		float cooldownModifier = 5f * _cooldown;

	
	
		_projectileType = payload.projectileType;
		_icon = payload.icon;
		_name = payload.name;
		_minDamage = (int)Mathf.Max(1, cooldownModifier * payload.minDamage);
		_maxDamage = (int)Mathf.Max(1, cooldownModifier * payload.maxDamage);
		// Mathf.Round sends .5 to the even integer. Payload RAM 2 gives 2.5, which becomes 2.
		// Payload RAM 3 gives 3.75, which becomes 4.
		_ramConsumed = (int)Mathf.Max(1, Mathf.Round(1.25f * payload.ramConsumed)); //note that Ramp Consumed is food, 1 per shot is dirt basic
		_specialProperties = payload.specialProperties;
		_weaponSound = payload.soundIndex;
		// Applied after damage, so damage uses the cooldown before cooldownRatio. Example:
		// cooldown 0.8 gives modifier 4, so payload damage 10 becomes 40.
		_cooldown *= payload.cooldownRatio;

		_affixes = payload.affixes;
		_itemLevel = payload.itemLevel;

		DetermineValue();

	}

	protected override string getWeaponType()
	{
		return "Sniper";
	}


	protected override GameObject FireProjectile()
	{
		base.FireProjectile();

		return null;
	}

	/// <summary>
	/// getAffix helpers. need to chain them up for perks to work.
	/// </summary>
	public override Affix[] getAffixKeys()
	{
		Dictionary<Affix, float>.KeyCollection keys = _affixes.Keys;
		Affix[] returnArray = new Affix[keys.Count];
		keys.CopyTo(returnArray, 0);

		// Adds Homing only when it isn't already one of the weapon's own affixes, so the key never
		// appears twice.
		if (!_affixes.ContainsKey(Affix.Homing) && inventory != null && inventory.HasPerk(Affix.PerkSniperHoming))
		{
			returnArray = new Affix[keys.Count + 1];
			keys.CopyTo(returnArray, 0);
			returnArray[keys.Count] = Affix.Homing;
		}
		return returnArray;
	}

	public override float getAffix(Affix affix)
	{
		float affixValue = base.getAffix(affix);

		// The perk value is added on top of whatever base.getAffix returns for Homing.
		if (affix == Affix.Homing && inventory != null && inventory.HasPerk(Affix.PerkSniperHoming))
			affixValue += ItemGenerator.GetPerkValue(Affix.PerkSniperHoming);

		return affixValue;
	}
}

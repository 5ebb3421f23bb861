using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
//Lasbreaker Class
//An Icebreaker that also damages enemies in a line
public class Lasbreaker : Icebreaker
{
	
	//Creates basic Lasbreaker
	public Lasbreaker () {
		//Define all variables
		_itemLevel = 1;
		_rarity = RarityType.Common; //Should be common rarity
		_icon = IconIndex.Lasbreaker;
		_cooldown = 1;
		_name = "Basic Lasbreaker";
		_effect = .9f; //Hack Speed
		_range = 10; //Hack Range
		_ramConsumed = 4; //Amount of RAM consumed
		_specialProperties = "Activate to Hack Servers\nDamages Enemies in a Line\n"; //Specific to Lasbreaker
		base.DetermineValue ();
	}

	//Creates a random Lasbreaker based on level and rarity
	public Lasbreaker(RarityType rarity, int itemLevel)
	{
		//Define all variables
		_itemLevel = itemLevel;
		_rarity = rarity;
		_cooldown = 1;
		//Range grows with rarity
		if(rarity == RarityType.Common)
		{ _range = Random.Range(10,12); }
		if(rarity == RarityType.Uncommon)
		{ _range = Random.Range(12,14); }
		if(rarity == RarityType.Rare)
		{ _range = Random.Range(14,16); }
		if(rarity == RarityType.Epic)
		{ _range = Random.Range(16,18); }
		if(rarity == RarityType.Unique)
		{ _range = Random.Range(18,20); }

		if (!ItemValuesManager.instance)
			return;
		//Get all ScriptableObject hack values for this item type
		List<PayloadValues> temp = (List<PayloadValues>)ItemValuesManager.instance.CustomAbilities["Lasbreaker"];
		//Pick one at random 
		int random = Random.Range(0, temp.Count);
		PayloadValues chosen = temp[random];
		
		//Constent Values
		_icon = chosen.icon;
		_name = chosen.names [(int)rarity]; //Names vary by rarity
		
		//Determine _effect (Hack Speed) using Weapon Generator rules
		_effect = ItemGenerator.GetAverageDamage(chosen, itemLevel, rarity);
		_effect = Mathf.Round (_effect * 10) / 10f;
		if(chosen.variation != 0)
			_effect = Mathf.Min (_effect, chosen.variation);

		//Determine RAM conumsed using Weapon Generator rules
		_ramConsumed = ItemGenerator.GetRamConsumed(chosen, itemLevel);
		
		_specialProperties = chosen.specialProperties + "Damages Enemies in a Line\n"; //Preserves any special properties from hack definition

		_affixes = new Dictionary<Affix, float> (chosen.affixes.Count);
		foreach (DictionaryEntry pair in chosen.affixes) {
			_affixes [(Affix)pair.Key] = Convert.ToSingle(pair.Value);
		}
		
		float cost = 1 / chosen.speedRatio; //We want to adjust the cooldown based on the speed ratio of the hack definition
		_cooldown *= cost; //cooldown = normalCooldown / (hackSpeed / normalHackSpeed)
		
		base.DetermineValue ();
	}

	
	//Get the range Lasbreakers can hack
	//Range affixes only have half their effect on Lasbreakers
	public override float getRange(){
		return _range + .5f * inventory.GetAffixTotal (Affix.HackRange);
	}

	//Get's weapon's DPS (no affix / special effects)
	public override float getDPS(){
		//DPS is formula based on hack speed and level
		float DPS = 0.5f + _effect*(_itemLevel*1.5f);
		float temp = DPS;
		temp = Mathf.Round (temp * 100) / 100f; //Round to 2 decimals
		return temp; //Return damage
	}
	
	//Gets final DPS with player affixes
	public override float getDPSFinal(){
		//Default no affixes
		float damageAffixTotal = 0;
		float damagePercentTotal = 0;
		if (inventory) {
			//Get affixes from player inventory, if this weapon is equipped
			damageAffixTotal = inventory.GetAffixTotal(Affix.WeaponDamageFlat,this)*.1f;
			damagePercentTotal = inventory.GetAffixTotal(Affix.WeaponDamagePercentage,this)*.01f;
		}
		
		float temp = (getDPS() + damageAffixTotal) * (1+damagePercentTotal); //bonus from damage affixes
		temp = Mathf.Round (temp * 100) / 100f; //Round to 2 decimals
		return temp; //Return damage
	}
	
	//Returns Item's player tooltip
	public override string ToolTip () {
		//Top lines of tooltip
		string tip = _name + "\n" + _rarity + " <color=lime>[Icebreaker]</color>\n";
		tip += GetSpecialPropertiesTooltip ();
		//Unique DPS tooltip
		tip += "DPS: " + getDPS () + "\n";
		if(!canUnequip())
			tip += "<color=red>Can't unequip: Hacking!</color>\n"; //If we're currently hacking, tell the player they can't unequip
		tip += "----------\n";
		
		//Unique Icebreaker Tooltip
		float hackSpeed = _effect * 10;
		tip += "Hacking Speed: " + hackSpeed + "\n";
		tip += "Range: " + _range + ", ";
		tip += GetRAMToolTip ();
		tip += GetAffixTooltip ();
		tip += GetValueTooltip (); //Include item value always at the bottom
		
		return tip;
	}

	//Start the hacking
	protected override void StartHack (RaycastHit hit) {
		//Inherited from icebreaker but with a different link
		base.CleanupLinks ();
		Transform weaponSlot = Player.Find ("Head/Main Camera/WeaponSlot").transform; //Find weapon slot where link should be spawned
		GameObject linkObj = SpawnManager.NetworkSpawn (PrefabContainer.instance.getHackLink(LinkIndex.Laserbreaker), weaponSlot.position, weaponSlot.rotation).transform.gameObject; //Spawn a hack link (See LinkIndex)
		linkObj.transform.parent = weaponSlot; //Parent link to weapon slot (we want link to rotate with line)
		linkObj.GetComponent<LinkController>().StartHack(inventory.GetViewID(),hit,this); //Start the hack
		_links.Add(linkObj.transform); //Track link so we don't hack more than one server
	}

}

using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;


[Serializable]
[JsonObject (MemberSerialization.OptIn)]
//Hack-O-Lantern Icebreaker Class
public class HackOLantern : Icebreaker
{
	
	//Creates basic Hack-O-Lantern
	public HackOLantern () {
		//Define all variables
		_itemLevel = 1;
		_rarity = RarityType.Common; //Should be common rarity
		_icon = IconIndex.HackOLantern;
		_cooldown = 1;
		_name = "Hack-O-Lantern";
		_effect = 0.9f; //Hack Speed
		_range = 10; //Hack Range
		_ramConsumed = 4; //Amount of RAM consumed
		_specialProperties = "Activate to Hack Servers\n";
		base.DetermineValue ();
	}

	//Creates a random Hack-O-Lantern based on level and rarity
	public HackOLantern(RarityType rarity, int itemLevel)
	{
		//Define all variables
		_itemLevel = itemLevel;
		_rarity = rarity;
		_cooldown = 1;
		//Range grows with rarity
		if(rarity == RarityType.Common)
		{ _range = Random.Range(15,17); }
		if(rarity == RarityType.Uncommon)
		{ _range = Random.Range(17,19); }
		if(rarity == RarityType.Rare)
		{ _range = Random.Range(19,21); }
		if(rarity == RarityType.Epic)
		{ _range = Random.Range(21,23); }
		if(rarity == RarityType.Unique)
		{ _range = Random.Range(23,25); }
		
		if (!ItemValuesManager.instance)
			return;
		//Get all ScriptableObject hack values for this item type
		List<PayloadValues> temp = (List<PayloadValues>)ItemValuesManager.instance.CustomAbilities["Icebreaker"];
		//Pick one at random 
		int random = Random.Range(0, temp.Count);
		PayloadValues chosen = temp[random];
		
		//Constent Values
		_icon = IconIndex.HackOLantern;
		_name = chosen.names [(int)rarity]; //Names vary by rarity
		
		//Determine _effect (Hack Speed) using Weapon Generator rules
		_effect = ItemGenerator.GetAverageDamage(chosen, itemLevel, rarity);
		_effect = Mathf.Round (_effect * 10) / 10f;
		if(chosen.variation != 0)
			_effect = Mathf.Min (_effect, chosen.variation);
		
		//Determine RAM conumsed using Weapon Generator rules
		_ramConsumed = ItemGenerator.GetRamConsumed(chosen, itemLevel);
		
		_specialProperties = chosen.specialProperties; //Preserves any special properties from hack definition
		
		_affixes = new Dictionary<Affix, float> (chosen.affixes.Count); //Preserve affixes from hack definition
		foreach (DictionaryEntry pair in chosen.affixes){
			_affixes [(Affix)pair.Key] = Convert.ToSingle(pair.Value);
		}
		float cost = 1 / chosen.speedRatio; //We want to adjust the cooldown based on the speed ratio of the hack definition
		_cooldown *= cost; //cooldown = normalCooldown / (hackSpeed / normalHackSpeed)
		
		_name = "Hack-O-Lantern";
		base.DetermineValue ();
	}

	protected override void StartHack (RaycastHit hit) {
		base.CleanupLinks ();
		Transform weaponSlot = Player.Find ("Head/Main Camera/WeaponSlot").transform; //Find weapon slot where link should be spawned
		GameObject linkObj = SpawnManager.NetworkSpawn (PrefabContainer.instance.getHackLink(LinkIndex.HackOLantern), weaponSlot.position, weaponSlot.rotation).transform.gameObject; //Spawn a hack link (See LinkIndex)
		linkObj.transform.parent = weaponSlot; //Parent link to weapon slot (we want link to rotate with line)
		linkObj.GetComponent<LinkController>().StartHack(inventory.GetViewID(),hit,this); //Start the hack
		_links.Add(linkObj.transform); //Track link so we don't hack more than one server
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
//Icebreaker Class
//The standard 'weapon'.  Use a passive ability to trigger a hack on a server.
//Children: Lasbreaker, HackOLantern
public class Icebreaker : Item
{
	[JsonProperty("Range")]
	protected int _range; //Range at which we can hack servers
	[NonSerialized]
	protected static bool _haveDisplayedHackRangeHint = false; //Track if we've displayed a hint about hack range
	protected List<Transform> _links; //Track links to determine what we can unequip
	
	//Creates basic icebreaker
	public Icebreaker(){
		_range = 20;
		_links = new List<Transform>();
		//Define all variables
		_itemLevel = 1;
		_rarity = RarityType.Common; //Should be common rarity
		_icon = IconIndex.Icebreaker;
		_cooldown = 1;
		_name = "Basic Icebreaker";
		_effect = 0.9f; //Hack Speed
		_range = 13; //Hack Range
		_ramConsumed = 2; //Amount of RAM consumed
		_specialProperties = "Activate to Hack Servers\n"; //Specific to Icebreaker
		DetermineValue ();
	}
	
	//Creates a random Icebreaker based on level and rarity
	public Icebreaker(RarityType rarity, int itemLevel)
	{
		_range = 20;
		_links = new List<Transform>();
		//Define all variables
		_itemLevel = itemLevel;
		_rarity = rarity;
		_cooldown = 1;
		//Range grows with rarity
		if(rarity == RarityType.Common)
			_range = Random.Range(15,17);
		if(rarity == RarityType.Uncommon)
			_range = Random.Range(17,19);
		if(rarity == RarityType.Rare)
			_range = Random.Range(19,21);
		if(rarity == RarityType.Epic)
			_range = Random.Range(21,23);
		if(rarity == RarityType.Unique)
			_range = Random.Range(23,25);
		
		if (!ItemValuesManager.instance)
			return;
		//Get all ScriptableObject hack values for this item type
		List<PayloadValues> temp = (List<PayloadValues>)ItemValuesManager.instance.CustomAbilities["Icebreaker"];
		//Pick one at random
		int random = Random.Range(0, temp.Count);
		PayloadValues chosen = temp[random];
		
		//Constent Values
		_icon = chosen.icon;
		_name = chosen.names [(int)rarity]; //Names vary by rarity
		
		//Determine _effect (Hack Speed) using Weapon Generator rules
		_effect = ItemGenerator.GetAverageDamage(chosen, itemLevel, rarity);
		//Round it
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
		
		DetermineValue ();
	}
	
	//Get the damage (returns _effect value)
	public virtual float getDamage(){
		return _effect;
	}

	//Get the range icebreaker can hack
	public virtual float getRange(){
		return _range + inventory.GetAffixTotal (Affix.HackRange);
	}

	//Returns Item's player tooltip
	public override string ToolTip () {
		//Top lines of tooltip
		string tip = _name + "\n" + _rarity + " <color=lime>[Icebreaker]</color>\n";
		tip += GetSpecialPropertiesTooltip ();
		if(!canUnequip())
			tip += "<color=red>Can't unequip: Hacking!</color>\n"; //If we're currently hacking, tell the player they can't unequip
		tip += "----------\n";
		
		float hackSpeed = _effect * 10;
		tip += "Hacking Speed: " + hackSpeed + "\n";
		tip += "Range: " + _range + ", ";
		tip += GetRAMToolTip ();
		tip += GetAffixTooltip ();
		tip += GetValueTooltip (); //Include item value always at the bottom
				
		return tip;
	}
	
	//Finalizes value (calculates value based on hack, then changes using item vars)
	public override void DetermineValue(){
		base.DetermineValue ();
		_value = (int)(_value * Mathf.Max(1,_effect * .1f)); //Increase value by a small amount based on damage
	}

	//When we activate an item with the weapon slot, this function is run
	public override void TryAbility() {
		//Get a raycast from the center of the screen
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
		RaycastHit hit = new RaycastHit ();
		//Create layer mask: ignore sensor layers
		LayerMask mask = ~(1 << LayerMask.NameToLayer("Sensors") | 1 << LayerMask.NameToLayer("EnemySensors") );
		//Run raycast against all layers (except those we masked out) - 1000 distance seems to cover everything in our game, increase this if icebreakers reach out farther
		if (Physics.Raycast (ray, out hit, 1000f,mask)) {
			//The hacks have a "Hackable" tag, find it
			if (hit.transform.CompareTag ("Hackable")) {
				//Determine if we are close enough to the server based on hack range
				//2d Vector distance (ignore y)
				if (getRange () >= Vector3.Distance (new Vector3 (hit.point.x, 0, hit.point.z), new Vector3 (Camera.main.transform.position.x, 0, Camera.main.transform.position.z))) {
					//Find the building manager (should be one parent up from hackable)
					BuildingManager toHack = hit.transform.parent.GetComponent<BuildingManager> ();
					if (!toHack) //Building manager is either at the same level or one parent up
						toHack = hit.transform.parent.parent.GetComponent<BuildingManager> ();
					if (!toHack)//Abort if building manager wasn't found
						return;
					//Check conditions: We aren't already hacking, we can hack this building, we have enough time since last hack, and we have enough RAM to hack
					if (!inventory.IsHacking (toHack) && toHack.canBeHacked () && !(Time.time <= _nextAttackTime) && inventory.SubRAM (_ramConsumed)) {
						//Set our cooldown
						_nextAttackTime = Time.time + getCooldown ();
						StartHack (hit); //Start the hack
						SoundManager.Play (PrefabContainer.instance.getPackageSound ()); //Play hacking sound effect
					}
				} else {
					//Can't hack this time.  If first time, display a hint
					if(!_haveDisplayedHackRangeHint){
						_haveDisplayedHackRangeHint = true;
						HintGUI.instance.NewHint("Protip:\nYou must be close to a server to hack it.  The crosshair will indicate whether you're close enough.");
					}
				}
			}
		}
	}

	protected virtual void StartHack(RaycastHit hit){
		CleanupLinks ();
		Transform weaponSlot = Player.Find ("Head/Main Camera/WeaponSlot").transform; //Find weapon slot where link should be spawned
		GameObject linkObj = SpawnManager.NetworkSpawn (PrefabContainer.instance.getHackLink(LinkIndex.Icebreaker), weaponSlot.position, weaponSlot.rotation).transform.gameObject; //Spawn a hack link (See LinkIndex)
		linkObj.transform.parent = weaponSlot; //Parent link to weapon slot (we want link to rotate with line)
		linkObj.GetComponent<LinkController>().StartHack(inventory.GetViewID(),hit,this); //Start the hack
		_links.Add(linkObj.transform); //Track link so we don't hack more than one server
	}

	//When we swap weapons, we want to tell links to fizzle out to prevent weird FX bugs
	public override void Deactivate(){
		CleanupLinks ();
		for(int i = 0; i < _links.Count; i++){
			if (_links [i])
				_links [i].SendMessage ("CancelHack", SendMessageOptions.DontRequireReceiver); //Drop all links
		}
	}

	//Called by inventory to determine if we can successfully unequip
	public override bool canUnequip(){
		CleanupLinks ();
		//Iterate over links, if any are still active we can't unequip
		for (int i = 0; i < _links.Count; i++) {
			if(_links[i])
				return false;
		}
		return true;
	}
	
	//Checks for destroyed links
	protected virtual void CleanupLinks(){
		for (int i = 0; i < _links.Count; i++) {
			if(!_links[i]){
				_links.RemoveAt(i);
				i--;
			}
		}
	}
}

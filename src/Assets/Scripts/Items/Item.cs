/*
 * Models an inventory item with its JSON-saved stats, a dictionary of affix bonuses and the text
 * of its tooltips. Affix changes go through addAffix and removeAffix, which rerun DetermineValue
 * so that sell value and level requirement stay derived from rarity, item level and the
 * LevelRequirementReduced affix. setAffixes chooses an affix count from rarity, and
 * AddRandomAffixes rolls each one from the AffixAttribute tuning held by ItemValuesManager. Equip
 * stores the player and its InventoryControl, which getDamageFinal and isCrit then read. Many
 * getters return neutral defaults that subclasses can override.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Item{
	//Statistics
	[JsonProperty("Name")]
	protected string _name;
	[JsonProperty("Value")]
	protected int _value;
	[JsonProperty("Rarity")]
	protected RarityType _rarity;
	[JsonProperty("Affixes")]
	protected Dictionary<Affix, float> _affixes = new Dictionary<Affix, float>();
	[JsonProperty("Icon")]
	protected IconIndex _icon = IconIndex.Laser;
	[JsonProperty("RamConsumed")]
	protected int _ramConsumed;
	[JsonProperty("Effect")]
	protected float _effect = 1;
	[JsonProperty("Cooldown")]
	protected float _cooldown = .1f;//seconds
	/// <summary>
	/// This field and _active carry no JsonProperty, so opt-in serialization does not save them.
	/// This field is compared with Time.time to get the remaining cooldown.
	/// </summary>
	protected float _nextAttackTime;
	protected bool _active;
	[JsonProperty("LevelRequirement")]
	protected int _levelRequirement;
	[JsonProperty("ItemLevel")]
	protected int _itemLevel = 1;
	[JsonProperty("SpecialProperties")]
	protected string _specialProperties = string.Empty;
	[JsonProperty("Favorite")]
	protected bool _favorite;



	//Market Values
	protected int BUY_MULTIPLIER = 4;

	// References
	protected InventoryControl inventory;
	protected Transform Player;
	
	//Constructors
	public Item(){
		_name = "Unnamed Item";
		_rarity = RarityType.Common;
		_affixes = new Dictionary<Affix, float>();
		DetermineValue();
	}
	/// <summary>
	/// Keeps the caller's dictionary itself, so later changes to that dictionary show up on the
	/// item. Name and rarity keep their field defaults.
	/// </summary>
	public Item(Dictionary<Affix, float> affixes, ItemSlot slot){
		_affixes = affixes;
		DetermineValue();
	}
	
	// Methods
	public virtual void Equip(Transform player){
		Player = player;
		// Cached so that crit chance, affix totals and damage packets can be read while the item
		// is equipped.
		inventory = (InventoryControl)player.GetComponent(typeof(InventoryControl));
	}
	public virtual void Unequip(){
		Player = null;
		inventory = null;
	}
	//pseudo properties
	// All Items
	public virtual string getName(){
		return _name;
	}
	public virtual void setName(string value){
		_name = value;
	}

	public virtual int getValue(){
		return _value;
	}
	public virtual void setValue(int value){
		_value = value;
	}

	/// <summary>
	/// Example: a value of 100 gives a buy price of 400.
	/// </summary>
	public virtual int getBuyValue(){
		return BUY_MULTIPLIER * getValue();
	}

	public virtual float getEffect(){
		return _effect;
	}

	public virtual RarityType getRarity(){
		return _rarity;
	}
	public virtual void setRarity(RarityType value){
		_rarity = value;
	}

	public virtual Texture2D getIcon(){
		return PrefabContainer.instance.getIcon((int) _icon);
	}
	public virtual int getRamConsumed(){
		return _ramConsumed;
	}

	public virtual bool isActive(){
		return _active;
	}


	public virtual float getCooldown(){
		// Example: .256 becomes 25.6, which rounds to 26 and so gives .26. A cooldown of .04
		// rounds to .04 and is then raised to the .1 floor.
		float result = Mathf.Round((_cooldown * 100))/100;//limit to 2 decimal places
		result = Mathf.Max(.1f, result);
		return result;
	}
	public virtual float getCooldownFinal(){
		return getCooldown();
	}
	public virtual float getCooldownRemaining(){
		// Drops to 0 once Time.time passes _nextAttackTime.
		return Mathf.Max(0, _nextAttackTime - Time.time);
	}
	public virtual float getCooldownRatio(){
		// Example: a final cooldown of 2 with .5 remaining gives .75. The ratio is 1 when the item
		// is ready.
		float result = (getCooldownFinal() - getCooldownRemaining())/getCooldownFinal();
		result = Mathf.Clamp(result, 0, 1);
		return result;
	}
	public virtual DamagePacket getDamageFinal(){
		return new DamagePacket(0, inventory.GetViewID());
	}
	public virtual float getDPS(){
		return 0;
	}
	public virtual float getDPSFinal(){
		return 0;
	}
	public virtual float getMinDamage(){
		return 0;
	}	
	public virtual float getMaxDamage(){
		return 0;
	}

	public virtual int getLevelRequirement(){
		return _levelRequirement;
	}

	public virtual int getItemLevel(){
		return _itemLevel;
	}

	public virtual bool canUnequip(){
		return true;
	}

	public virtual Transform getPlayer(){
		return Player;
	}
	public virtual InventoryControl getInventory(){
		return inventory;
	}
	public virtual int getProjectileType(){
		return -1;
	}
	public virtual float getRangeFinal(){
		return 30;
	}
	public virtual float getProjectileSpeed(){
		return 30;
	}
	public virtual int getProjectileCount(){
		return 1;
	}

	/// <summary>
	/// Sorting order puts nulls last, then higher item level first, then higher rarity, then higher
	/// value. Example: levels 5 and 8 return 3, so the level 8 item comes first.
	/// </summary>
	public static int ItemComparison(Item x, Item y){
		if(x != null && y == null)
			return -1;
		if(x == null && y == null)
			return 0;
		if(x == null && y != null)
			return 1;
		if(x.getItemLevel() == y.getItemLevel()){
			if(x.getRarity() == y.getRarity())
				return y.getValue() - x.getValue();
			else
				return (int)y.getRarity() - (int)x.getRarity();
		}else
			return y.getItemLevel() - x.getItemLevel();
	}

	// Affixes
	public virtual void addAffix (Affix affix, float value){
		// Values for the same affix stack: adding 2 to an existing 3 stores 5.
		if(_affixes.ContainsKey(affix)){//already exists 
			float oldValue = _affixes[affix];
			_affixes[affix] = oldValue + value;
		} else
			_affixes.Add(affix, value);
		DetermineValue();
	}
	public virtual void removeAffix (Affix affix){
		_affixes.Remove(affix);
		DetermineValue();
	}
	public virtual Dictionary<Affix,float> getAffixes(){
		return _affixes;
	}
	public virtual Affix[] getAffixKeys(){
		// Returns a separate array, so callers may add or remove affixes while looping over it.
		Affix[] affixList = new Affix[_affixes.Keys.Count];
		_affixes.Keys.CopyTo(affixList, 0);
		return affixList;
	}
	public virtual float getAffix(Affix affix){
		float result = 0;
		if(_affixes.ContainsKey(affix))
			result = _affixes[affix];
		return result;
	}
	public virtual void setAffixes(){
		int NumAffixes = 0;
		// GetType equality matches Mod itself only, and that type gets one extra affix.
		if(GetType() == typeof(Mod))
			NumAffixes ++;
		switch(getRarity()){
			case RarityType.Common:
			break;
			case RarityType.Uncommon:
				NumAffixes += Random.Range(1,3);//1 or 2
				break;
			case RarityType.Rare:
				NumAffixes += Random.Range(3,5);//3 or 4
				break;
			case RarityType.Epic:
				NumAffixes += Random.Range(4,6);//4 or 5
			break;
			case RarityType.Unique:
				NumAffixes += 6;
				break;
		}
		// A non-Mod Common item rolls no affixes.
		AddRandomAffixes(NumAffixes);
	}

	public virtual void addAffix (Affix affix){
		// Rolls the value from this affix's tuning at the current _itemLevel, and the two-argument
		// addAffix then sums it with any existing value.
		AffixAttribute attribute = (AffixAttribute)ItemValuesManager.instance.CustomAffixes[affix];
		addAffix(attribute.affix, attribute.GetValue(_itemLevel));
	}

	protected virtual void AddRandomAffixes(int NumAffixes){
		List<Affix> affixArray = ItemGenerator.getAffixes(this);

		affixArray = Randomizer.Shuffle(affixArray);
		affixArray = Randomizer.RemoveAccordingToRarity(affixArray);

		for(int i = 0; i < NumAffixes; i ++){
			// The modulo wraps the index, so a request for more affixes than the list holds rolls
			// some affixes again and stacks their values.
			Affix affix = affixArray[i%(affixArray.Count)];
			addAffix(affix);
		}
		DetermineValue();
	}

	public virtual float getAffixTotal(Affix affix){

		// Unity's object truth test gives 0 while unequipped.
		return inventory? inventory.GetAffixTotal(affix, this) : 0;
	}


	public virtual void DetermineValue(){
		// Example: rarity 2 at item level 4 gives 5 + 50 * 2 = 105, and 105 * 4^1.5 = 105 * 8 =
		// 840.
		this._value = (int)((5 + 50 * ((int)_rarity * .5f + 1)) * Mathf.Pow(_itemLevel, 1.5f));
		// Example: item level 20 gives 10, and 3 points of LevelRequirementReduced bring it to 7.
		// Level 5 gives -5, which is clamped to 0.
		this._levelRequirement = ((int)_itemLevel - 10);
		_levelRequirement = (int) (_levelRequirement - getAffix(Affix.LevelRequirementReduced));
		_levelRequirement = Mathf.Max(0, _levelRequirement);
		// A requirement of exactly 1 is shown as none.
		if(_levelRequirement == 1)
			_levelRequirement = 0;
		_levelRequirement = Mathf.Min(_levelRequirement, 100);
		// In demo mode, rarities of 4 and up need at least level 5.
		if((int)_rarity >= 4 && PlayerPrefsX.GetBool("Demo", false)){
			_levelRequirement = Mathf.Max(5, _levelRequirement);
		}
	}



	// ToolTip
	public virtual string ToolTip(){
		// The section order matters because GetSellingTooltip cuts the text at the value section,
		// which comes last.
		string result = _name + "\n" + _rarity;
		result += GetRAMToolTip();
		result += GetAffixTooltip();
		result += GetSpecialPropertiesTooltip();
		result += GetValueTooltip();

		return result;
	}
	public virtual string GetAffixTooltip(){
		// The closing separator is added only when at least one affix is listed.
		string result = @"----------";
		Affix[] affixKeys = getAffixKeys();
		foreach(Affix affix in affixKeys)
			result += "\n" + ItemGenerator.GetAffixTooltip(affix, getAffix(affix));
		if(affixKeys.Length > 0)
			result += "\n" + @"----------";
		result+= "\n";
		return result;
	}
	public virtual string GetRAMToolTip(){
		string result = string.Empty;
		if(!HasEnoughRAM())
			result += "<color=red>";
		result += "RAM used: " + getRamConsumed();
		if(!HasEnoughRAM())
			result += "</color>";
		result += "\n";
		return result;
	}
	public virtual string GetValueTooltip(){
		string result = string.Empty;
		//Level Requirements
		if(_levelRequirement > 0){
			if(!HighEnoughLevel())
				result += "<color=red>";
			result += "Required Level: " + _levelRequirement;
			if(!HighEnoughLevel())
				result += "</color>";
			result += "\n";
		}
		//Item Level
		result += "Item Level: " + _itemLevel + "\n";
		//Value
		result += "Sell Value: " + _value + " bitcreds";

		return result;
	}
	public virtual string GetSellingTooltip(){
		string result = ToolTip();
		// Finds the "Sell Value" line from GetValueTooltip and cuts it off together with the
		// newline before it, so that the buy price replaces the sell price.
		int index = result.IndexOf("Sell Value") - 1;
		result = result.Substring(0, index);
		result += "\nBuy for: " + BUY_MULTIPLIER * getValue() + " bitcreds";
		return result;
	}
	public virtual string GetSpecialPropertiesTooltip(){
		return _specialProperties;
	}
	protected virtual bool HighEnoughLevel(){
		bool result = true;
		// Without a GameStateMachine instance the check passes and nothing is shown in red.
		if(GameStateMachine.instance){
			InventoryControl inventory = GameStateMachine.instance.GetInventory();
			if(inventory.GetLevel() < _levelRequirement)
				result = false;
		}
		return result;
	}
	protected virtual bool HasEnoughRAM(){
		bool result = true;
		if(GameStateMachine.instance){
			InventoryControl inventory = GameStateMachine.instance.GetInventory();
			if(inventory.GetMaxRAM() < getRamConsumed())
				result = false;
		}
		return result;
	}

	/*------------------------------------
		Behavior Methods
	-------------------------------------*/
	public virtual void TryAbility(){
		// The base version only returns early when the item is unequipped.
		if(!Player || !inventory)
			return;
	}
	protected virtual bool isCrit(){
		// GetCritChance works in percent, so 25 becomes .25, and the roll is a crit when
		// Random.value is at most that.
		float chance = inventory.GetCritChance(this)/100;
		float result = Random.value;
		return (result > chance) ? false : true;
	}
	public virtual void ButtonUp(){

	}

	public virtual float DeactivateTimer(){
		return 0;
	}

	public virtual void Deactivate(){

	}
}

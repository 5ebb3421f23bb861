/*
 * An ability item that, when used off cooldown and with enough RAM, network-spawns an EMP effect
 * at the player and passes it the item's effect as damage along with its RAM cost. The rarity and
 * level constructor picks a random entry from the "EMP" list of custom ability values and derives
 * the name, icon, damage, RAM, affixes and cooldown from it.
 */
using Newtonsoft.Json;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class EMP : Item
{
    //The damage is the effect

    GameObject _empObject = null;

    public EMP()
    {
        _itemLevel = 1;
        _rarity = RarityType.Common;
        _cooldown = 20;
        _icon = IconIndex.EMP;
        _name = "EMP";
        _effect = 20; //Damage of the EMP
        _ramConsumed = 5;
        _specialProperties = "Stuns Nearby Enemies\n";

        DetermineValue();
    }

    public EMP(RarityType rarity, int itemLevel)
    {
        _itemLevel = itemLevel;
        _rarity = rarity;

        _cooldown = 15;

        // Without the values manager, the item keeps only its level, rarity and 15 second
        // cooldown, and DetermineValue is not called.
        if (!ItemValuesManager.instance)
            return;

        List<PayloadValues> valueList = ItemValuesManager.instance.CustomAbilities["EMP"] as List<PayloadValues>;
        // Integer Random.Range excludes the upper bound, so the index is valid as long as the list
        // holds at least one entry.
        int valueIndex = Random.Range(0, valueList.Count);    //List 
        PayloadValues values = valueList[valueIndex];  //Element
        _icon = values.icon;
        _name = values.names[(int)rarity];
        _effect = ItemGenerator.GetAverageDamage(values, itemLevel, rarity);
        _effect = Mathf.Round(_effect);

        if (values.variation != 0)
            _effect = Mathf.Min(_effect, values.variation);

        _ramConsumed = ItemGenerator.GetRamConsumed(values, itemLevel);
        _specialProperties = values.specialProperties;

        _affixes = new Dictionary<Affix, float>(values.affixes.Count);
        foreach (DictionaryEntry affixPair in values.affixes)
        {
            _affixes[(Affix)affixPair.Key] = (float)affixPair.Value;
        }

        float mod = 1.0f / values.speedRatio;
        // Faster payloads shorten the cooldown: a speedRatio of 2 gives 15 * 0.5 = 7.5 seconds.
        _cooldown *= mod;

        DetermineValue();
    }

    public override void TryAbility()
    {
        if (Time.time < _nextAttackTime)
            return;

        // A false result returns before the cooldown is set, so the ability can be tried again at
        // once.
        if (inventory.SubRAM(getRamConsumed()) == false)
            return;

        _nextAttackTime = Time.time + getCooldownFinal();

        _empObject = SpawnManager.NetworkSpawn(AbilityContainer.instance.getAbilityParticle(5), Player.transform.position + Vector3.up, Player.transform.rotation);
        _empObject.transform.parent = GameObject.Find("Temporary Objects").transform;
        EMPManager thisEMP = _empObject.GetComponent(typeof(EMPManager)) as EMPManager;
        thisEMP.Setup(getEffect(), getRamConsumed(), Player);
    }

    public override string ToolTip()
    {
        string toolTip = _name + "\n" + _rarity + " EMP Ability\n";
        toolTip += GetSpecialPropertiesTooltip();

        //----------
        toolTip += "----------\n";

        toolTip += getEffect() + " Damage\n";
        //Cooldown
        toolTip += "Cooldown: " + getCooldown() + "\n";
        //RAM
        toolTip += GetRAMToolTip();

        //Affixes Here
        toolTip += GetAffixTooltip();

        //Value
        toolTip += GetValueTooltip();

        return toolTip;
    }
}

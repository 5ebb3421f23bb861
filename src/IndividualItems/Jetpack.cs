/*
 * Defines a jetpack ability item. Each TryAbility call past its cooldown spends one unit of fuel
 * and some inventory RAM, while a JetpackHelper attached at Equip acts on the player. Running out
 * of fuel or RAM switches the jetpack off. The RAM spent is held back, and each ReturnRAMandRefuel
 * call returns all of it and restores one fuel, capped at MAX_FUEL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[JsonObject(MemberSerialization.OptIn)]
[Serializable]
public class Jetpack : Item
{
    private JetpackHelper _helper;
    private int MAX_FUEL = 10;
    /// <summary>
    /// Starts full, so a new jetpack can fire MAX_FUEL times before it needs refuelling.
    /// </summary>
    private int _fuel = 10;
    private int _ramCurrentlyBeingUsed;
    

    public Jetpack() : this(RarityType.Common, 1)
    {
    }

    public Jetpack(RarityType rarity, int itemLevel) : base()
    {
        this._itemLevel = itemLevel;
        this._rarity = rarity;
        this._cooldown = .25f;
        
        // Without an ItemValuesManager only level, rarity and cooldown are set here.
        if (!ItemValuesManager.instance)
            return;
        List<PayloadValues> choicesArray = (List<PayloadValues>)ItemValuesManager.instance.CustomAbilities["Jetpack"];


        int chosenPayloadI = UnityEngine.Random.Range(0, choicesArray.Count);
        PayloadValues chosenPayloadValues = choicesArray[chosenPayloadI];

        this._icon = chosenPayloadValues.icon;
        this._name = chosenPayloadValues.names[(int) rarity];

        _effect = ItemGenerator.GetAverageDamage(chosenPayloadValues, itemLevel, rarity);
        // Rounded to a whole number before the variation cap, so 4.6 becomes 5.
        _effect = Mathf.Round(_effect);
        if (chosenPayloadValues.variation != 0)
            _effect = Mathf.Min(_effect, chosenPayloadValues.variation);

        // Taken straight from the payload values and truncated to an int. Unlike the other fields
        // it is not scaled by item level.
        _ramConsumed = (int)chosenPayloadValues.ramConsumed;

        this._specialProperties = chosenPayloadValues.specialProperties;

        this._affixes = new System.Collections.Generic.Dictionary<Affix, float>(chosenPayloadValues.affixes.Count);
        foreach (System.Collections.DictionaryEntry entry in chosenPayloadValues.affixes)
        {
            this._affixes[(Affix)entry.Key] = (float)entry.Value;
        }
        float cooldownRatio = 1 / chosenPayloadValues.speedRatio;
        this._cooldown *= cooldownRatio;

        this.DetermineValue();
    }

    public override void Equip(UnityEngine.Transform player)
    {
        base.Equip(player);
        if (!_helper)
        {
            _helper = (JetpackHelper)player.gameObject.AddComponent(typeof(JetpackHelper));
            _helper.SetInventory(this, inventory);
        }
    }
    public override void Unequip()
    {
        if (_helper)
            _helper.Die();
    }

    public override void TryAbility()
    {
        if (!_helper)
        {
            Debug.Log("Error, n ojetpack helper");
            return;
        }

        int ramNeeded = base.getRamConsumed();
        if (Time.time > _nextAttackTime)
        {
            // An empty tank or a failed RAM subtraction switches the jetpack and its helper off,
            // rather than only skipping this call.
            if (_fuel < 1 || !inventory.SubRAM(ramNeeded))
            {
                _active = false;
                if (_helper)
                    _helper.Deactivate();
                return;
            }
        }
        else
            return;
       

        // Only reached once both fuel and RAM are available. It burns one fuel and starts the
        // helper if it is idle.
        _nextAttackTime = Time.time + _cooldown;
        _ramCurrentlyBeingUsed += ramNeeded;
        _fuel--;
        _active = true;
        if(_helper && !_helper.isActive())
            _helper.SetActive();
    }

    public virtual void ReturnRAMandRefuel()
    {
        inventory.AddRAM((float)_ramCurrentlyBeingUsed);
        _ramCurrentlyBeingUsed = 0;
        // Refills one unit per call, so fuel 9 becomes 10 and a full tank stays at 10.
        _fuel = Mathf.Min(MAX_FUEL, _fuel + 1);
    }

    public override void Deactivate()
    {
        if(_active)
        {
            
            
            if (_helper)
                _helper.Deactivate();
            _active = false;
        }
    }

    public override float getCooldownRatio()
    {
        // Fraction of fuel left; 4 of 10 gives 0.4.
        return 1f * _fuel / (1f * MAX_FUEL);
    }

    public override float getCooldownRemaining()
    {
        // Shows 0 when the tank is full and the fuel count otherwise.
        return _fuel >= MAX_FUEL ? 0 : _fuel;
    }

    public override void ButtonUp()
    {
        Deactivate();
    }

    public override string ToolTip()
    {
        string tooltip = _name + "\n" + _rarity + " Jetpack Ability";

        tooltip += "\n----------\n";
        tooltip += ("Jetpack Power: " + getEffect() + "\n");
        tooltip += ("Cooldown: " + getCooldown() + "\n");

        tooltip += GetRAMToolTip();
        tooltip += GetAffixTooltip();
        tooltip += GetValueTooltip();


       

        return tooltip;
    }
}

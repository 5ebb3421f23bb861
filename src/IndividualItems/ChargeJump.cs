/*
 * Defines a charge-jump ability item. While the button is held, each TryAbility call past the
 * cooldown takes RAM from the inventory and adds one charge, up to MAX_CHARGE. The RAM taken is
 * held back, and ReturnRAMandRefuel returns all of it at once and clears the charge. Equip
 * attaches a ChargeJumpHelper that receives this item and the inventory, and Deactivate and
 * Unequip pass on to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[JsonObject(MemberSerialization.OptIn)]
[Serializable]
public class ChargeJump : Item
{
    private UnityStandardAssets.Characters.FirstPerson.FirstPersonController _fpscontroller;
    private ChargeJumpHelper _helper;
    private int _charge;
    private int MAX_CHARGE = 20;
    /// <summary>
    /// Sum of RAM subtracted during the current charge, so it can be returned in a single AddRAM
    /// call.
    /// </summary>
    private int _ramCurrentlyBeingUsed;
    
    public ChargeJump() : this(RarityType.Common, 1)
    {
    }
    public ChargeJump(RarityType rarity, int itemLevel) : base()
    {
        _itemLevel = itemLevel;
        _rarity = rarity;
        _cooldown = .11f;
        _icon = IconIndex.Jump;

        _ramConsumed = 1;
        _effect = .75f;
        
        // Without an ItemValuesManager the defaults set above stay and no payload values are
        // rolled.
        if (!ItemValuesManager.instance)
            return;
        List<PayloadValues> choicesArray = (List<PayloadValues>)ItemValuesManager.instance.CustomAbilities["ChargeJump"];

        int chosenPayloadI = UnityEngine.Random.Range(0, choicesArray.Count);
        PayloadValues chosenPayloadValues = choicesArray[chosenPayloadI];

        this._icon = chosenPayloadValues.icon;
        this._name = chosenPayloadValues.names[(int)rarity];

        _effect = ItemGenerator.GetAverageDamage(chosenPayloadValues, itemLevel, rarity);
        // Rounds to one decimal: 3.46 gives Round(34.6) / 10 = 3.5. A nonzero variation of 3 would
        // then cap it at 3.
        _effect = Mathf.Round(_effect * 10) / 10;
        if (chosenPayloadValues.variation != 0)
            _effect = Mathf.Min(_effect, chosenPayloadValues.variation);

        _ramConsumed = ItemGenerator.GetRamConsumed(chosenPayloadValues, itemLevel);

        this._specialProperties = chosenPayloadValues.specialProperties;

        this._affixes = new System.Collections.Generic.Dictionary<Affix, float>(chosenPayloadValues.affixes.Count);
        foreach (System.Collections.DictionaryEntry entry in chosenPayloadValues.affixes)
        {
            this._affixes[(Affix)entry.Key] = (float)entry.Value;
        }
        // A speedRatio of 2 halves the cooldown, so .11 becomes .055.
        float cooldownRatio = 1 / chosenPayloadValues.speedRatio;
        this._cooldown *= cooldownRatio;

        this.DetermineValue();
    }

    public override void Equip(Transform player)
    {
        base.Equip(player);
        if(!_helper)
        {
            _helper = (ChargeJumpHelper)player.gameObject.AddComponent(typeof(ChargeJumpHelper));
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
            Debug.Log("Error, no cj helper");
            return;
        }

        int ramNeeded = base.getRamConsumed();
        if (Time.time > _nextAttackTime)
        {
            // A full charge or a failed RAM subtraction returns before _nextAttackTime moves, so
            // the next call can try again at once.
            if (_charge >= MAX_CHARGE || !inventory.SubRAM(ramNeeded))
                return;
            
        }
        else
            return;
        _nextAttackTime = Time.time + _cooldown;
        // Five accepted calls with ramNeeded 2 leave charge 5 and 10 RAM held.
        _ramCurrentlyBeingUsed += ramNeeded;
        _charge++;
        _active = true;    
    }
    /// <summary>
    /// Gives back all held RAM and resets charge to zero, so the next charge starts empty.
    /// </summary>
    public virtual void ReturnRAMandRefuel()
    {
        inventory.AddRAM((float)_ramCurrentlyBeingUsed);
        _ramCurrentlyBeingUsed = 0;
        _charge = 0;
    }

    public virtual int getCharge()
    {
        return _charge;
    }

    public override void Deactivate()
    {
        // The held RAM and the charge stay in place here; only ReturnRAMandRefuel clears them.
        if (_active)
        {
            if (_helper)
                _helper.Deactivate();
            
            _active = false;
        }
    }
    public override void ButtonUp()
    {
        Deactivate();
    }

    public override float getCooldownRatio()
    {
        // Falls from 1 when empty to 0 when full; charge 5 gives 1 - 5/20 = 0.75.
        return 1 - 1f * _charge / (1f * MAX_CHARGE);
    }

    public override float getCooldownRemaining()
    {
        // Reports the charge count, not a time.
        return _charge;
    }

    public override string ToolTip()
    {
        string tooltip = _name + "\n" + _rarity + " Charge Jump Ability\n";
        tooltip += ("Hold to charge\n");
        tooltip += ("----------\n");
        tooltip += ("Jump Height: " + getEffect() + "\n");
        tooltip += ("Cooldown: " + getCooldown() + "\n");

        tooltip += GetRAMToolTip();
        tooltip += GetAffixTooltip();
        tooltip += GetValueTooltip();


        

        return tooltip;
    }
}

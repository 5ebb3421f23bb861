/*
 * Defines the jump ability item. A press past the cooldown, made while grounded and not already
 * jumping, takes RAM from the inventory and tells the first-person controller to jump, using this
 * item's effect as the jump speed. Releasing the button runs Deactivate, which resets the jump
 * speed to 1 and gives the RAM back, so RAM is only held while the button is down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[JsonObject(MemberSerialization.OptIn)]
[Serializable]
public class Jump : Item
{
    protected UnityStandardAssets.Characters.FirstPerson.FirstPersonController _fpscontroller;
    

    /// <summary>
    /// Builds a fixed level-1 Common jump without rolling payload values.
    /// </summary>
    public Jump()
        : base()
    {
       
        _itemLevel = 1;
        _rarity = RarityType.Common;
        _cooldown = .1f;

        _effect = 1;
        _icon = IconIndex.Jump;
        _name = "Basic Jump";
        _ramConsumed = 1;

            this._specialProperties = "Press to Jump\n";
        
    }
    public Jump(RarityType rarity, int itemLevel)
        : base()
    {
        _itemLevel = itemLevel;
        _rarity = rarity;
        _cooldown =.1f;
        // Without an ItemValuesManager only level, rarity and cooldown are set.
        if (!ItemValuesManager.instance)
            return;
        List<PayloadValues> choicesArray = (List<PayloadValues>)ItemValuesManager.instance.CustomAbilities["Jump"];
        int chosenPayloadI = UnityEngine.Random.Range(0, choicesArray.Count);
        PayloadValues chosenPayloadValues = choicesArray[chosenPayloadI];

        this._icon = chosenPayloadValues.icon;
        this._name = chosenPayloadValues.names[(int)rarity];

        _effect = ItemGenerator.GetAverageDamage(chosenPayloadValues, itemLevel, rarity);
        // Rounds to one decimal, so 2.34 gives 2.3.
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
        float cooldownRatio = 1 / chosenPayloadValues.speedRatio;
        this._cooldown *= cooldownRatio;

        this.DetermineValue();
    }

    /// <summary>
    /// Looks up the FirstPersonController on Player. TryAbility calls this lazily until the lookup
    /// succeeds.
    /// </summary>
    public virtual void SetupLinks()
    {
        _fpscontroller = (UnityStandardAssets.Characters.FirstPerson.FirstPersonController)Player.GetComponent(typeof(UnityStandardAssets.Characters.FirstPerson.FirstPersonController));
    }

    public override void TryAbility()
    {
        // The cooldown restarts before the other checks, so a press rejected below still uses up
        // the cooldown window.
        if (Time.time > _nextAttackTime)
            _nextAttackTime = Time.time + getCooldown();
        else
            return;
        if (!_fpscontroller)
            SetupLinks();
        if (!_fpscontroller)
            return;

        // Blocks a second jump while the RAM from the first is still held.
        if (_active)
            return;

        if (!inventory.IsGrounded())
            return;

        if (_fpscontroller.m_Jump)
            return;
        
        // On a failed RAM subtraction only the error sound plays, and no RAM is held.
        if (!inventory.SubRAM(getRamConsumed()))
            SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
        
        else
        {
            _active = true;
            _fpscontroller.m_JumpSpeed = this.getEffect();
            _fpscontroller.m_Jump = true;
        }
    }

    public override void Deactivate()
    {
        if (_active)
        {
            // _active is only set once _fpscontroller has been found, so the controller can be
            // used here.
            _fpscontroller.m_JumpSpeed = 1;
            inventory.AddRAM(getRamConsumed());
            _active = false;
        }
    }
    public override void ButtonUp()
    {
        Deactivate();
    }

    public override string ToolTip()
    {
        string tooltip = _name + "\n" + _rarity + " Jump Ability\n";
        tooltip += ("Press to Jump\n");
        tooltip += ("----------\n");
        tooltip += ("Jump Height: " + getEffect() + "\n");
        tooltip += ("Cooldown: " + getCooldown() + "\n");

        tooltip += GetRAMToolTip();
        tooltip += GetAffixTooltip();
        tooltip += GetValueTooltip();

        



        return tooltip;
    }
}

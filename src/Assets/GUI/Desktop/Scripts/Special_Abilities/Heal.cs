/*
 * A toggled healing ability. The first use reserves RAM and spawns a heal object parented to the
 * player, and the next use removes that object and returns the RAM. The rarity and level
 * constructor fills its values from a random "Heal" entry, rounding the heal to one decimal place.
 * getEffect scales the heal by the attack speed affix total, and the spawned object is handed the
 * item itself through Setup.
 */
using Newtonsoft.Json;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Heal : Item
{
    //Make a healing ability that heals the player at the instantiation of the object, and every tick while active. BUT NOT WHILE COOLDOWN

    GameObject _healObject = null;

    public Heal()
    {
        _itemLevel = 1;
        _rarity = RarityType.Common;
        _cooldown = 0.5f;
        _effect = 0.75f;
        _icon = IconIndex.Heal;
        _name = "Basic Heal";
        _ramConsumed = 5;
        _specialProperties = "Toggle to Heal\n";

        DetermineValue();
    }

    public Heal(RarityType rarity, int itemLevel)
    {
        _itemLevel = itemLevel;
        _rarity = rarity;

        _cooldown = 0.5f;

        if (!ItemValuesManager.instance)
            return;

        List<PayloadValues> valueList = ItemValuesManager.instance.CustomAbilities["Heal"] as List<PayloadValues>;
        int valueIndex = Random.Range(0, valueList.Count);    //List 
        PayloadValues values = valueList[valueIndex];  //Element
        _icon = values.icon;
        _name = values.names[(int)rarity];
        _effect = ItemGenerator.GetAverageDamage(values, itemLevel, rarity);
        // The heal is kept to one decimal place: 0.76 becomes Mathf.Round(7.6)/10 = 0.8.
        _effect = Mathf.Round(_effect*10)/10f;

        if (values.variation != 0)
            _effect = Mathf.Min(_effect, values.variation);

        _ramConsumed = ItemGenerator.GetRamConsumed(values, itemLevel);
        _specialProperties = values.specialProperties;

        // The source table is non-generic and each value is unboxed directly, so every affix value
        // must be a boxed float.
        _affixes = new Dictionary<Affix, float>(values.affixes.Count);
        foreach (DictionaryEntry affixPair in values.affixes)
        {
            _affixes[(Affix)affixPair.Key] = (float)affixPair.Value;
        }

        float mod = 1.0f / values.speedRatio;
        _cooldown *= mod;

        DetermineValue();
    }

    public override void TryAbility()
    {
        // The cooldown restarts on every accepted press, before the toggle runs. Turning off,
        // turning on and a press refused for lack of RAM all start the 0.5 second wait.
        if (Time.time > _nextAttackTime)
            _nextAttackTime = Time.time + getCooldown();
        else
            return;

        if (_active)
            Deactivate();
        else
        {
            // On failure an error sound plays and the heal stays inactive.
            if (inventory.SubRAM(getRamConsumed()) == false)
            {
                SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
                return;
            }
            _active = true;

            Vector3 pos = Player.transform.position;
            pos.y -= 0.75f;
            // The object is spawned 0.75 below the player, facing the camera, and parented to the
            // player so it moves with them.
            _healObject = Object.Instantiate(PrefabContainer.instance.getHeal(), pos, Camera.main.transform.rotation) as GameObject;
            _healObject.transform.parent = Player;

            _healObject.SendMessage("Setup", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override float getEffect()
    {
        float e = _effect;
        if (!inventory)
            return e;
        // Each percent of attack speed adds 0.85 percent to the heal: a total of 20 gives 1 +
        // 20*0.01*0.85 = 1.17, so a heal of 0.75 becomes 0.8775.
        float hasteBonus = 1 + inventory.GetAffixTotal(Affix.AttackSpeed, this) * 0.01f * 0.85f;    //Healing Attack Speed Bonus

        e = _effect * hasteBonus;
        return e;
    }

    public override void Deactivate()
    {
        // The _active guard makes the RAM refund and the Die message happen once per activation.
        if (_active)
        {
            _active = false;
            inventory.AddRAM(getRamConsumed());
            _healObject.SendMessage("Die");
        }
    }

    public override string ToolTip()
    {
        string toolTip = _name + "\n" + _rarity + " Healing Ability\n";
        toolTip += GetSpecialPropertiesTooltip();

        //----------
        toolTip += "----------\n";

        // This shows the stored _effect, without the attack speed bonus that getEffect adds.
        toolTip += "+" + _effect + " Health per Tick\n";
        //Cooldown
        toolTip += "Cooldown: " + getCooldown() + "\n";
        //RAM
        toolTip += GetRAMToolTip();

        //Affixes Here
        toolTip += GetAffixTooltip();

        toolTip += "Tend to the meat.\n";

        //Value
        toolTip += GetValueTooltip();

        return toolTip;
    }

    public override string GetRAMToolTip()
    {
        string t = string.Empty;
        // The text turns red through rich text tags when HasEnoughRAM reports false. It says
        // "reserved" because the RAM stays held while the heal is on.
        if (!HasEnoughRAM())
            t += "<color=red>";
        //RAM
        t += "RAM reserved: " + getRamConsumed();
        if (!HasEnoughRAM())
            t += "</color>";
        t += "\n";
        return t;
    }
}

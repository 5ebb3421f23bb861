/*
 * A minion item that summons a Hopper enemy. It is built either with fixed level-one defaults or
 * through SetupMinion from a rarity and item level.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class PopupMinion : Minion
{
    public PopupMinion()
    {
        _ramConsumed = 10;
        _effect = 5; //Level needed to equip.
        _icon = IconIndex.Popup;
        _rarity = RarityType.Common;
        _name = "Popup";
        _cooldown = 10;
        _specialProperties = "Summons a Popup\n";
        _itemLevel = 1;
        _enemyToSpawn = EnemyIndex.Hopper;

        DetermineValue();
    }

    public PopupMinion(RarityType rarity, int itemLevel) 
    {
        SetupMinion(rarity, itemLevel, IconIndex.Popup, EnemyIndex.Hopper, "PopupMinion");
    }

    protected override int getMaxHealth(int itemLevel, RarityType rarity, float scale)
    {
        // Whatever scale is passed in, health comes from the base formula at 0.66.
        return base.getMaxHealth(itemLevel, rarity, 0.66f);
    }
}

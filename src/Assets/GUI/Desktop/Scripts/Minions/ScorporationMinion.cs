/*
 * A minion item that summons a Scorpion enemy. The parameterless constructor gives it fixed
 * level-one defaults, and the other constructor takes its values from SetupMinion for a given
 * rarity and item level.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class ScorporationMinion : Minion
{
    public ScorporationMinion()
    {
        _ramConsumed = 10;
        _effect = 5; //Level needed to equip.
        _icon = IconIndex.Scorpion;
        _rarity = RarityType.Common;
        _name = "Scorporation";
        _cooldown = 10;
        _specialProperties = "Summons a Scorporation\n";
        _itemLevel = 1;
        _enemyToSpawn = EnemyIndex.Scorpion;

        DetermineValue();
    }

    public ScorporationMinion(RarityType rarity, int itemLevel) 
    {
        SetupMinion(rarity, itemLevel, IconIndex.Scorpion, EnemyIndex.Scorpion, "ScorporationMinion");
    }
}

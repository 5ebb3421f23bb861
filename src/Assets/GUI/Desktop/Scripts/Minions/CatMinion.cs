/*
 * Defines a minion ability that summons a Cat enemy: the default constructor fixes common level-1
 * stats, while the rarity and level constructor rolls stats from the "CatMinion" value table.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class CatMinion : Minion
{
    public CatMinion()
    {
        _ramConsumed = 10;
        _effect = 5; //Level needed to equip.
        _icon = IconIndex.Cat;
        _rarity = RarityType.Common;
        _name = "Puss-Puss";
        _cooldown = 10;
        _specialProperties = "Meow!\n";
        _itemLevel = 1;
        _enemyToSpawn = EnemyIndex.Cat;

        DetermineValue();
    }

    public CatMinion(RarityType rarity, int itemLevel) 
    {
        SetupMinion(rarity, itemLevel, IconIndex.Cat, EnemyIndex.Cat, "CatMinion");
    }
}

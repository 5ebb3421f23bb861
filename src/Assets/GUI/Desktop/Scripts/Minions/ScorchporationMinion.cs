/*
 * A minion item that summons a Scorpion enemy and gives a newly spawned minion the fire enchant
 * affix.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class ScorchporationMinion : Minion
{
    public ScorchporationMinion()
    {
        _ramConsumed = 10;
        _effect = 5; //Level needed to equip.
        _icon = IconIndex.Scorpion;
        _rarity = RarityType.Common;
        _name = "Scorchporation";
        _cooldown = 10;
        _specialProperties = "Summons a Scorchporation\n";
        _itemLevel = 1;
        _enemyToSpawn = EnemyIndex.Scorpion;

        DetermineValue();
    }

    public ScorchporationMinion(RarityType rarity, int itemLevel) 
    {
        // SetupMinion gets the "ScorporationMinion" key string. The name and special-properties
        // text are assigned after it, so these are the values left on the item.
        SetupMinion(rarity, itemLevel, IconIndex.Scorpion, EnemyIndex.Scorpion, "ScorporationMinion");
        _name = "Scorchporation";
        _specialProperties = "Summons a Scorchporation\n";
    }

    protected override void SpawnMinion()
    {
        base.SpawnMinion();
        // The affix is applied only when exactly one minion is tracked after spawning, and then
        // only to that first one.
        if (_currentMinions.Count == 1)
        {
            GameObject minion = _currentMinions[0].gameObject;
            EnemyAffixManager.instance.SetupAffix(EnemyAffixes.FireEnchant, minion);
        }
    }
}

/*
 * A minion item that summons a Crab enemy. When the global inventory from GameStateMachine holds
 * the GITSfish doubler perk, its minimum damage, maximum damage and maximum health rise by that
 * perk's value read as a percent.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class GITSfishMinion : Minion
{
    public GITSfishMinion()
    {
        _ramConsumed = 10;
        _icon = IconIndex.GITSfish;
        _rarity = RarityType.Common;
        _name = "GITSfish";
        _cooldown = 10;
        _specialProperties = "Summons a GITSfish\n";
        _itemLevel = 1;
        _enemyToSpawn = EnemyIndex.Crab;

        DetermineValue();
    }

    public GITSfishMinion(RarityType rarity, int itemLevel)
    {
        SetupMinion(rarity, itemLevel, IconIndex.GITSfish, EnemyIndex.Crab, "GITSfishMinion");
    }

    public override float getMinDamage()
    {
        float d = _minDamage;
        InventoryControl inventory = GameStateMachine.instance.GetInventory();
        if (inventory && inventory.HasPerk(Affix.PerkGITSfishDoubler))
        {
            // The perk value is a percent added to the base: a value of 50 turns 10 damage into 10
            // + 10*50*0.01 = 15, and 100 doubles it.
            d += d*ItemGenerator.GetPerkValue(Affix.PerkGITSfishDoubler) * 0.01f;
        }
        return d;
    }

    public override float getMaxDamage()
    {
        float d = _maxDamage;
        InventoryControl inventory = GameStateMachine.instance.GetInventory();
        if (inventory && inventory.HasPerk(Affix.PerkGITSfishDoubler))
        {
            d += d*ItemGenerator.GetPerkValue(Affix.PerkGITSfishDoubler) * 0.01f;
        }
        return d;
    }

    public override int getMaxHealth()
    {
        float h = _health;
        InventoryControl inventory = GameStateMachine.instance.GetInventory();
        if (inventory && inventory.HasPerk(Affix.PerkGITSfishDoubler))
        {
            // Health is scaled as a float and then cast, so the fraction is dropped: 15 health
            // with a 50 perk gives 22.5, which is returned as 22.
            h += h*ItemGenerator.GetPerkValue(Affix.PerkGITSfishDoubler) * 0.01f;
        }
        return (int)h;
    }

    protected override int getMaxHealth(int itemLevel, RarityType rarity, float scale) 
    { 
        // The caller's scale argument is ignored, and 1.5 is always used.
        return base.getMaxHealth(itemLevel, rarity, 1.5f); 
    }
}

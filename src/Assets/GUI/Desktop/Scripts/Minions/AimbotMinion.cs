using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class AimbotMinion : Minion
{
    public AimbotMinion()
    {
        _ramConsumed = 10;
        _effect = 5; //Level needed to equip.
        _icon = IconIndex.Aimbot;
        _rarity = RarityType.Common;
        _name = "Popup";
        _cooldown = 10;
        _specialProperties = "Summons an Aimbot\n";
        _itemLevel = 1;
        _enemyToSpawn = EnemyIndex.Probe;

        DetermineValue();
    }

    public AimbotMinion(RarityType rarity, int itemLevel) 
    {
        SetupMinion(rarity, itemLevel, IconIndex.Aimbot, EnemyIndex.Probe, "AimbotMinion");
    }

    protected override int getMaxHealth(int itemLevel, RarityType rarity, float scale)
    {
        return base.getMaxHealth(itemLevel, rarity, 0.5f);
    }

    public override float getMinDamage()
    {
        //Check equipment for projectiles, if they have projectiles then use their damage. Else, they only do melee damage, same as single projectile
        float dmg = _minDamage;
        if(inventory && inventory.HasPerk(Affix.PerkAimbotProjectiles))
        {
            Item weapon = inventory.Equipment[0];
            if (weapon != null && weapon.getProjectileType() != -1)
            {
                dmg = weapon.getMinDamage();
            }
        }
        return dmg;
    }

    public override float getMaxDamage()
    {
        //Check equipment for projectiles, if they have projectiles then use their damage. Else, they only do melee damage, same as single projectile
        float dmg = _maxDamage;
        if (inventory && inventory.HasPerk(Affix.PerkAimbotProjectiles))
        {
            Item weapon = inventory.Equipment[0];
            if (weapon != null && weapon.getProjectileType() != -1)
            {
                dmg = weapon.getMaxDamage();
            }
        }
        return dmg;
    }
}

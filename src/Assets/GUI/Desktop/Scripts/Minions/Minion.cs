/*
 * Implements an item ability that summons enemy-type units and tracks them while they live.
 * Construction either fixes starter stats or, through SetupMinion, rolls them from a value table
 * chosen by a string key and scaled by item level and rarity. TryAbility toggles: with units alive
 * it kills them all, otherwise it pays RAM and spawns one where the camera's centre ray hits, up
 * to ten units out. Spawned units report their deaths through RemoveThisMinion, and emptying the
 * list starts the cooldown. The *Final methods fold affixes and crit from the owning inventory
 * into health and damage figures.
 */
using Newtonsoft.Json;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Minion : Item
{
    /// <summary>
    /// Live summoned units. It has no JsonProperty, so it is not serialized and each constructor
    /// here creates it empty.
    /// </summary>
    protected List<EnemyAI> _currentMinions;

    [JsonProperty("EnemyToSpawn")]
    protected EnemyIndex _enemyToSpawn;
    [JsonProperty("MinDamage")]
    protected int _minDamage;
    [JsonProperty("MaxDamage")]
    protected int _maxDamage;
    [JsonProperty("Health")]
    protected int _health;

    public Minion()
    {
        _currentMinions = new List<EnemyAI>();
        _enemyToSpawn = EnemyIndex.Spider;
        _minDamage = 1;
        _maxDamage = 1;
        _health = 1;

        _ramConsumed = 10;
        _effect = 5; //Level needed to equip.
        _icon = IconIndex.Spider;
        _rarity = RarityType.Common;
        _name = "Webcrawler";
        _cooldown = 10;
        _specialProperties = "Summons a Spider\n";
        _itemLevel = 1;

        DetermineValue();
    }

    public Minion(RarityType rarity, int itemLevel)
    {
        _currentMinions = new List<EnemyAI>();
        _enemyToSpawn = EnemyIndex.Spider;
        _minDamage = 1;
        _maxDamage = 1;
        _health = 1;

        SetupMinion(rarity, itemLevel, IconIndex.Spider, EnemyIndex.Spider, "Minion");
    }

    /// <summary>
    /// valuesIndex selects a list in ItemValuesManager.CustomAbilities, and one entry is picked at
    /// random. Without a manager instance only level, rarity, cooldown, icon and spawn type are
    /// set, and DetermineValue is skipped.
    /// </summary>
    protected virtual void SetupMinion(RarityType rarity, int itemLevel, IconIndex icon, EnemyIndex enemyToSpawn, System.String valuesIndex)
    {
        _itemLevel = itemLevel;
        _rarity = rarity;
        _cooldown = 10;
        _icon = icon;
        _enemyToSpawn = enemyToSpawn;

        if (!ItemValuesManager.instance)
            return;

        List<PayloadValues> valueList = ItemValuesManager.instance.CustomAbilities[valuesIndex] as List<PayloadValues>;
        int valueIndex = Random.Range(0, valueList.Count);    //List 
        PayloadValues values = valueList[valueIndex];  //Element
        _icon = values.icon;
        // names is indexed by the rarity's integer value, so the entry needs a name for every
        // rarity that can be passed in.
        _name = values.names[(int)rarity];
        _minDamage = (int)Mathf.Round(ItemGenerator.GetMinDamage(values, itemLevel, rarity));
        _maxDamage = (int)Mathf.Round(ItemGenerator.GetMaxDamage(values, itemLevel, rarity));
        // Rounding can leave max below min, so it is clamped to keep the range ordered for the
        // later Random.Range.
        _maxDamage = Mathf.Max(_maxDamage, _minDamage);
        // Full scale here; subclasses can override the scaled overload to change it.
        _health = getMaxHealth(itemLevel, rarity, 1.0f);
        _ramConsumed = ItemGenerator.GetRamConsumed(values, itemLevel);
        _specialProperties = values.specialProperties;

        // Copies the table's non-generic affix entries into a new typed dictionary, replacing any
        // earlier affixes.
        _affixes = new Dictionary<Affix, float>(values.affixes.Count);
        foreach (DictionaryEntry affixPair in values.affixes)
        {
            _affixes[(Affix)affixPair.Key] = (float)affixPair.Value;
        }

        // Cooldown is divided by speedRatio: a ratio of 2 turns the base 10 into 5.
        float mod = 1.0f / values.speedRatio;
        _cooldown *= mod;

        DetermineValue();
    }

    public virtual float getMinionLevel()
    {
        // Effective level is the item level plus the rarity's level bonus.
        return getItemLevel() + ItemGenerator.GetRarityILevelBonus( getRarity() );
    }

    public virtual int getMaxHealth()
    {
        return _health;
    }

    protected virtual int getMaxHealth(int itemLevel, RarityType rarity, float scale)
    {
        // Level 4 gives 50 + 40 = 90 before the rarity and caller scales apply; rounding can give
        // 0, so at least 1 is returned.
        float h = 50 + 10 * itemLevel;
        h *= ItemGenerator.GetRarityScale(rarity);
        h *= scale;
        int health = (int)Mathf.Round(h);
        health = Mathf.Max(1, health);
        return health;
    }

    public virtual int getMaxHealthFinal()
    {
        int h = getMaxHealth();
        // Flat bonus is added before the percentage, so the percent also scales it: 90 + 10 = 100,
        // at 20% becomes 120, and the result is floored at 10.
        h = (int)(h + getAffixTotal(Affix.MaxHealth));
        h = (int)(h * (1 + getAffixTotal(Affix.MaxHealthPercentage) * 0.01f));
        h = Mathf.Max(10, h); //10 health min
        return h;
    }

    public override float getMinDamage()
    {
        return _minDamage;
    }

    public virtual float getMinDamageFinal()
    {
        float flatBonus = 0;
        float percentBonus = 0;

        // Affix bonuses apply only while an inventory is attached; otherwise the raw damage passes
        // through.
        if (inventory)
        {
            flatBonus = getAffixTotal(Affix.WeaponDamageFlat);
            percentBonus = getAffixTotal(Affix.WeaponDamagePercentage) * 0.01f;
        }

        float d = (getMinDamage() + flatBonus) * (1 + percentBonus);   //Weapon Flat Damage

        //Super Crit!!!
        float critRatio = inventory ? inventory.GetCritChance(this) * 0.01f : 0;
        float critMult = inventory ? inventory.GetCritMultiplier(this) * 0.01f : 0;
        // Crit is folded in as an expected value. With d = 100, 20% chance and a 150% multiplier:
        // 100 × 0.2 × 1.5 + 100 × 0.8 = 30 + 80 = 110. Without an inventory the chance is 0 and d
        // is unchanged.
        float critDamage = d * critRatio * critMult;
        float baseDamage = d * (1 - critRatio);
        d = critDamage + baseDamage;
        d = Mathf.Round(d);

        return d;
    }

    public override float getMaxDamage()
    {
        return _maxDamage;
    }

    public virtual float getMaxDamageFinal()
    {
        float flatBonus = 0;
        float percentBonus = 0;

        if (inventory)
        {
            flatBonus = getAffixTotal(Affix.WeaponDamageFlat);
            percentBonus = getAffixTotal(Affix.WeaponDamagePercentage) * 0.01f;
        }

        // Same steps as getMinDamageFinal, starting from the max damage.
        float d = (getMaxDamage() + flatBonus) * (1 + percentBonus);   //Weapon Flat Damage

        //Super Crit!!!
        float critRatio = inventory ? inventory.GetCritChance(this) * 0.01f : 0;
        float critMult = inventory ? inventory.GetCritMultiplier(this) * 0.01f : 0;
        float critDamage = d * critRatio * critMult;
        float baseDamage = d * (1 - critRatio);
        d = critDamage + baseDamage;
        d = Mathf.Round(d);

        return d;
    }

    public override DamagePacket getDamageFinal()
    {
        float minDamage = getMinDamageFinal();
        float maxDamage = getMaxDamageFinal();
        // Float Random.Range picks a value between the final min and max.
        float thisDamage = Random.Range(minDamage, maxDamage);

        return new DamagePacket(thisDamage, PhotonViewHelper.GetViewID(Player), false, inventory.GetLevel());
    }

    public override float getDPSFinal()
    {
        float avgDamage = (getMinDamageFinal() + getMaxDamageFinal()) * 0.5f;
        // The average is halved and rounded to two decimals: final 10 and 20 give 15, then 7.5.
        float dps = avgDamage / 2;
        dps = Mathf.Round(dps * 100) / 100;
        return dps;
    }

    public override string ToolTip()
    {
        // Shows base damage and health, not the affix- and crit-adjusted final values.
        string toolTip = _name + "\n" + _rarity + " Minion Ability\n";
        toolTip += GetSpecialPropertiesTooltip();

        //----------
        toolTip += "----------\n";

        //Damage
        toolTip += "Damage: " + getMinDamage() + " - " + getMaxDamage() + "\n";

        //Health
        toolTip += "Health: " + getMaxHealth() + "\n";

        //Cooldown
        toolTip += "Cooldown: " + getCooldown() + "\n";

        //RAM
        toolTip += GetRAMToolTip();

        //Affixes Here
        toolTip += GetAffixTooltip();

        //Value
        toolTip += GetValueTooltip();

        return toolTip;
    }

    public override void TryAbility()
    {
        // One timer gates both summoning and retracting.
        if (Time.time < _nextAttackTime)
            return;

        if (_currentMinions.Count > 0) //If there are active minions, then retract
        {
            // KillAllMinions sets the next time from the cooldown, which the 1 s delay on the
            // following line then overwrites.
            KillAllMinions();
            _nextAttackTime = Time.time + 1.0f;
        } 
        else
        {
            // RAM is charged only for a summon; if it can't be paid, nothing changes, including
            // the timer.
            if (inventory.SubRAM(getRamConsumed()) == false)
                return;

            _nextAttackTime = Time.time + 5.0f; //5 seconds until able to summon again
            SpawnMinion();
        }
    }

    public virtual void RemoveThisMinion(EnemyAI thisMinion)
    {
        //When the minion dies call this method to remove themselves from the list.
        for (int i = 0; i < _currentMinions.Count; ++i)
        {
            // Removes only the first match; an unlisted unit leaves the list unchanged.
            if (_currentMinions[i] == thisMinion)
            {
                _currentMinions.RemoveAt(i);
                break;
            }
        }
        // The cooldown starts once the last unit is gone.
        if (_currentMinions.Count == 0)
            _nextAttackTime = Time.time + getCooldown();
    }

    public override bool isActive()
    {
        return (_currentMinions.Count > 0 ? true : false);
    }

    public override void Deactivate()
    {
        KillAllMinions();
    }

    public virtual void KillAllMinions()
    {
        int origMinionCount = _currentMinions.Count;

        // i never advances: each pass kills and removes the head until the list is empty.
        for (int i = 0; i < _currentMinions.Count; )
        {
            _currentMinions[i].DieNoXP();
            _currentMinions.RemoveAt(i);  //They remove themselves from the list if a proper function.
        }

        // Cooldown starts only if something was actually killed.
        if (origMinionCount != 0 && _currentMinions.Count == 0)
            _nextAttackTime = Time.time + getCooldown();
    }

    protected virtual void SpawnMinion()
    {
        EnemySpawn spawn = new EnemySpawn(_enemyToSpawn, getEffect());

        GameObject minion = null;
        RaycastHit impact = new RaycastHit();
        // Ray through the centre of the main camera's view.
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        // Layers named Sensors and EnemySensors are excluded from the hit test.
        int bitmask = ~LayerMask.GetMask("Sensors", "EnemySensors"); //Everything but player stuff.
        float DIST = 10;

        // Spawns at the first hit within 10 units, or at the point 10 units along the ray when
        // nothing is hit.
        if (Physics.Raycast(ray, out impact, DIST, bitmask))
        {
            minion = EnemySpawner.instance.SpawnThisMinion(this, impact.point, spawn);
        }
        else
        {
            Vector3 pos = ray.GetPoint(DIST);
            minion = EnemySpawner.instance.SpawnThisMinion(this, pos, spawn);
        }

        // The spawned object's EnemyAI is tracked so that retracting and death bookkeeping can
        // find it.
        EnemyAI minionAI = minion.GetComponent(typeof(EnemyAI)) as EnemyAI;
        _currentMinions.Add(minionAI);

        //April Fools
        if (inventory && inventory.HasPerk(Affix.PerkGITSfishDoubler))
        {
            minionAI.MustacheOn();
        }
    }
}

/*
 * Holds the stats of a projectile payload and rolls the laser variant by rarity. The constructor
 * first sets defaults, including an empty affixes dictionary, then overwrites name, damage and RAM
 * from the matching rarity case. Subclasses run this Common roll through base() before applying
 * their own values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

[Serializable]
public class Payload
{
    public PayloadIndex projectileType;
    public IconIndex icon;
    
    public string name;
    public int minDamage;
    public int maxDamage;
    public int ramConsumed;
    public string specialProperties;
    public LaserSoundIndex soundIndex;
    public Dictionary<Affix, float> affixes;
    public float cooldownRatio;
    public int itemLevel;

    public Payload()
        : this(RarityType.Common)
    {
    }
    public Payload(RarityType rarity)
    {
        projectileType = PayloadIndex.Laser;
        icon = IconIndex.Laser;
        name = "Debug";
        minDamage = 1;
        maxDamage = 1;
        ramConsumed = 1;
        specialProperties = string.Empty;
        soundIndex = LaserSoundIndex.Laser;
        affixes = new Dictionary<Affix, float>();
        // Damage multiplier that some subclasses apply after their rolls; a value of 1 leaves
        // damage unchanged.
        cooldownRatio = 1;
        itemLevel = 1;
        // A rarity with no case keeps the debug defaults of 1 damage and 1 RAM.
        switch (rarity)
        {
            
            case RarityType.Common:
                name = "n00b Cannon";
                // Random.Range with int bounds excludes the upper bound, so Common rolls min 1 or
                // 2, max 3 or 4 and RAM 1 or 2.
                minDamage = Random.Range(1, 3);
                maxDamage = Random.Range(3, 5);
                ramConsumed = Random.Range(1, 3);
                break;
            case RarityType.Uncommon:
                name = "Cyberlaser";
                minDamage = Random.Range(4, 7);
                maxDamage = Random.Range(8, 12);
                ramConsumed = Random.Range(3, 5);
                break;
            case RarityType.Rare:
                name = "Megalaser";
                minDamage = Random.Range(10, 14);
                maxDamage = Random.Range(14, 18);
                ramConsumed = Random.Range(5, 10);
                break;
            case RarityType.Epic:
                name = "Uberlaser";
                minDamage = Random.Range(14, 18);
                maxDamage = Random.Range(25, 32);
                ramConsumed = Random.Range(5, 15);

                break;
            case RarityType.Unique:
                name = "Ultralaser";
                minDamage = Random.Range(45, 60);
                maxDamage = Random.Range(80, 120);
                ramConsumed = Random.Range(10, 20);

                break;
        }
    }
}

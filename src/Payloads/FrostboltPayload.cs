/*
 * Defines the freezing payload. It sets a freeze property plus a name, rolled damage and rolled
 * RAM for each rarity, and keeps the base laser sound.
 */
using System;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

[Serializable]
public class FrostboltPayload : Payload
{
    public FrostboltPayload()
        : this(RarityType.Common)
    {
    }
    public FrostboltPayload(RarityType rarity)
        : base()
    {

        projectileType = PayloadIndex.Frostbolt;
        icon = IconIndex.Frostbolt;

        specialProperties = "Freezes Targets\n";
        // A rarity with no case keeps the base class's Common laser name and stats.
        switch (rarity)
        {

            case RarityType.Common:
                name = "Icebolt";
                // Equal bounds return that bound, so Common damage is always 1 to 2 and Uncommon
                // damage is always 3 to 5.
                minDamage = Random.Range(1, 1);
                maxDamage = Random.Range(2, 2);
                ramConsumed = Random.Range(2, 4);
                break;
            case RarityType.Uncommon:
                name = "Freezer";
                minDamage = Random.Range(3, 3);
                maxDamage = Random.Range(5, 5);
                ramConsumed = Random.Range(4, 6);
                break;
            case RarityType.Rare:
                name = "Ice Shard";
                // Range(6, 7) excludes 7, so Rare min is 6 and max is 7 or 8.
                minDamage = Random.Range(6, 7);
                maxDamage = Random.Range(7, 9);
                ramConsumed = Random.Range(6, 9);
                break;
            case RarityType.Epic:
                name = "Frozen Bolt";
                minDamage = Random.Range(12, 14);
                maxDamage = Random.Range(14, 18);
                ramConsumed = Random.Range(9, 15);

                break;
            case RarityType.Unique:
                name = "Ice Ice";
                minDamage = Random.Range(25, 40);
                maxDamage = Random.Range(50, 75);
                ramConsumed = Random.Range(15, 25);

                break;
        }
    }
}

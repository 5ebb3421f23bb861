/*
 * Defines the fire payload. It sets a burn property plus a name, rolled damage and rolled RAM for
 * each rarity, and keeps the base laser sound and a cooldownRatio of 1.
 */
using System;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

[Serializable]
public class FireballPayload : Payload
{
    public FireballPayload()
        : this(RarityType.Common)
    {
    }
    public FireballPayload(RarityType rarity)
        : base()
    {

        projectileType = PayloadIndex.Fireball;
        icon = IconIndex.Fireball;

        specialProperties = "Burns Targets\n";
        // A rarity with no case keeps the base class's Common laser name and stats.
        switch (rarity)
        {

            case RarityType.Common:
                name = "Fireball";
                // Upper bounds are exclusive, so Common min is 1 or 2 and max is 3 or 4, which
                // keeps max above min.
                minDamage = Random.Range(1, 3);
                maxDamage = Random.Range(3, 5);
                ramConsumed = Random.Range(2, 4);
                break;
            case RarityType.Uncommon:
                name = "Scorcher";
                minDamage = Random.Range(4, 7);
                maxDamage = Random.Range(8, 12);
                ramConsumed = Random.Range(4, 6);
                break;
            case RarityType.Rare:
                name = "Fire Bolt";
                minDamage = Random.Range(10, 14);
                maxDamage = Random.Range(14, 18);
                ramConsumed = Random.Range(6, 9);
                break;
            case RarityType.Epic:
                name = "Bola En Fuego";
                minDamage = Random.Range(14, 18);
                maxDamage = Random.Range(25, 32);
                ramConsumed = Random.Range(9, 15);

                break;
            case RarityType.Unique:
                name = "Infernoball";
                minDamage = Random.Range(45, 60);
                // Unique max lands between 80 and 119, the widest range in this switch.
                maxDamage = Random.Range(80, 120);
                ramConsumed = Random.Range(15, 25);

                break;
        }
    }
}

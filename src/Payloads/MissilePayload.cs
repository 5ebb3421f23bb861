/*
 * Defines the explosive missile payload. Each rarity gets a name plus damage and RAM rolled from
 * ranges in which the RAM range matches the minimum-damage range. The sound stays the base laser
 * sound.
 */
using System;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

[Serializable]
public class MissilePayload : Payload
{
    public MissilePayload()
        : this(RarityType.Common)
    {
    }
    public MissilePayload(RarityType rarity)
        : base()
    {

        projectileType = PayloadIndex.Missile;
        icon = IconIndex.Missile;

        specialProperties = "Causes Explosions\n";
        // A rarity with no case keeps the base class's Common laser name and stats.
        switch (rarity)
        {

            case RarityType.Common:
                name = "Cybermissile";
                // Exclusive upper bounds make Common min 5 to 9, max 10 to 14 and RAM 5 to 9.
                minDamage = Random.Range(5, 10);
                maxDamage = Random.Range(10, 15);
                ramConsumed = Random.Range(5, 10);
                break;
            case RarityType.Uncommon:
                name = "Logic Bomb";
                minDamage = Random.Range(10, 20);
                maxDamage = Random.Range(20, 30);
                ramConsumed = Random.Range(10, 20);
                break;
            case RarityType.Rare:
                name = "AMRAM";
                minDamage = Random.Range(15, 25);
                maxDamage = Random.Range(25, 35);
                ramConsumed = Random.Range(15, 25);
                break;
            case RarityType.Epic:
                name = "Big Badaboom";
                minDamage = Random.Range(20, 30);
                maxDamage = Random.Range(30, 40);
                ramConsumed = Random.Range(20, 30);

                break;
            case RarityType.Unique:
                name = "Tsar Bomba";
                minDamage = Random.Range(25, 35);
                maxDamage = Random.Range(35, 50);
                ramConsumed = Random.Range(25, 35);

                break;
        }
    }
}

/*
 * Defines the railgun payload, which shoots through everything and doubles its rolled damage
 * through a cooldownRatio of 2.
 */
using System;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

[Serializable]
public class RailgunPayload : Payload
{
    public RailgunPayload()
        : this(RarityType.Common)
    {
    }
    public RailgunPayload(RarityType rarity)
        : base()
    {

        projectileType = PayloadIndex.Railgun;
        icon = IconIndex.Railgun;
        soundIndex = LaserSoundIndex.Railgun;
        specialProperties = "Shoots through everything\n";
        // Used below as the damage multiplier.
        cooldownRatio = 2f;
        // A rarity with no case keeps the base Common laser roll, which is then doubled as well.
        switch (rarity)
        {
            
            case RarityType.Common:
                name = "Piercegun";
                minDamage = 1;
                maxDamage = Random.Range(2, 3);
                ramConsumed = Random.Range(1, 3);
                break;
            case RarityType.Uncommon:
                name = "Rodthrower";
                minDamage = 2;
                maxDamage = Random.Range(4, 6);
                ramConsumed = Random.Range(3,5);
                break;
            case RarityType.Rare:
                name = "Mass Driver";
                minDamage = 5;
                maxDamage = Random.Range(8, 15);
                ramConsumed = Random.Range(4, 8);
                break;
            case RarityType.Epic:
                this.name = "Railgun";
                minDamage = 20;
                maxDamage = Random.Range(30, 40);
                ramConsumed = Random.Range(5, 12);

                break;
            case RarityType.Unique:
                this.name = "Data Accelerator";
                minDamage = 30;
                maxDamage = Random.Range(75, 100);
                ramConsumed = Random.Range(8, 15);

                break;
        }
        // Doubles and truncates, so a Rare roll of min 5 and max 12 becomes 10 and 24.
        minDamage = (int)(minDamage * cooldownRatio);
        maxDamage = (int)(maxDamage * cooldownRatio);
    }
}

/*
 * Defines the plasma ball payload. Minimum damage is small and fixed for each rarity, while
 * maximum damage is rolled over a wide range. It sets no special properties or sound, so the base
 * empty text and laser sound remain.
 */
using System;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

[Serializable]
public class PlasmaBallPayload : Payload
{
    public PlasmaBallPayload()
        : this(RarityType.Common)
    {
    }
    public PlasmaBallPayload(RarityType rarity)
        : base()
    {

        projectileType = PayloadIndex.PlasmaBall;
        icon = IconIndex.PlasmaBall;

        // A rarity with no case keeps the base class's Common laser name and stats.
        switch (rarity)
        {

            case RarityType.Common:
                name = "Plasma Ball";
                minDamage = 1;
                maxDamage = Random.Range(3, 5);
                ramConsumed = Random.Range(1, 3);
                break;
            case RarityType.Uncommon:
                name = "Energetic Plasma Ball";
                minDamage = 2;
                maxDamage = Random.Range(10, 20);
                ramConsumed = Random.Range(3, 5);
                break;
            case RarityType.Rare:
                name = "Unstable Plasma Ball";
                minDamage = 3;
                maxDamage = Random.Range(25, 38);
                ramConsumed = Random.Range(5, 10);
                break;
            case RarityType.Epic:
                name = "Facemelting Plasma Ball";
                minDamage = 4;
                maxDamage = Random.Range(50, 66);
                ramConsumed = Random.Range(5, 15);

                break;
            case RarityType.Unique:
                name = "Superheated Plasma Ball";
                minDamage = 5;
                // Unique max rolls 150 to 299 against a min of 5.
                maxDamage = Random.Range(150, 300);
                ramConsumed = Random.Range(10, 20);

                break;
        }
    }
}

/*
 * Defines the bouncy ball payload. It keeps one name for every rarity and rolls only its maximum
 * damage and its RAM.
 */
using System;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

[Serializable]
public class BouncyBallPayload : Payload
{
    public BouncyBallPayload()
        : this(RarityType.Common)
    {
    }
    public BouncyBallPayload(RarityType rarity)
        : base()
    {

        projectileType = PayloadIndex.BouncyBall;
        icon = IconIndex.BouncyBall;
        soundIndex = LaserSoundIndex.BouncyBall;

        specialProperties = string.Empty;

        cooldownRatio = 1;

        name = "Bouncy Ball";
        // A rarity with no case keeps the base class's Common laser roll for damage and RAM.
        switch (rarity)
        {

            case RarityType.Common:
                minDamage = 1;
                // The int upper bound is exclusive, so Common max damage is 2 and RAM is 1 or 2.
                maxDamage = Random.Range(2, 3);
                ramConsumed = Random.Range(1, 3);
                break;
            case RarityType.Uncommon:
                minDamage = 2;
                maxDamage = Random.Range(4, 6);
                ramConsumed = Random.Range(3, 5);
                break;
            case RarityType.Rare:
                minDamage = 5;
                maxDamage = Random.Range(8, 15);
                ramConsumed = Random.Range(4, 8);
                break;
            case RarityType.Epic:
                minDamage = 20;
                maxDamage = Random.Range(30, 40);
                ramConsumed = Random.Range(5, 12);

                break;
            case RarityType.Unique:
                minDamage = 30;
                maxDamage = Random.Range(75, 100);
                ramConsumed = Random.Range(8, 15);

                break;
        }
        // Both affixes are added at 100 for every rarity. Add would throw on a repeated key, but
        // the base constructor starts the dictionary empty.
        affixes.Add(Affix.ChanceToRicochet, 100);
        affixes.Add(Affix.ChanceToPierce, 100);

        // With cooldownRatio 1 this leaves damage unchanged, and the cast drops any fraction.
        minDamage = (int)(minDamage * cooldownRatio);
        maxDamage = (int)(maxDamage * cooldownRatio);
    }
}

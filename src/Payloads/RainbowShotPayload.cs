/*
 * Defines the colorizing payload. Each rarity gets a name, rolled damage and RAM, and a
 * ChanceToColorize affix that rises from 20 at Common to 66 at Unique. All damage is then scaled
 * by a cooldownRatio of 1.5.
 */
using System;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

[Serializable]
public class RainbowShotPayload : Payload
{
    public RainbowShotPayload()
        : this(RarityType.Common)
    {
    }
    public RainbowShotPayload(RarityType rarity)
        : base()
    {

        projectileType = PayloadIndex.RainbowShot;
        icon = IconIndex.RainbowShot;

        specialProperties = "Chance to Colorize Targets\n";
        cooldownRatio = 1.5f;
        // Each case adds the affix exactly once. A rarity with no case keeps the base Common laser
        // roll and gets no colorize affix.
        switch (rarity)
        {

            case RarityType.Common:
                name = "Rainbow Bolt";
                // Equal bounds return that bound, so Common damage is 1 and 2 before scaling and 1
                // and 3 after.
                minDamage = Random.Range(1, 1);
                maxDamage = Random.Range(2, 2);
                ramConsumed = Random.Range(2, 4);
                affixes.Add(Affix.ChanceToColorize, 20);
                break;
            case RarityType.Uncommon:
                name = "Prism Bolt";
                minDamage = Random.Range(3, 3);
                maxDamage = Random.Range(5, 5);
                ramConsumed = Random.Range(4, 6);
                affixes.Add(Affix.ChanceToColorize, 30);
                break;
            case RarityType.Rare:
                name = "Knowedgizer";
                minDamage = Random.Range(6, 7);
                maxDamage = Random.Range(7, 9);
                ramConsumed = Random.Range(6, 9);
                affixes.Add(Affix.ChanceToColorize, 40);
                break;
            case RarityType.Epic:
                name = "Rainbow Sparkle";
                minDamage = Random.Range(12, 14);
                maxDamage = Random.Range(14, 18);
                ramConsumed = Random.Range(9, 15);
                affixes.Add(Affix.ChanceToColorize, 50);
                break;
            case RarityType.Unique:
                name = "Colorbleeder";
                minDamage = Random.Range(25, 40);
                maxDamage = Random.Range(50, 75);
                ramConsumed = Random.Range(15, 25);
                affixes.Add(Affix.ChanceToColorize, 66);
                break;
        }
        // Scales by 1.5 and truncates, so a Rare min of 6 becomes 9 and a max of 7 becomes 10.
        minDamage = (int)(minDamage * cooldownRatio);
        maxDamage = (int)(maxDamage * cooldownRatio);
    }
}

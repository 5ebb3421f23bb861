/*
 * Builds a slowing-bolt payload whose name, rolled damage and RAM cost depend on the rarity given.
 * The parameterless constructor rolls a Common one.
 */
using UnityEngine;

[System.Serializable]
public class SlowboltPayload : Payload {
	
	//DEBUG CONSTRUCTOR
	public SlowboltPayload() : this(RarityType.Common) {
	}
	
	public SlowboltPayload( RarityType rarity ) {
		projectileType = PayloadIndex.Slowbolt;
		icon = IconIndex.Frostbolt;
		
		specialProperties = "Slows Targets\n";
		
		// Integer Random.Range excludes its upper bound, so Common always gets minDamage 1 and
		// maxDamage 2 or 3. A rarity outside these five cases leaves name and stats unset here.
		switch (rarity) {
			case RarityType.Common:
				name = "Chilling Bolt";
				
				minDamage = Random.Range(1,2);
				maxDamage = Random.Range(2,4);
				ramConsumed = Random.Range(2,4);
				break;
			
			case RarityType.Uncommon:
				name = "Slowing Bolt";
				
				minDamage = Random.Range(3,6);
				maxDamage = Random.Range(6,8);
				ramConsumed = Random.Range(4,6);
				break;
				
			case RarityType.Rare:
				name = "Arctic Bolt";
				
				minDamage = Random.Range(8,12);
				maxDamage = Random.Range(12,15);
				ramConsumed = Random.Range(6,9);
				break;
				
			case RarityType.Epic:
				name = "Frostbolt";
				
				minDamage = Random.Range(14,18);
				maxDamage = Random.Range(18,22);
				ramConsumed = Random.Range(9,15);
				break;
				
			case RarityType.Unique:
				name = "Frostbite Bolt";
				
				minDamage = Random.Range(30,50);
				maxDamage = Random.Range(60,90);
				ramConsumed = Random.Range(15,25);
				break;
		}
	}
}

/*
 * Shotgun weapon that rolls random spread stats and scales a payload's damage down per pellet,
 * with accuracy capped at 80.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Shotgun : Weapon {
	
	#region Constructors
		public Shotgun() : this(RarityType.Common, new Payload()) {
		}
		
		public Shotgun( RarityType rarity, Payload payload ) {
			_rarity = rarity;
			_cooldown = Random.Range(0.5f,0.66f);
			_accuracy = Random.Range(55,75);	//This is defined "Bad Accuracy"
			_range = Random.Range(13,19);
			_projectileSpeed = 40;
			_pitch = Random.Range(0.25f, 0.5f);		//Deep!
			// Integer ranges exclude their upper bound, giving accuracy 55–74, range 13–18 and 4–7
			// pellets. The float cooldown is 0.5–0.66 inclusive.
			_projectileCount = Random.Range(4,8);
			
			// Per-pellet scaling: cooldown 0.6 with 6 pellets gives 0.5, so payload damage 10
			// becomes 5. Damage never drops below 1.
			float dpsRatio = 5 * _cooldown / _projectileCount;
			
			_projectileType = payload.projectileType;
			_icon = payload.icon;
			
			_name = payload.name;
			_minDamage = (int)Mathf.Max( 1, dpsRatio * payload.minDamage );
			_maxDamage = (int)Mathf.Max( 1, dpsRatio * payload.maxDamage );
			_ramConsumed = (int)Mathf.Max( 1, Mathf.Round( payload.ramConsumed ) );
			
			_specialProperties = payload.specialProperties;
			
			_weaponSound = payload.soundIndex;
			
			// Applied after dpsRatio, so the payload's cooldown ratio changes fire rate but not
			// damage.
			_cooldown *= payload.cooldownRatio;
			
			_affixes = payload.affixes;
			_itemLevel = payload.itemLevel;
			
			DetermineValue();
		}
	#endregion

	#region Accessors
		public override float getAccuracy() {
			float accuracy = _accuracy + inventory.GetAffixTotal( Affix.Accuracy, this );
			
			accuracy = UnityBuiltins.parseInt(accuracy);
			accuracy = Mathf.Clamp( accuracy, 0, 80 );		//Maximum 80% accuracy
			
			return accuracy;
		}
		
		protected override string getWeaponType() {
			return "Shotgun";
		}
	#endregion
}

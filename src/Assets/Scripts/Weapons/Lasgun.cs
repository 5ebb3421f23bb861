/*
 * A continuous beam weapon: TryAbility charges RAM once and spawns a laser that stays parented to
 * the weapon slot until ButtonUp or Deactivate sends it Die. The rarity constructor sets range by
 * tier, then, if an ItemValuesManager exists, picks a random Lasgun payload for name, damage, RAM
 * cost and affixes. _damageScale also serves as the cooldown and the tick rate.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Lasgun : Weapon {
	
	#region Fields
		/// <summary>
		/// Also used as the knockback multiplier sent to the beam.
		/// </summary>
		protected float _damageScale = 0.1f;
		protected GameObject _laser;
		public float TimeToActivate;
	#endregion

	#region Constructors
		public Lasgun() {
			_rarity = RarityType.Common;
			_cooldown = _damageScale;
			_accuracy = 100;
			_pitch = Random.Range(1.5f, 2f);
			_range = 15;
			_itemLevel = 1;
			
			_name = "Lasgun";
			_projectileType = PayloadIndex.LasgunLaser;
			_icon = IconIndex.Lasgun;
			
			_minDamage = 1;
			_maxDamage = 2;
			_ramConsumed = 1;
			
			_specialProperties = "";
			
			_weaponSound = LaserSoundIndex.Laser;
			
			DetermineValue();
		}
		
		public Lasgun( RarityType rarity, int itemLevel ) {
			_rarity = rarity;
			_cooldown = _damageScale;
			_accuracy = 100;
			_itemLevel = itemLevel;
			_pitch = Random.Range(1.5f, 2f);
			
			// A rarity outside these five cases leaves _range unchanged.
			switch( rarity ) {
				case RarityType.Common:
					_range = 15;
					break;
					
				case RarityType.Uncommon:
					_range = 18;
					break;
					
				case RarityType.Rare:
					_range = 21;
					break;
					
				case RarityType.Epic:
					_range = 23;
					break;
					
				case RarityType.Unique:
					_range = 25;
					break;
			}
			
			_itemLevel = itemLevel;
			
			// Without the manager, this constructor sets no name, damage or icon and does not call
			// DetermineValue.
			if( ItemValuesManager.instance ) {
				List<PayloadValues> possibleWeapons = ItemValuesManager.instance.CustomWeapons["Lasgun"] as List<PayloadValues>;
				// Integer Random.Range excludes its upper bound, so index runs from 0 to Count-1.
				int index = Random.Range(0,possibleWeapons.Count);
				
				PayloadValues chosenPayload = possibleWeapons[index];

				// names is indexed by the rarity's integer value, so it needs an entry for each
				// rarity.
				_name = chosenPayload.names[(int)rarity];
				_projectileType = chosenPayload.projectileType;
				_icon = chosenPayload.icon;
				
				_minDamage = (int)ItemGenerator.GetMinDamage( chosenPayload, itemLevel, rarity );
				_maxDamage = (int)ItemGenerator.GetMaxDamage( chosenPayload, itemLevel, rarity );
				// Keeps the damage range non-empty: a min of 5 and a max of 3 become 5 - 5.
				_maxDamage = Mathf.Max( _maxDamage, _minDamage );
				_ramConsumed = ItemGenerator.GetRamConsumed( chosenPayload, itemLevel );
				
				_specialProperties = chosenPayload.specialProperties;
				
				_weaponSound = chosenPayload.soundIndex;
				
				// Copies the payload's untyped affix table into a typed dictionary, casting each
				// key and value.
				_affixes = new Dictionary<Affix,float>( chosenPayload.affixes.Count );
				
				foreach (DictionaryEntry pair in chosenPayload.affixes) {
					_affixes[(Affix)pair.Key] = (float)pair.Value;
				}
				
				DetermineValue();
			}
		}
	#endregion
	
	#region Accessors
		public override int getProjectileType() {
			return -1;
		}
		
		public override float getDamageScale() {
			return _damageScale;
		}
		
		public virtual float getTickRate() {
			return _damageScale;
		}
		
		public override float getMinDamageFinal() {
			float damage = base.getMinDamageFinal();
			// Each AttackSpeed point adds 0.5% damage: a total of 20 gives 1 + 20 * 0.005 = 1.1,
			// so 10 damage becomes 11.
			float attackspeed = 1+inventory.GetAffixTotal(Affix.AttackSpeed,this)*0.005f;
			
			damage = damage * attackspeed;
			
			return damage;
		}
		
		public override float getMaxDamageFinal() {
			float damage = base.getMaxDamageFinal();
			float attackspeed = 1+inventory.GetAffixTotal(Affix.AttackSpeed,this)*0.005f;
			
			damage = damage * attackspeed;
			
			return damage;
		}
		
		public override float getRangeFinal() {		
			// Each WeaponRange point adds a quarter unit: range 15 with 8 points gives 17.
			return _range + 0.25f * inventory.GetAffixTotal(Affix.WeaponRange, this);
		}
		
		public override string ToolTip() {
		string message = _name + "\n" + _rarity + " " + getWeaponType() + " <color=magenta>[Weapon]</color>";	
		message += "\n----------\n";
		message += "DPS: " + getDPS() + "\n";

		message += "Damage Per Tick: " + getMinDamage() + " - " + getMaxDamage() + "\n";
		message += "Accuracy: " + _accuracy + "\n";		
		message += "Cooldown: " + getCooldown() + ", Range: " + getRange() + "\n";
		message += "RAM Per Second: " + _ramConsumed + "\n";

		message += GetSpecialPropertiesTooltip();
		message += GetAffixTooltip();
		message += GetFlavorText();
		message += GetValueTooltip();
		
		return message;
		}
	#endregion
	
	#region Mutators
		/// <summary>
		/// While a beam is already active, another press does nothing; RAM is charged only when a
		/// beam starts, and a failed SubRAM leaves the weapon inactive.
		/// </summary>
		public override void TryAbility() {
			if( _active )
				return;
			
			if( !inventory.SubRAM( getRamConsumed() ) )
				return;
				
			_active = true;	//We're firing!
			
			FireLasgun();
		}
		
		public virtual void FireLasgun() {
			
			Transform weaponSlot = Player.Find("Head/Main Camera/WeaponSlot").transform;	//Where the fx spawn	
			_laser = SpawnManager.NetworkSpawn( getPrefab(), weaponSlot.position, Camera.main.transform.rotation );
		
			// Recasts the screen-centre ray from the weapon slot so the beam points at what lies
			// under the screen centre; with no hit within 1000 units it keeps the camera rotation.
			Ray centerRay = Camera.main.ViewportPointToRay(new Vector3(.5f,.5f,0));
			centerRay.origin = weaponSlot.position;
			
			RaycastHit hit = new RaycastHit();
			
			if( Physics.Raycast( centerRay, out hit, 1000 ) ) {	//If we hit something
				_laser.transform.LookAt(hit.point);
			}
			
			// Parenting makes the beam follow the weapon; the receivers for the first three
			// messages are optional, but setLasgun requires one.
			_laser.transform.parent = weaponSlot;
			_laser.SendMessage( "setRange", getRangeFinal(), SendMessageOptions.DontRequireReceiver );
			_laser.SendMessage( "setKnockback", inventory.GetAffixTotal( Affix.Knockback, this ) * _damageScale, SendMessageOptions.DontRequireReceiver );
			_laser.SendMessage( "setDamage", getDamageFinal(), SendMessageOptions.DontRequireReceiver );
			_laser.SendMessage( "setLasgun", this );
		}
		
		public override void Deactivate() {
			// Only an active weapon tears down its beam; the reference is cleared so a later call
			// will not message a destroyed object.
			if( _active ) {
				if( _laser ) {
					_laser.SendMessage( "Die" );
					_laser = null;
				}
				_active = false;
			}
		}
		
		public override void ButtonUp() {
			Deactivate();
		}
		
		protected override string getWeaponType() {
			return "Lasgun";
		}
	#endregion
}

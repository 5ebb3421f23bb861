/*
 * Disc weapon that throws returning discs and limits how many are in flight at once. The
 * constructor sets range by rarity and, when ItemValuesManager exists, picks a random Disc entry
 * for name, damage, RAM cost, affixes and cooldown. TryAbility fires through FireProjectile while
 * under the limit. At the limit, releasing the button (ButtonUp) and pressing again recalls every
 * tracked disc instead of firing.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Disc : Weapon {
	
	#region Fields
		/// <summary>
		/// Discs fired by this weapon. Entries read as null once Unity destroys the object, so they
		/// are pruned before counting.
		/// </summary>
		List<GameObject> _discsInFlight = new List<GameObject>();
		/// <summary>
		/// Set by ButtonUp and cleared after a recall or a shot. It turns the next press at the
		/// disc limit into a recall.
		/// </summary>
		private bool _doneButtonUp = false;
	#endregion

	#region Constructors
		public Disc() : this(RarityType.Common, 1) {
		}
		
		public Disc( RarityType rarity, int itemLevel ) {
			_rarity = rarity;
			_projectileSpeed = 45;
			_itemLevel = itemLevel;
			
			switch( rarity ) {
				case RarityType.Common:
					_range = 15;
					break;
					
				case RarityType.Uncommon:
					_range = 17;
					break;
					
				case RarityType.Rare:
					_range = 19;
					break;
					
				case RarityType.Epic:
					_range = 22;
					break;
					
				case RarityType.Unique:
					_range = 24;
					break;
			}
			
			_cooldown = 0.5f;
			_itemLevel = itemLevel;
			
			if( ItemValuesManager.instance ) {
				List<PayloadValues> possibleWeapons = ItemValuesManager.instance.CustomWeapons["Disc"] as List<PayloadValues>;
				int index = Random.Range(0,possibleWeapons.Count);
				
				PayloadValues chosenPayload = possibleWeapons[index];
				
				_name = chosenPayload.names[(int)rarity];
				_projectileType = chosenPayload.projectileType;
				_icon = chosenPayload.icon;
				
				_minDamage = (int)ItemGenerator.GetMinDamage( chosenPayload, itemLevel, rarity );
				_maxDamage = (int)ItemGenerator.GetMaxDamage( chosenPayload, itemLevel, rarity );
				_ramConsumed = ItemGenerator.GetRamConsumed( chosenPayload, itemLevel );
				
				_specialProperties = chosenPayload.specialProperties;
				
				_weaponSound = chosenPayload.soundIndex;
				
				_affixes = new Dictionary<Affix,float>( chosenPayload.affixes.Count );
				
				foreach (DictionaryEntry pair in chosenPayload.affixes) {
					_affixes[(Affix)pair.Key] = (float)pair.Value;
				}
				
				_cooldown = 0.5f;
				// A speedRatio of 2 halves the 0.5s base cooldown to 0.25s, so higher ratios fire
				// faster.
				float ratio = 1/chosenPayload.speedRatio;
				_cooldown *= ratio;
				
				DetermineValue();
			}
			
		}
	#endregion

	#region Accessors
		public override int getProjectileType() {
			return -1;
		}
		
		protected override string getWeaponType() {
			return "Disc";
		}
	#endregion

	#region Mutators
		public override void TryAbility() {
			RemoveDeadDiscs();
			int maxNum = MaximumDiscs();
			
			// While the button is still held after reaching the limit, repeated calls do nothing.
			// For example, with a limit of 1, holding after the first throw fires no second disc.
			if( _discsInFlight.Count >= maxNum && !_doneButtonUp ) {	//If max disc on screen
				return;												//Don't fire more
			}
			
			if( _discsInFlight.Count == maxNum && _doneButtonUp ) {
				for( int i = 0; i < _discsInFlight.Count; i++ ) {
					if( _discsInFlight[i] )
						_discsInFlight[i].SendMessage("ReturnToOriginator", SendMessageOptions.DontRequireReceiver);
				}
				_doneButtonUp = false;
				return;
			}
			
			// SubRAM is only evaluated once the cooldown has passed, so presses during cooldown
			// spend no RAM.
			if( Time.time > _nextAttackTime && inventory.SubRAM( getRamConsumed() ) ) {
				_nextAttackTime = Time.time + (getCooldownFinal());
			}
			else {
				return;
			}

			_doneButtonUp = false;
			
			SoundManager.Play( PrefabContainer.instance.getLaserSound(), pitchVariance(), 0.75f );
			FireProjectile();
		}
		
		public override void ButtonUp() {
			_doneButtonUp = true;
		}
		
		private void RemoveDeadDiscs() {
			for( int i = 0; i < _discsInFlight.Count; i++ ) {
				if( _discsInFlight[i] == null ) {
					// Stepping i back after RemoveAt keeps the element shifted into slot i from
					// being skipped.
					_discsInFlight.RemoveAt(i);
					i--;
				}
			}
		}
		
		private int MaximumDiscs() {
			// One disc without the perk; with it, the perk value truncated to an int.
			if( !inventory.HasPerk( Affix.PerkMoreDiscs ) )
				return 1;
			
			return (int)ItemGenerator.GetPerkValue( Affix.PerkMoreDiscs );
		}
		
		protected override GameObject FireProjectile() {
			RemoveDeadDiscs();

			Vector3 targetLocation = Camera.main.transform.position + Camera.main.transform.forward * getRangeFinal();

			RaycastHit hit = new RaycastHit();
			// Complementing the combined bits gives a mask of every layer except the two sensor
			// layers and projectiles, so the aim ray passes through them.
			int layerMask = ~((1 << LayerMask.NameToLayer("Sensors")) | (1 << LayerMask.NameToLayer("EnemySensors")) | (1 << LayerMask.NameToLayer("Projectiles")));
			// The ray is one unit shorter than the range so that a target placed one unit past the
			// hit never lies beyond getRangeFinal().
			if( Physics.Raycast( Camera.main.transform.position, Camera.main.transform.forward, out hit, getRangeFinal()-1, layerMask ) ) {	//If we hit something
				targetLocation = hit.point + (1f*Camera.main.transform.forward);	//Set target location about 1m from the thing we hit
			}

			AffixPacket aPacket = new AffixPacket(inventory.GetAffixTotal( Affix.ChanceToColorize, this ),
												  inventory.GetAffixTotal( Affix.ChanceToPierce, this ),
												  inventory.GetAffixTotal( Affix.ChanceToRicochet, this ),
												  inventory.GetAffixTotal( Affix.Drunk, this ),
												  inventory.GetAffixTotal( Affix.Homing, this ) );
				
			Transform weaponSlot = Player.Find("Head/Main Camera/WeaponSlot").transform;		//Where the fx spawn

			DamagePacket damage = getDamageFinal();
            GameObject laser = inventory.projectileManager.SpawnProjectileMaster(damage.Originator, (int)_projectileType, weaponSlot.position, Camera.main.transform.rotation, getProjectileSpeed(), aPacket);     //Create the laser object
			laser.transform.LookAt(targetLocation);														//Point it toward the target coordinates
			laser.transform.parent = GameObject.Find("Temporary Objects").transform;
					
			_discsInFlight.Add( laser );
			Transform lasercol = laser.transform.FindChild("Collider");
			if( lasercol )
				Physics.IgnoreCollision( lasercol.GetComponent(typeof(Collider)) as Collider, Player.GetComponent(typeof(Collider)) as Collider );
			
			// GetLastIndex is read right after SpawnProjectileMaster, so it refers to the disc
			// just spawned only if no other projectile is spawned in between.
			inventory.projectileManager.SetupDiscMaster( inventory.projectileManager.GetLastIndex(), targetLocation, inventory.GetViewID(), Camera.main.transform.up );
			
			DiscManager dm = laser.GetComponent(typeof(DiscManager)) as DiscManager;
			// RAM cost and knockback are split evenly across getProjectileCount() projectiles.
			dm.setRamConsumed( getRamConsumed() / getProjectileCount() );
			dm.setRange( getRangeFinal() );
			dm.setKnockback( inventory.GetAffixTotal( Affix.Knockback, this ) / getProjectileCount() );
			dm.setDamage( damage );
			
			return laser;
		}
	#endregion
}

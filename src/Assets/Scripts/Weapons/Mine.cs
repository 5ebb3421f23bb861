/*
 * Mine weapon that drops networked mines at the player's position and tracks up to six at once.
 * Each paid TryAbility explodes the oldest mine when six are out, then spawns a new one and
 * configures its MineManager with damage, color and RAM cost. The _currentMines list blocks
 * unequipping while any mine remains. Deactivate detonates every tracked mine.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Mine : Weapon {
	
	#region Fields		
		protected string _minePrefab;
		private int _maxMines = 6;
		/// <summary>
		/// Mines in spawn order, oldest at index 0. Destroyed ones read as null until
		/// RemoveDeadMines runs.
		/// </summary>
		private List<GameObject> _currentMines;
	#endregion

	#region Constructors
		public Mine() {
			_currentMines = new List<GameObject>();
			_rarity = RarityType.Common;
			_icon = IconIndex.Mine;
			
			// Without an AbilityContainer the default constructor falls back to the "mine" prefab
			// name. The rarity constructor has no such fallback.
			if( AbilityContainer.instance )
				_minePrefab = AbilityContainer.instance.getAbilityParticle(2);
			else
				_minePrefab = "mine";
				
			_cooldown = 0.5f;
			
			_itemLevel = 1;
			
			_minDamage = 5;
			_maxDamage = 10;
			_ramConsumed = 1;
		}
		
		public Mine( RarityType rarity, int itemLevel ) {
			_currentMines = new List<GameObject>();
			_rarity = rarity;
			_icon = IconIndex.Mine;
			_minePrefab = AbilityContainer.instance.getAbilityParticle(2);
			_cooldown = 0.5f;
			_itemLevel = itemLevel;
			
			if( ItemValuesManager.instance ) {
				List<PayloadValues> possibleWeapons = ItemValuesManager.instance.CustomWeapons["Mine"] as List<PayloadValues>;
				int index = Random.Range(0,possibleWeapons.Count);
				
				PayloadValues chosenPayload = possibleWeapons[index];
				
				_icon = chosenPayload.icon;
				
				_name = chosenPayload.names[(int)rarity];
				
				_minDamage = (int)ItemGenerator.GetMinDamage( chosenPayload, itemLevel, rarity );
				_maxDamage = (int)ItemGenerator.GetMaxDamage( chosenPayload, itemLevel, rarity );
				_ramConsumed = ItemGenerator.GetRamConsumed( chosenPayload, itemLevel );
				
				_specialProperties = chosenPayload.specialProperties;
				
				_weaponSound = chosenPayload.soundIndex;
				
				_affixes = new Dictionary<Affix,float>( chosenPayload.affixes.Count );
				
				foreach (DictionaryEntry pair in chosenPayload.affixes) {
					_affixes[(Affix)pair.Key] = (float)pair.Value;
				}
				
				// The 0.5s cooldown is divided by the payload's speedRatio, so a ratio of 2 gives
				// 0.25s.
				float ratio = 1/chosenPayload.speedRatio;
				_cooldown *= ratio;
				
				DetermineValue();
			}
		}
	#endregion

	#region Mutators
		public override void TryAbility() {
			// Pruning happens only after a placement is paid for, so a press during cooldown or
			// without enough RAM leaves the list untouched.
			if( Time.time > _nextAttackTime && inventory.SubRAM( getRamConsumed() ) )
				_nextAttackTime = Time.time + getCooldown();
			else
				return;
				
			RemoveDeadMines();
		
			// Removing the oldest before spawning keeps at most _maxMines (six) tracked, so a
			// seventh drop detonates the first.
			if( _currentMines.Count >= _maxMines ) {
				_currentMines[0].SendMessage("Explode", SendMessageOptions.DontRequireReceiver); //Explode the oldest mine
				_currentMines.RemoveAt(0);
			}
		
			Vector3 location = Player.transform.position;
			GameObject mine = SpawnManager.NetworkSpawn( _minePrefab, location, Quaternion.identity );
			_currentMines.Add(mine);
			mine.transform.parent = GameObject.Find("Temporary Objects").transform;
			
			MineManager mm = mine.GetComponent(typeof(MineManager)) as MineManager;
			
            mm.SetupMine( getDamageFinal(), inventory.GetColor(), 10, getRamConsumed() );
			// Gives the mine a reference back to this weapon.
			mm.SetMineItem( this );
			
			Transform minecol = mine.transform.FindChild("Cube");
			
			if( minecol )
				Physics.IgnoreCollision( minecol.GetComponent(typeof(Collider)) as Collider, Player.GetComponent(typeof(Collider)) as Collider );
			
			if( inventory.HasPerk( Affix.PerkMineMovementSpeed ) ) {				
				// The perk grants a temporary sprint buff on every placement. Its strength comes
				// from the perk value, paired with a zero-damage packet.
				BuffPacket packet = new BuffPacket( BuffEnum.TempSprinting, new DamagePacket(0,-1), ItemGenerator.GetPerkValue( Affix.PerkMineMovementSpeed ) );															
				BuffManager manager = inventory.GetBuffManager();
				manager.AddBuff( packet );
			}
		}
		
		public override bool canUnequip() {
			RemoveDeadMines();
			
			// Unequipping is allowed only when no live mine remains.
			return _currentMines.Count < 1;
		}
		
		private void RemoveDeadMines() {
			for( int i = 0; i < _currentMines.Count; i++ ) {
				if( _currentMines[i] == null ) {
					_currentMines.RemoveAt(i);
					i--;
				}
			}
		}
		
		public virtual void RemoveThisMine( GameObject thisMine ) {
			for( int i = 0; i < _currentMines.Count; i++ ) {
				if( _currentMines[i] == thisMine ) {
					_currentMines.RemoveAt(i);
					// Only the first matching entry is removed.
					break;
				}
			}
		}
		
		public override void Deactivate() {
			//Explode all of your mines
			for( int i = 0; i < _currentMines.Count; i++ ) {
				// Explode is sent with DontRequireReceiver, so an object without that handler is
				// passed over without error.
				_currentMines[i].SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		public override int getProjectileType() {
			return -1;
		}
		
		public override string ToolTip() {
		string message = _name + "\n" + _rarity + " Explosive <color=magenta>Mine</color>\n";	
		message += "----------\n";
		message += "DPS: " + getDPS() + "\n";
		message += "Damage: " + getMinDamage() + " - " + getMaxDamage() + "\n";
		message += "Cooldown: " + getCooldown() + "\n";

		message += GetRAMToolTip();
		message += GetSpecialPropertiesTooltip();			
		if( _currentMines.Count >= 1 )
			message += "<color=red>Can't Unequip: Mines out!</color>\n";
			
		message += GetAffixTooltip();
		message += "What was that clicking sound?\n";
		message += GetValueTooltip();
		
		return message;
		}
	#endregion
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Dodgeball : Weapon
{
	/// <summary>
	/// Holds the last ball thrown. Unity's null check treats a destroyed object as false, so once
	/// the ball is gone TryAbility can throw again.
	/// </summary>
	private GameObject _ballInFlight;

	/// <summary>
	/// Set only by ButtonUp. A recall needs a release after the throw, so the press that threw the
	/// ball can't also call it back.
	/// </summary>
	private bool _doneButtonUp = false;

	public Dodgeball() : this(1)
	{
	}

	public Dodgeball(int itemLevel)
	{
		_rarity = RarityType.Unique;
		_projectileSpeed = 45;
		_itemLevel = itemLevel;
		_range = 24f;

		_cooldown = 0.5f;
		_itemLevel = itemLevel;

		// no values manager, can't do anything else.
		if (!ItemValuesManager.instance)
		{
			_name = "Dodgeball";
			_projectileType = PayloadIndex.Dodgeball;
			_icon = IconIndex.PlasmaBall;
			DetermineValue();
			return;
		}
		
		var weapons = ItemValuesManager.instance.CustomUniqueWeapons["Dodgeball"] as List<PayloadValues>;
		// The int overload of Random.Range excludes its upper bound, so this picks any index. An
		// empty list throws on the next line.
		var r = Random.Range(0, weapons.Count);

		PayloadValues weapon = weapons[r];

		// Basic weapon info
		_name = weapon.names[(int)_rarity];
		_projectileType = weapon.projectileType;
		_icon = weapon.icon;

		_minDamage = (int)ItemGenerator.GetMinDamage(weapon, itemLevel, _rarity);
		_maxDamage = (int)ItemGenerator.GetMaxDamage(weapon, itemLevel, _rarity);

		_ramConsumed = ItemGenerator.GetRamConsumed(weapon, itemLevel);
		_specialProperties = weapon.specialProperties;
		_weaponSound = weapon.soundIndex;

		// Affix additions from the weapon
		_affixes = new Dictionary<Affix, float>();
		foreach (DictionaryEntry entry in weapon.affixes)
		{
			_affixes[(Affix)entry.Key] = System.Convert.ToSingle(entry.Value);
		}
		_cooldown = 0.5f;

		// 1/ ( 1/cooldown ) = base cooldown
		// base_cooldown ( 1/speedratio ) = final

		//SO:
		// 1 / ( 1 / cooldown * speedratio )

		float cooldownScalar = 1f / weapon.speedRatio;

		// Example: with speedRatio 2 the 0.5 base becomes 0.25.
		_cooldown *= cooldownScalar;

		DetermineValue();
		
	}

	protected override string getWeaponType()
	{
		return "Dodgeball";
	}

	/// <summary>
	/// Three states. Ball out and button still held: do nothing. Ball out and button released:
	/// recall it. No ball: fire as usual.
	/// </summary>
	public override void TryAbility()
	{
		// If we already have a ball, and we didn't see the button come up
		// do everything normally.
		if (_ballInFlight && !_doneButtonUp) {
			return;
		}
		
		// if we already have a ball in flight, then we're trying to return it
		if (_ballInFlight && _doneButtonUp) {
			_ballInFlight.SendMessage("Return", SendMessageOptions.DontRequireReceiver);
			
			// prevent it from getting its own Return message
			_nextAttackTime = Time.time + getCooldownFinal() * 4f;
			// Another release is needed before the next recall. With a final cooldown of 0.5 the
			// lockout set above is 2 s.
			_doneButtonUp = false;
			return;
		}
		
		// If we don't have enough resources to fire, just bail
		if (Time.time <= _nextAttackTime || !inventory.SubRAM(getRamConsumed()))
		{
			// The || short-circuits, so RAM is only spent once the cooldown has passed.
			return;
		}
		else
		{
			_nextAttackTime = Time.time + getCooldownFinal();
		}

		// Clear any earlier release so that holding this press doesn't recall the new ball.
		_doneButtonUp = false;
		SoundManager.Play(PrefabContainer.instance.getLaserSound(), pitchVariance(), 0.75f);
		FireProjectile();
	}

	public override void ButtonUp()
	{
		_doneButtonUp = true;
	}

	//this happens to be in base.FireProjectile(), but we need to keep track of the ball in flight, so re-implementing
	protected override GameObject FireProjectile()
	{
		Transform weaponSlot = Player.Find("Head/Main Camera/WeaponSlot").transform;
		GameObject instance = SpawnManager.NetworkSpawn(getPrefab(), weaponSlot.position, Camera.main.transform.rotation);
		instance.transform.parent = GameObject.Find("Temporary Objects").transform;

		DodgeballManager manager = (DodgeballManager)instance.GetComponent(typeof(DodgeballManager));

		_ballInFlight = instance;

		//set the values of it
		manager.setRamConsumed(getRamConsumed() / getProjectileCount());
		manager.setRange(getRangeFinal());
		manager.setSpeed(getProjectileSpeed());
		manager.setKnockback(inventory.GetAffixTotal(Affix.Knockback, this) / getProjectileCount());
		manager.setDamage(getDamageFinal());
		
		// Always null. TryAbility ignores the result and the ball is tracked through
		// _ballInFlight.
		return null;
	}

}

/*
 * Models a projectile weapon item, keeping base stats apart from final stats that add affixes,
 * perks and inventory effects. The payload constructor rolls cooldown and accuracy, scales the
 * payload's damage and RAM cost by the rolled cooldown, then prices the item. When the weapon
 * fires, TryAbility checks the cooldown and pays the RAM cost, then calls FireProjectile once per
 * projectile. Each call builds a fresh damage packet and configures the spawned projectile's
 * LaserManager. The tooltip and the item value use base figures, and the final figures need the
 * inventory for affix totals, crit and aim.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Boo.Lang;
using UnityScript.Lang;

using Object = UnityEngine.Object;
using Array = System.Array;
using String = System.String;
using Random = UnityEngine.Random;

[JsonObject(MemberSerialization.OptIn)]
[Serializable]
public class Weapon : Item
{
	[JsonProperty("MinDamage")] protected int _minDamage;
	[JsonProperty("MaxDamage")] protected int _maxDamage;
	[JsonProperty("ProjectileType")] protected PayloadIndex _projectileType;
	[JsonProperty("Prefab")] protected string _prefab;
	[JsonProperty("ProjectileSpeed")] protected float _projectileSpeed;
	[JsonProperty("Range")] protected float _range;
	[JsonProperty("Accuracy")] protected int _accuracy;
	[JsonProperty("ProjectileCount")] protected int _projectileCount;
	[JsonProperty("Pitch")] protected float _pitch;
	[JsonProperty("WeaponSound")] protected LaserSoundIndex _weaponSound;

	
	/// <summary>
	/// Guards the shared default assignments so they are applied only once per instance.
	/// </summary>
	private bool _defaultsSet;
		
	public Weapon ()
	{
		if (!_defaultsSet) {
	
			_minDamage = 1;
			_maxDamage = 1;
			_projectileSpeed = 40;
			_range = 30;
			_accuracy = 100;
			_projectileCount = 1;
			_pitch = Random.Range(0.75f, 1.25f);
			_weaponSound = LaserSoundIndex.Laser;
			_defaultsSet = true;
		}
		new Weapon(RarityType.Common, new Payload());
	}
	
	public Weapon (RarityType rarity, Payload payload)
	{
		if (!_defaultsSet) {
	
			_minDamage = 1;
			_maxDamage = 1;
			_projectileSpeed = 40;
			_range = 30;
			_accuracy = 100;
			_projectileCount = 1;
			_pitch = Random.Range(0.75f, 1.25f);
			_weaponSound = LaserSoundIndex.Laser;
			_defaultsSet = true;
		}
		_rarity = rarity;

		_cooldown = Random.Range(0.2f, 0.3f);
		_accuracy = Random.Range (85, 93);

		_projectileType = payload.projectileType;
		_icon = payload.icon;

		_name = payload.name;

		// Damage scales with the rolled cooldown before cooldownRatio is applied, so slower rolls
		// hit harder. A cooldown of 0.25 gives a modifier of 1.25, which turns a payload minimum
		// of 8 into 10.
		float damageModifier = 5f * _cooldown;
		_minDamage = (int)Mathf.Max (1f, damageModifier * payload.minDamage);
		_maxDamage = (int)Mathf.Max (1f, damageModifier * payload.maxDamage);
		// The RAM cost is 75% of the payload cost, rounded and at least 1; a payload cost of 5
		// gives round(3.75) = 4.
		_ramConsumed = (int)Mathf.Max(1f, Mathf.Round(payload.ramConsumed * 0.75f));

		_specialProperties = payload.specialProperties;
		_weaponSound = payload.soundIndex;
			
		_cooldown *= payload.cooldownRatio;




		_affixes = payload.affixes;
		_itemLevel = payload.itemLevel;
		DetermineValue ();
	}

	public override float getAffix (Affix affix)
	{
		float value = base.getAffix (affix);

		// With the DrunkenMaster perk, Drunk gains the perk value and ChanceToRicochet gains four
		// times that value.
		if (inventory && inventory.HasPerk(Affix.PerkDrunkenMaster) && affix == Affix.Drunk)
			value += ItemGenerator.GetPerkValue(Affix.PerkDrunkenMaster);
		if (inventory && inventory.HasPerk(Affix.PerkDrunkenMaster) && affix == Affix.ChanceToRicochet)
			value += ItemGenerator.GetPerkValue(Affix.PerkDrunkenMaster) * 4;

		return value;
	}

	public override int getRamConsumed ()
	{
		return _ramConsumed;
	}

	public virtual int getRange()
	{
		return (int)_range;
	}

	public override float getRangeFinal()
	{
		return _range + getAffixTotal(Affix.WeaponRange);
	}

	public override float getProjectileSpeed ()
	{
		return _projectileSpeed;
	}
	
	public override int getProjectileCount ()
	{
		return _projectileCount;
	}

	public override DamagePacket getDamageFinal ()
	{
		float damage = getMinDamageFinal();
		float maxDamageFinal = getMaxDamageFinal();
		
		damage = Random.Range(damage, maxDamageFinal);
		
		
		//crits
		bool crit = false;
		
		if (isCrit())
		{
			crit = true;
			float multiplier = inventory.GetCritMultiplier(this) / 100f;
			damage *= multiplier;
		}
		

		return new DamagePacket(damage, PhotonViewHelper.GetViewID(Player), crit, inventory.GetLevel());
	}
	
	public override float getMinDamage() //base damage
	{
		return _minDamage;
	}

	public virtual float getMinDamageFinal() //this is the stat that's actually used for the weapon DPS
	{
		float flatDamage = 0;
		float percentage = 0;
		
		if (inventory)
		{
			// Flat affix damage is split across projectiles, so multi-shot weapons don't multiply
			// it. For example, a minimum of 10 with 6 flat damage, 3 projectiles and 50% gives (10
			// + 2) × 1.5 = 18.
			flatDamage = getAffixTotal(Affix.WeaponDamageFlat) / getProjectileCount();
			percentage = getAffixTotal(Affix.WeaponDamagePercentage) * 0.01f;
		}

		return (getMinDamage() + flatDamage * getDamageScale()) * (1 + percentage);
	}
	
	public override float getMaxDamage() //base damage
	{
		return _maxDamage;
	}
	
	public virtual float getMaxDamageFinal() //this is the stat that's actually used for the weapon DPS
	{
		float flatDamage = 0;
		float percentage = 0;
		
		if (inventory)
		{
			flatDamage = getAffixTotal(Affix.WeaponDamageFlat) / getProjectileCount();
			percentage = getAffixTotal(Affix.WeaponDamagePercentage) * 0.01f;
		}

		return (getMaxDamage() + flatDamage * getDamageScale()) * (1 + percentage); //See Lasgun.cs for why the weapon damage is getting lowered like this
	}

	public virtual float getDamageScale () //this is to stop mega annoying lasers
	{
		return 1f;
	}

	public override int getProjectileType ()
	{
		return (int)_projectileType;
	}

	public virtual string getPrefab()
	{
		if (String.IsNullOrEmpty(_prefab))
			_prefab = PrefabContainer.instance.getPayload(_projectileType);

		return _prefab;
	}

	public override float getDPS ()
	{
		// Uses base damage and the base cooldown, with no affixes or crits; it feeds
		// DetermineValue and the tooltip.
		float damage = (getMinDamage() + getMaxDamage())*0.5f;

		damage *= getProjectileCount();

		float dps = damage / getCooldown();
		
		dps = Mathf.Round (dps * 100f)/100f;
		
		return dps;
	}

	public override float getDPSFinal ()
	{
		float damage = (getMinDamageFinal() + getMaxDamageFinal())*0.5f;

		damage *= getProjectileCount();
		float dps = damage / getCooldownFinal();
		float cc = inventory.GetCritChance(this) * 0.01f;
		float cd = inventory.GetCritMultiplier(this) * 0.01f;
		// Crit and non-crit DPS are blended by crit chance. At 100 DPS, a 20% crit chance and a
		// 200% multiplier give 40 + 80 = 120.
		float critsDPS = (dps * cc) * cd;
		float remainingDPS = dps * (1 - cc);
		
		dps = critsDPS + remainingDPS;
		dps = Mathf.Round (dps * 100f)/100f;
		
		
		
		return dps;
	}

	public override float getCooldownFinal ()
	{
		// Without an inventory the minimum cooldown of 0.1 is returned.
		if (!inventory)
			return 0.1f;
		
		float inventory_speed_multiplier = 1 + getAffixTotal(Affix.AttackSpeed) * 0.01f;
		
		//cooldown is attack speed, inverted
		//so faster shooting weapons have a lower cooldown
		float fireRate = 1 / _cooldown;
		// Attack speed multiplies the fire rate, not the cooldown. A cooldown of 0.25 with 25%
		// attack speed gives a rate of 4 × 1.25 = 5, so 0.2, rounded to hundredths and floored at
		// 0.1.
		float cooldown = 1 / (fireRate * inventory_speed_multiplier);
		cooldown = Mathf.Round(cooldown * 100f) / 100f;
		cooldown = Mathf.Max(0.1f, cooldown);
		return cooldown;
	}

	public virtual float getAccuracy()
	{
		float accuracy = _accuracy + getAffixTotal(Affix.Accuracy);

		// The accuracy is cut to a whole number before being clamped to 0–100.
		accuracy = UnityBuiltins.parseInt(accuracy);
		accuracy = Mathf.Clamp(accuracy, 0, 100);

		return accuracy;
	}

	public override void DetermineValue ()
	{
		base.DetermineValue ();
		// The item's value grows by twice its base DPS.
		_value = (int)(_value + 2 * getDPS());
	}

	public override string ToolTip ()
	{
		string toolTip = _name + "\n" + _rarity + " " + getWeaponType() + " <color=magenta>[Weapon]</color>";

		toolTip += "\n----------\n";
		toolTip += "DPS: " + getDPS() + "\n";

		toolTip += "Damage: ";

		if (getProjectileCount () > 1)
			toolTip += "(";

		toolTip += getMinDamage() + " - " + getMaxDamage();

		if (getProjectileCount () > 1)
			toolTip +=  ")x" + getProjectileCount ();

		toolTip += "\n";

		// This shows the rolled base accuracy without affixes.
		toolTip += "Accuracy: " + _accuracy + "\n";

		toolTip += "Cooldown: " + getCooldown() + ", Range: " + getRange() + "\n";
		toolTip += GetRAMToolTip();
		
		toolTip += GetSpecialPropertiesTooltip();

		toolTip += GetAffixTooltip();

		toolTip += GetFlavorText ();

		toolTip += GetValueTooltip();
		return toolTip;
	}

	public virtual string GetFlavorText()
	{
		return string.Empty;
	}

	protected virtual string getWeaponType ()
	{
		return "Machinegun";
	}
	
	protected virtual float pitchVariance ()
	{
		return Random.Range (_pitch * 0.8f, _pitch * 1.2f);
	}

	public override void TryAbility() //Primary Attack
	{
		// A failed RAM payment or an active cooldown aborts the attack; the next attack time is
		// set only after RAM is paid.
		if (Time.time < _nextAttackTime || !inventory.SubRAM(getRamConsumed()))
			return;

		_nextAttackTime = Time.time + getCooldownFinal();

		for(int i = 0; i < getProjectileCount(); i++)
		{

			
			// The sound plays once per trigger, not once per projectile.
			if(i == 0)
			{
				SoundManager.Play(PrefabContainer.instance.getLaserSound(_weaponSound), pitchVariance(), 0.75f);
				
			}
			
			FireProjectile();
		}

		//Kick the camera to give the weapon a hard feel
		const float MAX_CD_KICK = 1.5f;

		// The camera kick equals the final cooldown, capped at 1.5, so slow weapons kick harder.
		float shakeAmount = Mathf.Min(MAX_CD_KICK, getCooldownFinal());

		CameraShakeManager.instance.Kick(shakeAmount);
		

	}

	protected virtual GameObject FireProjectile()
	{
		// Each missing accuracy point adds 0.225° of spread on both pitch and yaw; 90 accuracy
		// gives up to ±2.25°.
		float accuracy = (100 - getAccuracy()) * 0.225f;

		Quaternion projectileRotation = Quaternion.Euler(Random.Range(-accuracy, accuracy), Random.Range(-accuracy, accuracy),0);
		int projectileType = (int)_projectileType;

		AffixPacket affixPack = new AffixPacket(getAffixTotal(Affix.ChanceToColorize), getAffixTotal(Affix.ChanceToPierce), getAffixTotal(Affix.ChanceToRicochet), getAffixTotal(Affix.Drunk), getAffixTotal(Affix.Homing));

		DamagePacket damagePacket = getDamageFinal();

		GameObject projectile = inventory.projectileManager.SpawnProjectileMaster(damagePacket.Originator, projectileType, inventory.GetAim().origin, Camera.main.transform.rotation * projectileRotation, getProjectileSpeed(), affixPack);
	
		//parent the spawned projectile to the temporary objects list
		projectile.transform.parent = GameObject.Find("Temporary Objects").transform;
		
		// RAM cost and knockback are divided among the projectiles so that one trigger totals the
		// weapon's figures.
		float ramConsumed =  1f * getRamConsumed() / getProjectileCount();

		LaserManager s = (LaserManager)projectile.GetComponent(typeof(LaserManager));

		if (!s)
		{
			Debug.Log("Error! Projectile " + projectile + " has no lasermanager!");
			// The projectile has already been spawned and parented at this point; the null return
			// only tells the caller that it was not configured.
			return null;
		}

		s.setRamConsumed(ramConsumed);
		s.setRange(getRangeFinal());
		s.setKnockback(getAffixTotal(Affix.Knockback)/this.getProjectileCount());

		s.setDamage(damagePacket);

		return projectile;
	}


}

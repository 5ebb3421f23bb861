/*
 * Builds random loot items and provides the text, values and icons used to show their affixes and
 * perks. CreateItem settles a rarity, either the requested one or one rolled by RandomRarity from
 * magic find and then held to the requested band, and picks a category by weight. It then hands
 * off to CreateWeapon, CreateIcebreaker, CreateMinion or CreateMod. Each of these weights its
 * subtypes by how many definitions ItemValuesManager holds, swaps a Unique roll for a named unique
 * class or drops it to Epic, and calls setAffixes on whatever object it keeps. Payload damage and
 * RAM come from GetAverageDamage, GetMinDamage, GetMaxDamage and GetRamConsumed. The two static
 * affix pools are filled lazily on the first getAffixes call and are shared by every caller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class ItemGenerator
{
	/// <summary>
	/// Set only after both pools are filled, so the Setup methods run once and later calls reuse
	/// the lists.
	/// </summary>
	[NonSerialized]
	static bool HasRunSetup;

	// What each item type can have
	[NonSerialized]
	static List<Affix> WeaponAffixes = new List<Affix>();
	/// <summary>
	/// Pool handed out for any item that is not a Weapon; empty until the first getAffixes call
	/// fills it.
	/// </summary>
	[NonSerialized]
	static List<Affix> OtherAffixes = new List<Affix>();

	/// <summary>
	/// Convenience overload that allows all four categories.
	/// </summary>
	public static Item CreateItem( RarityType rarity, float magicFind, int itemLevel )
	{
		return CreateItem( true, true, true, true, rarity, magicFind, itemLevel );
	}

	// Create a random item
	public static Item CreateItem( bool CreateWeapons, bool CreateIcebreakers, bool CreateMinions, bool CreateMods, RarityType rarity, float magicFind, int itemLevel )
	{
		// Levels below 1 are raised to 1, so 0 or -5 both become 1 before any stat scaling.
		itemLevel = Mathf.Max( 1, itemLevel );
		// Figure out what kind of item we should make
		float[] values = new float[]{ 0, 0, 0, 0 };
		// These are relative weights for Randomizer.Choose. With every category enabled, weapons
		// get 1 against 0.33 for icebreakers and 0.5 each for minions and mods. A disabled
		// category keeps weight 0.
		if ( CreateWeapons )		values[0] = 1;
		if ( CreateIcebreakers )	values[1] = 0.33f;
		if ( CreateMinions )		values[2] = 0.5f;
		if ( CreateMods )			values[3] = 0.5f;
		
		// If the rarity isn't specified, we need to generate one
		if ( rarity == RarityType.Any || rarity == RarityType.UncommonOrBetter ||
			 rarity == RarityType.RareOrBetter || rarity == RarityType.EpicOrBetter ||
			 rarity == RarityType.NotUnique )
		{
			// The requested band is saved before the roll overwrites the rarity, so it can still
			// clamp the result.
			RarityType minimumRarity = rarity;
			rarity = RandomRarity( magicFind );
			
			// If the minimum rarity is higher than the randomly generated rarity, set it to the minimum rarity
			if ( minimumRarity == RarityType.UncommonOrBetter && (int)rarity < (int)RarityType.Uncommon )
				rarity = RarityType.Uncommon;
			
			if ( minimumRarity == RarityType.RareOrBetter && (int)rarity < (int)RarityType.Rare )
				rarity = RarityType.Rare;
			
			if ( minimumRarity == RarityType.EpicOrBetter && (int)rarity < (int)RarityType.Epic )
				rarity = RarityType.Epic;
			
			// NotUnique acts as a ceiling rather than a floor, while Any leaves the rolled rarity
			// untouched.
			if( minimumRarity == RarityType.NotUnique && (int)rarity > (int)RarityType.Epic )
				rarity = RarityType.Epic;
		}
		
		// The index position in values matches the case numbers below, so the weight order and the
		// switch must stay aligned.
		int randomType = Randomizer.Choose( values );
		switch ( randomType )
		{
		case 0:
			return CreateWeapon( rarity, itemLevel );
		case 1:
			return CreateIcebreaker( rarity, itemLevel );
		case 2:
			return CreateMinion( rarity, itemLevel );
		case 3:
			return CreateMod( rarity, itemLevel );
		}
		// Reached only if the chosen index falls outside the four cases.
		return null;
	}

	public static Weapon CreateWeapon( RarityType rarity, int itemLevel )
	{
		// The payload is built before the weapon type is known, so it is generated and uses random
		// draws even when a lasgun, mine or disc ignores it.
		Payload result = CreatePayload( rarity, itemLevel );

		// This count is floored at 1, so the three payload-based types keep weight with no payload
		// definitions. For example, 4 payloads and 2 lasguns give weights 2, 2, 2, 2, 0, 0 when no
		// mines or discs are defined.
		int payloadTypes = Mathf.Max( 1, ItemValuesManager.instance.CustomPayloads.Count );
		// A null entry counts as zero types, so an undefined weapon kind can never be chosen.
		int mineTypes = ((List<PayloadValues>)ItemValuesManager.instance.CustomWeapons[ "Mine" ] ?? new List<PayloadValues>() ).Count;
		int lasgunTypes = ((List<PayloadValues>)ItemValuesManager.instance.CustomWeapons[ "Lasgun" ] ?? new List<PayloadValues>() ).Count;
		int discTypes = ((List<PayloadValues>)ItemValuesManager.instance.CustomWeapons[ "Disc" ] ?? new List<PayloadValues>() ).Count;
		float[] weights = new float[]{ payloadTypes * 0.5f, payloadTypes * 0.5f, payloadTypes * 0.5f, lasgunTypes, mineTypes, discTypes };
		int weaponType = Randomizer.Choose( weights );
		Weapon weapon = null;
		switch ( weaponType )
		{
		case 0:
			weapon = new Weapon( rarity, result );
			// A Unique roll is replaced by one of three unique weapons, chosen evenly from the
			// integer Range(0, 3), which yields 0, 1 or 2.
			if ( rarity == RarityType.Unique && (result is Payload) )
			{
				int rand = UnityEngine.Random.Range( 0, 3 );
				if ( rand == 0 )
					weapon = new SilverHammer( itemLevel );
				else if ( rand == 1 )
					weapon = new Reason( itemLevel );
				else
					weapon = new BouncyFireball( itemLevel );
			}
			break;
		case 1:
			weapon = new Shotgun( rarity, result );
			if ( rarity == RarityType.Unique )
			{
				// A unique shotgun exists only for missile or fireball payloads. Any other payload
				// falls back to an Epic shotgun that reuses the same payload.
				if ( result.projectileType == PayloadIndex.Missile || result.projectileType == PayloadIndex.Fireball )
				{
					weapon = new Kokinator( itemLevel );
				}
				else
					weapon = new Shotgun( RarityType.Epic, result );
			}
			break;
		case 2:
			weapon = new Sniper( rarity, result );
			if ( rarity == RarityType.Unique )
			{
				// This gives 1 chance in 5 of the unique sniper. Otherwise an Epic sniper is built
				// on the same payload.
				int rand = UnityEngine.Random.Range( 0, 5 );
				if ( rand == 0 )
					weapon = new DiscoDeathball( itemLevel );
				else
					weapon = new Sniper( RarityType.Epic, result );
			}
			break;
		case 3:
			weapon = new Lasgun( rarity, itemLevel );
			// With no braces, the else belongs to the inner coin-flip if, so a Unique lasgun is
			// always one of the two unique beams.
			if ( rarity == RarityType.Unique )
				if ( UnityEngine.Random.Range( 0, 2 ) == 0 )
					weapon = new TorvivansLoveBeam( itemLevel );
				else
					weapon = new Frostbiter( itemLevel );
			break;
		case 4:
			weapon = new Mine( rarity, itemLevel );
			if ( rarity == RarityType.Unique )
			{
				// A Unique mine has no fallback; it is always a SpiderMine.
				weapon = new SpiderMine( itemLevel );
			}
			break;
		case 5:
			weapon = new Disc( rarity, itemLevel );
			if ( rarity == RarityType.Unique )
			{
				if ( UnityEngine.Random.Range( 0, 2 ) == 0 )
					weapon = new Dodgeball( itemLevel );
				else
					weapon = new Mallet( itemLevel );
			}
			break;
		}
		// Affixes are applied only to the object that survived the Unique substitution; replaced
		// instances are dropped without them.
		weapon.setAffixes();
		return weapon;
	}
	
	public static Icebreaker CreateIcebreaker( RarityType rarity, int itemLevel )
	{
		// Pick the type of icebreaker to make and add affixes to it
		List<string> icebreakerTypes = new List<string>{ "Icebreaker", "Lasbreaker" };
		// The weights array is sized from the name list, so a name and its weight must be added
		// together.
		float[] weights = new float[icebreakerTypes.Count];
		// Icebreaker is more likely than lasbreaker
		weights[0] = 3;
		weights[1] = 1;
		int icebreakerIndex = Randomizer.Choose( weights );
		Item item = null;
		// Type.GetType gets a bare class name here. Icebreaker and Lasbreaker must keep these
		// exact names, with no namespace, in this assembly for the lookup to find them.
		Type type = Type.GetType( icebreakerTypes[icebreakerIndex] );

		// Special Halloween stuff
		if ( UnityEngine.Random.Range( 0, 2 ) == 0 && type == typeof(Icebreaker) &&
			 System.DateTime.Today.Month == 10 &&
			 System.DateTime.Today.Day >= 24 &&
			 System.DateTime.Today.Day <= 31 )
		{
			type = typeof(HackOLantern);
		}
		else if ( rarity == RarityType.Unique )
			rarity = RarityType.Epic;

		// Create the icebreaker
		item = (Item) Activator.CreateInstance( type, new object[]{ rarity, itemLevel } );

		// Add affixes and return result
		item.setAffixes();
		// Every type that can be created here must be an Icebreaker or a subclass of it, or this
		// cast throws.
		return (Icebreaker )item;
	}

	public static Payload CreatePayload( RarityType rarity, int itemLevel )
	{
		Payload payload = new Payload( rarity );
		payload.itemLevel = itemLevel;
		List<PayloadValues> payloadTypes = ItemValuesManager.instance.CustomPayloads;
		// With no payload definitions, the result carries only its rarity and itemLevel, with no
		// name, damage or projectile data.
		if ( payloadTypes.Count == 0 )
			return payload;
		// One definition is picked uniformly at random.
		PayloadValues payloadValues = payloadTypes[ UnityEngine.Random.Range( 0, payloadTypes.Count ) ];
		payload.projectileType = payloadValues.projectileType;
		payload.icon = payloadValues.icon;
		// The names array is indexed by the rarity's int value, so each definition needs an entry
		// for every rarity that can reach this call.
		payload.name = payloadValues.names[ (int) rarity ];
		payload.minDamage = (int)GetMinDamage( payloadValues, itemLevel, rarity );
		// GetMinDamage and GetMaxDamage each roll their own quality, so the max could otherwise
		// come out below the min. Here it is raised to at least the min.
		payload.maxDamage = (int)Mathf.Max( payload.minDamage, GetMaxDamage( payloadValues, itemLevel, rarity ) );
		payload.ramConsumed = GetRamConsumed( payloadValues, itemLevel );
		payload.specialProperties = payloadValues.specialProperties;
		payload.soundIndex = payloadValues.soundIndex;
		// The definition's entries are copied into a new typed dictionary, with each value
		// converted by Convert.ToSingle. Any numeric type the definition stores will therefore
		// load.
		payload.affixes = new Dictionary< Affix, float >( payloadValues.affixes.Count );
		foreach( DictionaryEntry entry in payloadValues.affixes )
		{
			payload.affixes[ (Affix) entry.Key ] = Convert.ToSingle( entry.Value );
		}

		// A speedRatio of 2 gives a cooldownRatio of 0.5. The same ratio halves per-shot damage
		// and RAM in the helpers below.
		payload.cooldownRatio = 1 / payloadValues.speedRatio;
		return payload;
	}

	public static Item CreateMod( RarityType rarity, int itemLevel )
	{
		// Each string must name a class with a (RarityType, int) constructor, because it is
		// resolved with Type.GetType and built with Activator.
		List<string> abilityTypes = new List<string>{ "Mod", "Heal", "InstantHeal", "Sprint", "Scope", "Blink", "Jump", "ChargeJump", "Jetpack", "EMP" };
		float[] weights = new float[abilityTypes.Count];
		for ( int i = 0; i < abilityTypes.Count; i++ )
		{
			// Mods always spawn
			if ( abilityTypes[i] == "Mod" )
			{
				// The base Mod has a fixed weight of 2 and needs no definitions, so at least one
				// entry can always be chosen.
				weights[i] = 2;
				continue;
			}
			
			int count = 0;
			// The as-cast turns a missing key or a non-list value into null, which leaves that
			// ability with weight 0.
			List< PayloadValues > payloadTypes = ItemValuesManager.instance.CustomAbilities[ abilityTypes[ i ] ] as List< PayloadValues >;
			if ( payloadTypes != null )
				count = payloadTypes.Count;
			// The weight equals the definition count. After the quartering below, 4 scope
			// definitions weigh 1 against the base Mod's 2.
			weights[i] = count;
			// Scopes spawn less often
			if ( abilityTypes[i] == "Scope" )
				weights[i] *= 0.25f;
		}

		int modIndex = Randomizer.Choose( weights );

		Item item = null;
		Type type = Type.GetType( abilityTypes[modIndex] );
		// Create the mod
		item = (Item) Activator.CreateInstance( type, new object[]{ rarity, itemLevel } );
		// A Unique base Mod becomes one of two unique mods, chosen evenly. A Unique Scope becomes
		// LennasInspection, and any other Unique ability is rebuilt as Epic.
		if ( type == typeof(Mod) && rarity == RarityType.Unique )
		{
			int rand = UnityEngine.Random.Range( 0, 2 );
			if ( rand == 0 )
				item = new DAM8350( itemLevel );
			else
				item = new PortaDevice( itemLevel );
		}
		else if( type == typeof(Scope) && rarity == RarityType.Unique )
			item = new LennasInspection( itemLevel );
		else if ( rarity == RarityType.Unique )
		{
			// The instance created first is discarded and replaced by an Epic one of the same
			// type.
			item = (Item) Activator.CreateInstance( type, new object[]{ RarityType.Epic, itemLevel } );
		}
		// Add affixes and return result
		item.setAffixes();
		return item;
	}

	public static Item CreateMinion( RarityType rarity, int itemLevel )
	{
		// Unlike mods, no minion has a fixed weight, so every entry's chance depends on its
		// definition count.
		List<string> abilityTypes = new List<string>{ "Minion", "PopupMinion", "AimbotMinion", "GITSfishMinion", "ScorporationMinion" };
		float[] weights = new float[abilityTypes.Count];
		for ( int i = 0; i < abilityTypes.Count; i++ )
		{
			int count = 0;
			List<PayloadValues> payloadTypes = ItemValuesManager.instance.CustomAbilities[ abilityTypes[ i ] ] as List<PayloadValues>;
			if ( payloadTypes != null )
				count = payloadTypes.Count;
			weights[i] = count;
		}
			
		int modIndex = Randomizer.Choose( weights );
		Item item = null;
		Type type = Type.GetType( abilityTypes[modIndex] );
		
		// Create the minion
		item = (Item) Activator.CreateInstance( type, new object[]{ rarity, itemLevel } );
		if ( type == typeof(Minion) && rarity == RarityType.Unique )
		{
			// This gives 1 chance in 30 of CatMinion, which keeps the Unique rarity. Otherwise a
			// plain Epic Minion is built.
			if ( UnityEngine.Random.Range( 0, 30 ) == 0 )
				item = new CatMinion( rarity, itemLevel );
			else
				item = new Minion( RarityType.Epic, itemLevel );
		}
		else if (type == typeof(ScorporationMinion) && rarity == RarityType.Unique)
		{
			// A Unique ScorporationMinion is replaced by the ScorchporationMinion class and keeps
			// the Unique rarity.
			item = new ScorchporationMinion( rarity, itemLevel );
		}
		else if ( rarity == RarityType.Unique )
		{
			item = (Item) Activator.CreateInstance( type, new object[]{ RarityType.Epic, itemLevel } );
		}
		// Add affixes and return result
		item.setAffixes();
		return item;
	}

	public static float GetAverageDamage( PayloadValues payloadValues, int itemLevel, RarityType rarity )
	{
		// Add on flat damage from the rarity (non linear)
		itemLevel = (int)( itemLevel + GetRarityILevelBonus( rarity ) );
		// The rarity's int value is added to the level first. The level is then scaled by 0.333
		// per point up to 100 and by 0.15 per point beyond. For a level of 120, that gives 33.3 +
		// 20 × 0.15 = 36.3 instead of 39.96.
		float cappedLevel = itemLevel * 0.333f;
		if ( itemLevel > 100 )
			cappedLevel = 100 * 0.333f + ( itemLevel - 100 ) * 0.15f;
		// The result is divided by speedRatio, so a faster payload hits for less per shot. With
		// baseDamage 10, damageScale 1, a level of 52 (17.316 capped) and speedRatio 1, this gives
		// 27.316.
		float baseDamage = ( payloadValues.baseDamage + ( payloadValues.damageScale * cappedLevel ) ) / payloadValues.speedRatio;
		float rarityScale = GetRarityScale( rarity );
		baseDamage *= rarityScale;
		float quality = GetQuality();
		// Quality shifts the damage by up to ±10%. Continuing the example with a rarity scale of
		// 1.05, 28.68 lands between about 25.8 and 31.5.
		baseDamage = baseDamage + ( baseDamage * quality );
		return baseDamage;
	}
	
	public static float GetRarityScale( RarityType rarity )
	{
		// Each step of the rarity's int value adds 2.5%, so a value of 4 gives 1.1.
		return 1 + (int)rarity * 0.025f;
	}
	
	public static float GetRarityILevelBonus( RarityType rarity )
	{
		// The rarity's int value is used directly as extra item levels in GetAverageDamage.
		return (int)rarity;
	}

	public static float GetQuality()
	{
		// The float overload of Random.Range includes both ends, so the result lies in [-0.1,
		// 0.1].
		return UnityEngine.Random.Range( -0.1f, 0.1f );
	}

	public static float GetMinDamage( PayloadValues payloadValues, int itemLevel, RarityType rarity )
	{
		float averageDamage = GetAverageDamage( payloadValues, itemLevel, rarity );
		// variation is a fraction of the average. With variation 0.2 and an average of 30, the min
		// is 24 and the max 36. Both are floored at 1 and rounded.
		float randomness = payloadValues.variation * averageDamage;
		float minDamage = averageDamage - randomness;
		minDamage = Mathf.Round( Mathf.Max( 1, minDamage ) );
		return minDamage;
	}
	
	public static float GetMaxDamage( PayloadValues payloadValues, int itemLevel, RarityType rarity )
	{
		float averageDamage = GetAverageDamage( payloadValues, itemLevel, rarity );
		float randomness = payloadValues.variation * averageDamage;
		float maxDamage = averageDamage + randomness;
		maxDamage = Mathf.Round( Mathf.Max( 1, maxDamage ) );
		return maxDamage;
	}
	
	public static int GetRamConsumed( PayloadValues payloadValues, int itemLevel )
	{
		// The stored RAM grows by 2.5% per item level and is then divided by speedRatio. With
		// ramConsumed 10 and itemLevel 40, Round(10) adds 10 for a total of 20, or 10 when
		// speedRatio is 2. The result never drops below 1.
		int ramConsumed = (int)Mathf.Round( 1f * ( payloadValues.ramConsumed + Mathf.Round( itemLevel * payloadValues.ramConsumed * 0.025f ) ) / payloadValues.speedRatio );
		ramConsumed = Mathf.Max( 1, ramConsumed );
		return ramConsumed;
	}

	public static Icebreaker CreateGodbreaker()
	{
		// This is a fixed item outside the random paths: a Unique Icebreaker at level 1, renamed
		// afterwards.
		Icebreaker godbreaker = new Icebreaker( RarityType.Unique, 1 );
		godbreaker.setName( "Godbreaker" );
		var affixNames = Enum.GetValues( typeof(Affix) );
		// Each index is cast back to Affix. This covers every enum member only while the members
		// are numbered from 0 with no gaps.
		for ( int i = 0; i < affixNames.Length; i++ )
		{
			// These affixes are left out
			if (i == (int)Affix.ChanceToTeleport || i == (int)Affix.ChanceToColorize)
				continue;
			// Every included affix gets the same value of 100.
			godbreaker.addAffix( (Affix)i, 100 );
		}
		return godbreaker;
	}

	// Used by generator functions to randomize rarity
	public static RarityType RandomRarity( float magicFind )
	{
		// The weights run Common to Unique in index order. Common's 25 is never scaled, so magic
		// find only raises the others relative to it.
		float[] rarityWeights = new float[]{ 25, 16, 8, 4, 1 };
		if (magicFind > 0)
		{
			// A magicFind of 100 gives a factor of 2, which turns the weights into 25, 32, 16, 8.4
			// and 2.3. The Unique to Common ratio rises from 1:25 to 2.3:25. Zero or negative
			// magic find leaves the base weights unchanged.
			float factor = 1 + magicFind * 0.01f;
			rarityWeights[1] = rarityWeights[1] * factor;
			rarityWeights[2] = rarityWeights[2] * factor;
			rarityWeights[3] = rarityWeights[3] * (factor * 1.05f);
			rarityWeights[4] = rarityWeights[4] * (factor * 1.15f);
		}
		int index = Randomizer.Choose( rarityWeights );

		switch ( index )
		{
			case 0:
				return RarityType.Common;
			case 1:
				return RarityType.Uncommon;
			case 2:
				return RarityType.Rare;
			case 3:
				return RarityType.Epic;
			case 4:
				return RarityType.Unique;
			default:
				// Any index outside 0–4 is treated as Unique.
				return RarityType.Unique;
		}
	}

	// Returns the allowed affixes for a given item
	public static List<Affix> getAffixes( Item item )
	{
		// The pools are filled on first use rather than in a static constructor. Reading
		// WeaponAffixes or OtherAffixes directly before any getAffixes call sees empty lists.
		if( !HasRunSetup )
		{
			SetupWeaponAffixes();
			SetupOtherAffixes();
			HasRunSetup = true;
		}

		// The shared static list itself is returned, so a caller that modifies it changes the pool
		// for every later item.
		if ( item is Weapon )
			return WeaponAffixes;
		else
			return OtherAffixes;
	}

	static void SetupWeaponAffixes()
	{
		// The weapon pool has WeaponDamageFlat, ChanceToPierce, Drunk, Knockback, Homing and
		// ChanceToRicochet, none of which the other pool offers.
		WeaponAffixes.Add( Affix.WeaponDamagePercentage );
		WeaponAffixes.Add( Affix.WeaponDamageFlat );
		WeaponAffixes.Add( Affix.WeaponRange );
		WeaponAffixes.Add( Affix.CritChance );
		WeaponAffixes.Add( Affix.CritMultiplier );
		// low
		WeaponAffixes.Add( Affix.AttackSpeed );
		WeaponAffixes.Add( Affix.Accuracy );
		WeaponAffixes.Add( Affix.ChanceToPierce );
		WeaponAffixes.Add( Affix.Drunk );
		WeaponAffixes.Add( Affix.LootFind );
		// medium
		WeaponAffixes.Add( Affix.Knockback );
		WeaponAffixes.Add( Affix.Homing );
		WeaponAffixes.Add( Affix.ChanceToRicochet );
	}

	static void SetupOtherAffixes()
	{
		// The non-weapon pool mixes hacking, defensive and RAM affixes with a subset of the weapon
		// stats.
		OtherAffixes.Add( Affix.HackSpeed );
		OtherAffixes.Add( Affix.HackTimeFlat );
		OtherAffixes.Add( Affix.HackRange );
		// Weapon
		OtherAffixes.Add( Affix.WeaponDamagePercentage );
		OtherAffixes.Add( Affix.WeaponRange );
		OtherAffixes.Add( Affix.CritChance );
		OtherAffixes.Add( Affix.CritMultiplier );
		// Lesser - high
		OtherAffixes.Add( Affix.MovementSpeed );
		OtherAffixes.Add( Affix.LootFind );
		OtherAffixes.Add( Affix.RAM );
		// middle - high
		OtherAffixes.Add( Affix.AttackSpeed );
		OtherAffixes.Add( Affix.Accuracy );
		OtherAffixes.Add( Affix.MaxHealth );
		OtherAffixes.Add( Affix.RAMPerSecond );
		// epic - high
		OtherAffixes.Add( Affix.Thorns );
		OtherAffixes.Add( Affix.Defense );
	}

	// Might be used if you want to show the different types somewhere?
	public static bool IsAffixGlobal( Affix affix )
	{
		// Affixes that modify weapon attacks return false. Everything else, including every perk
		// and health, RAM and hack affixes, returns true.
		switch ( affix )
		{
		case Affix.WeaponDamagePercentage:
		case Affix.WeaponDamageFlat:
		case Affix.WeaponRange:
		case Affix.AttackSpeed:
		case Affix.Accuracy:
		case Affix.ChanceToPierce:
		case Affix.Drunk:
		case Affix.Knockback:
		case Affix.Homing:
		case Affix.ChanceToRicochet:
		case Affix.ChanceToColorize:
		case Affix.CritChance:
		case Affix.CritMultiplier:
		case Affix.LevelRequirementReduced:
			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// This determines which affixes should be treated as whole numbers, and which are floats
	/// </summary>
	/// <returns><c>true</c> if the specified affix is a whole number; otherwise, <c>false</c>.</returns>
	/// <param name="affix">Affix.</param>
	public static bool IsAffixWhole( Affix affix )
	{
		switch ( affix )
		{
		// Unlisted affixes such as HackSpeed, CritChance, Accuracy, LootFind and Drunk fall to the
		// default and are treated as fractional.
		case Affix.WeaponDamagePercentage:
		case Affix.WeaponDamageFlat:
		case Affix.WeaponRange:
		case Affix.AttackSpeed:
		case Affix.ChanceToPierce:
		case Affix.Knockback:
		case Affix.ChanceToRicochet:
		case Affix.ChanceToColorize:
		case Affix.CritMultiplier:
		case Affix.HackTimeFlat:
		case Affix.MovementSpeed:
		case Affix.MaxHealth:
		case Affix.Thorns:
		case Affix.Homing:
		case Affix.RAM:
		case Affix.LevelRequirementReduced:
			return true;
		default:
			return false;
		}
	}

	public static string GetAffixTooltip( Affix affix, float value ) 
	{
		// The perk value is computed for every affix. For non-perks it is "0" and goes unused.
		string valueAsString = GetPerkValue( affix ).ToString();
		string result;
		switch ( affix )
		{
			case Affix.HackSpeed:
				// The text uses Unity rich-text color tags, so it must be shown by a component
				// that renders rich text.
				result = "<color=lime>Hack</color> Speed + " + value + "%";
				break;
			case Affix.HackTimeFlat:
				result = "<color=lime>Hack</color> Time -" + value + "s";
				break;
			case Affix.HackRange:
				result = "<color=lime>Hack</color> Range + " + value + "m";
				break;
			case Affix.WeaponDamagePercentage:
				result = "<color=magenta>Weapon</color> Damage + " + value + "%";
				break;
			case Affix.WeaponDamageFlat:
				result = "<color=magenta>Weapon</color> Damage + " + value;
				break;
			case Affix.WeaponRange:
				result = "<color=magenta>Weapon</color> Range + " + value + "m";
				break;
			case Affix.MovementSpeed:
				// Only the displayed value is capped at 200%; the value passed in is not changed.
				float movementSpeed = Mathf.Min( 200, value );
				result = "<color=cyan>Movement Speed</color> + " + movementSpeed + "%";
				break;
			case Affix.LootFind:
				result = "<color=cyan>Loot Find</color> + " + value + "%";
				break;
			case Affix.RAM:
				result = "<color=cyan>RAM</color> + " + value;
				break;
			case Affix.PercentRAM:
				result = "<color=cyan>RAM</color> + " + value + "%";
				break;
			case Affix.AttackSpeed:
				result = "<color=magenta>Attack</color> Speed + " + value + "%";
				break;
			case Affix.Accuracy:
				result = "<color=magenta>Accuracy</color> + " + value + "%";
				break;
			case Affix.MaxHealth:
				result = "<color=cyan>Health</color> + " + value;
				break;
			case Affix.MaxHealthPercentage:
				result = "<color=cyan>Health</color> + " + value + "%";
				break;
			case Affix.Defense:
				// This uses a logarithmic curve: a value of 10 gives 15 × ln 11 ≈ 35.97, which
				// rounds to 36%. The 75% cap is reached at values of about 147 and above.
				float percentageReduced = 15 * Mathf.Log( value + 1 );
				percentageReduced = Mathf.Min( 75, Mathf.Round( percentageReduced ) );
				result = "<color=cyan>Damage Reduced</color> by " + percentageReduced + "%";
				break;
			case Affix.CritChance:
				result = "<color=magenta>Critical Hit</color> Chance + " + value + "%";
				break;
			case Affix.CritMultiplier:
				result = "<color=magenta>Critical Hit</color> Damage + " + value + "%";
				break;
			case Affix.RAMPerSecond:
				result = "<color=cyan>RAM</color> Returned + " + value + " per second";
				break;
			case Affix.RAMPerSecondPercentage:
				result = "<color=cyan>RAM</color> Returned + " + value + "%";
				break;
			case Affix.ChanceToPierce:
				result = "Chance to <color=magenta>Pierce</color> + " + value + "%";
				break;
			case Affix.Drunk:
				result = "<color=magenta>Drunk</color> Projectiles + " + value;
				break;
			case Affix.Knockback:
				result = "<color=magenta>Knockback</color> Power + " + value;
				break;
			case Affix.Homing:
				result = "<color=magenta>Homing</color> + " + value + "%";
				break;
			case Affix.ChanceToRicochet:
				result = "Chance to <color=magenta>Ricochet</color> + " + value + "%";
				break;
			case Affix.ChanceToColorize:
				result = "Chance to <color=magenta>Co</color><color=yellow>lo</color><color=lime>ri</color><color=cyan>ze</color> + " + value + "%";
				break;
			case Affix.Thorns:
				result = "<color=cyan>Damage Returned</color> + " + value;
				break;
			case Affix.LevelRequirementReduced:
				result = "<color=magenta>Level Req. Reduced by</color> " + value;
				break;
			case Affix.XPPercentage:
				result = "<color=yellow>XP Increased + </color> " + value + "%";
				break;
			case Affix.ChanceToTeleport:
				result = "<color=yellow>Chance to Teleport When Struck + </color> " + value + "%";
				break;
			// Perk lines ignore the value argument and use the fixed numbers from GetPerkValue.
			case Affix.PerkSniperHoming:
				result = "<color=orange>All Snipers Home In</color>";
				break;
			case Affix.PerkLowHPDamageBonus:
				// The same number, 25, serves as both the bonus and the HP threshold.
				result = "<color=orange>+" + valueAsString + "% Damage and Movement Speed when <" + valueAsString + "% HP</color>";
				break;
			case Affix.PerkMineMovementSpeed:
				result = "<color=orange>Movement speed bonus when laying mines</color>";
				break;
			case Affix.PerkLasgunPiercing:
				result = "<color=orange>Lasguns pierce through all objects</color>";
				break;
			case Affix.PerkMoreDiscs:
				result = "<color=orange>Launch up to " + valueAsString + " discs</color>";
				break;
			case Affix.PerkDrunkenMaster:
				// The ricochet figure is four times the perk value, so 25 Drunk comes with 100%
				// Ricochet.
				result = "<color=orange>Projectiles gain " + valueAsString + " Drunk and " + ( GetPerkValue( affix ) * 4 ).ToString() + "% Ricochet</color>";
				break;
			case Affix.PerkStandingStillDamageBonus:
				result = "<color=orange>+" + valueAsString + "% Damage when standing still</color>";
				break;
			case Affix.PerkMovingForwardDamageBonus:
				// Here too one value, 10, is used for both the bonus and the penalty.
				result = "<color=orange>+" + valueAsString + "% Damage when moving foward, -" + valueAsString + " when moving back</color>";
				break;
			case Affix.PerkColorizeConverts:
				result = "<color=magenta>Co</color><color=yellow>lo</color><color=lime>ri</color><color=cyan>zing</color><color=orange> enemies turns them to your side</color>";
				break;
			case Affix.PerkGITSfishDoubler:
				result = "<color=orange>Your GITSfish minions are " + valueAsString + "% improved</color>";
				break;
			case Affix.PerkAimbotProjectiles:
				result = "<color=orange>Your Aimbot minions use your primary projectiles</color>";
				break;
			case Affix.PerkThornsPower:
				result = "<color=orange>Your Damage Returned is increased to " + valueAsString + "%</color>";
				break;
			default:
				// Affixes without a case show the enum name followed by the raw value.
				result = "" + affix + ": " + value;
				break;
		}
		return result;
	}

	public static string GetPerkName( Affix affix )
	{
		// The orange tag wraps every result, including the fallback text for non-perks.
		string result = "<color=orange>";
		switch ( affix )
		{
			case Affix.PerkSniperHoming:
				result += "Aimhax";
				break;
			case Affix.PerkLowHPDamageBonus:
				result += "Emergency Overclocking";
				break;
			case Affix.PerkMineMovementSpeed:
				result += "Bomb Voyage";
				break;
			case Affix.PerkLasgunPiercing:
				result += "I Expect You To Die";
				break;
			case Affix.PerkMoreDiscs:
				result += "Discipline";
				break;
			case Affix.PerkDrunkenMaster:
				result += "Drunken Master";
				break;
			case Affix.PerkStandingStillDamageBonus:
				result += "Stopping Power";
				break;
			case Affix.PerkMovingForwardDamageBonus:
				result += "Hard Drive";
				break;
			case Affix.PerkColorizeConverts:
				result += "Huebris";
				break;
			case Affix.PerkGITSfishDoubler:
				result += "Two Bad";
				break;
			case Affix.PerkAimbotProjectiles:
				result += "AIM-RAID";
				break;
			case Affix.PerkThornsPower:
				result += "Neural Feedback";
				break;
			default:
				result += affix + " is not a perk";
				break;
		}
		result += "</color>";
		return result;
	}

	public static float GetPerkValue( Affix affix )
	{
		// Perks that are pure on/off effects, and every non-perk, return 0.
		switch ( affix )
		{
			case Affix.PerkSniperHoming: return 50;
			case Affix.PerkLowHPDamageBonus: return 25;
			case Affix.PerkMineMovementSpeed: return 30;
			case Affix.PerkLasgunPiercing: return 0;
			case Affix.PerkMoreDiscs: return 5;
			case Affix.PerkDrunkenMaster: return 25;
			case Affix.PerkStandingStillDamageBonus: return 15;
			case Affix.PerkMovingForwardDamageBonus: return 10;
			case Affix.PerkColorizeConverts: return 0;
			case Affix.PerkGITSfishDoubler: return 100;
			case Affix.PerkAimbotProjectiles: return 0;
			case Affix.PerkThornsPower: return 500;
			default: return 0;
		}
	}

	public static Texture2D GetPerkIcon( Affix affix )
	{
		// Laser is the default, so non-perk affixes also get this icon.
		IconIndex index = IconIndex.Laser;
		switch ( affix )
		{
			case Affix.PerkSniperHoming:
				index = IconIndex.Scope;
				break;
			case Affix.PerkLowHPDamageBonus:
				index = IconIndex.Heal;
				break;
			case Affix.PerkMineMovementSpeed:
				index = IconIndex.Sprint;
				break;
			case Affix.PerkLasgunPiercing:
				index = IconIndex.Lasgun;
				break;
			case Affix.PerkMoreDiscs:
				index = IconIndex.Disc;
				break;
			case Affix.PerkDrunkenMaster:
				index = IconIndex.BouncyBall;
				break;
			case Affix.PerkStandingStillDamageBonus:
				index = IconIndex.Laser;
				break;
			case Affix.PerkMovingForwardDamageBonus:
				index = IconIndex.Jump;
				break;
			case Affix.PerkColorizeConverts:
				index = IconIndex.RainbowShot;
				break;
			case Affix.PerkGITSfishDoubler:
				index = IconIndex.GITSfish;
				break;
			case Affix.PerkAimbotProjectiles:
				index = IconIndex.Aimbot;
				break;
			case Affix.PerkThornsPower:
				index = IconIndex.DiscoDeathball;
				break;
		}
		// The enum value is passed as an int index into the prefab container's icon lookup.
		return PrefabContainer.instance.getIcon( (int) index );
	}
}

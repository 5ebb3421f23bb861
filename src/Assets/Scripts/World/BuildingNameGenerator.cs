/*
 * Builds a pool of 1000 fictional company names from the world seed and hands them out to callers.
 * InitializeNames reads the seed from TileManager, seeds a CustomRandom, fills four word tables
 * keyed by building type 0–5, and then draws every name up front; GetName() must come after it to
 * return real names. Each name joins a prefix, suffix, second word and postfix picked from its
 * type's tables. It keeps every part's meaning tags plus one tag for the type, and a few draws
 * swap the text for a hand-picked name. GetName() walks the pool in order, while GetName(int) maps
 * any integer onto a fixed entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BuildingNameGenerator : Photon.MonoBehaviour
{
	/// <summary>
	/// Pool size; also the modulus that both GetName overloads use to index _names.
	/// </summary>
	private int _numNames;
	/// <summary>
	/// Position of the next name GetName() returns; it wraps from 999 back to 0.
	/// </summary>
	private int _currentIndex;
	private List<BuildingNamePacket> _names;
	private int _seed;

	private CustomRandom _rng;

	/// <summary>
	/// Each of these four tables maps a building type index 0–5 to a List&lt;NameMeaning&gt;; the
	/// constructor leaves them empty until SetupNamesAfterSeed replaces them.
	/// </summary>
	Hashtable _prefixes;
	Hashtable _suffixes;
	Hashtable _secondWords;
	Hashtable _postfixes;

	public BuildingNameGenerator()
	{
		_numNames = 1000;
		_names    = new List<BuildingNamePacket>();

		_prefixes    = new Hashtable();
		_suffixes    = new Hashtable();
		_secondWords = new Hashtable();
		_postfixes   = new Hashtable();
	}

	public virtual void InitializeNames()
	{
		_seed = TileManager.instance.GetSeed();
		SetupNamesAfterSeed();
	}

	/// <summary>
	/// Order matters: the RNG is created first, and all four tables must be filled before
	/// RandomName reads them.
	/// </summary>
	private void SetupNamesAfterSeed()
	{
			_rng = new CustomRandom(_seed);
			_prefixes    = CreateNamePrefixes();
			_suffixes    = CreateNameSuffixes();
			_secondWords = CreateNameSecondWords();
			_postfixes   = CreateNamePostfixes();

			// All names are drawn in one pass, one after another, so changing the number or order
			// of draws in RandomName alters the draws that every later name receives.
			for(int i = 0; i < _numNames; i++)
				_names.Add(RandomName());
	}

	public virtual BuildingNamePacket GetName()
	{

		// If called before InitializeNames, this logs and returns a default-constructed packet
		// instead of throwing.
		if(_names.Count == 0)
		{
			Debug.Log("No building names yet!");
			return new BuildingNamePacket();
		}

		BuildingNamePacket result = _names[_currentIndex];
		// After the 1000th call the index wraps to 0, so the 1001st call repeats the first name.
		_currentIndex = (_currentIndex + 1) % _numNames;

		return result;
	}

	public virtual BuildingNamePacket GetName(int seed)
	{
		// Any seed maps to a fixed slot: −2345 becomes 2345 and then slot 345. Unlike GetName(),
		// there is no empty check, so InitializeNames must have run.
		return _names[(Mathf.Abs(seed)%_numNames)];
	}

	protected virtual BuildingNamePacket RandomName()
	{
		// The type index chooses which list to draw from in each of the four tables; the tables
		// hold keys 0 through 5.
		int buildingType  = _rng.Range(0, 6);

		List<Meaning> meanings = new List<Meaning>();

		string fakeName = string.Empty;


		// Parts are joined with no separator: suffixes start lowercase, and second words and
		// postfixes carry their own leading space, so Laser + corp + " Dynamics" + " Inc" gives
		// "Lasercorp Dynamics Inc".
		List<NameMeaning> prefixes = (List<NameMeaning>) _prefixes[buildingType];
		NameMeaning prefix = prefixes[_rng.Range(0, prefixes.Count)];
		fakeName += prefix.text;
		// Meanings accumulate from every part, so one name can carry several tags, including
		// repeats.
		meanings.AddRange(prefix.meanings);

		List<NameMeaning> suffixes = (List<NameMeaning>) _suffixes[buildingType];
		NameMeaning suffix = suffixes[_rng.Range(0, suffixes.Count)];
		fakeName += suffix.text;
		meanings.AddRange(suffix.meanings);

		// The first second-word entry is empty, which yields names like "Megacorp LLC" with no
		// middle word.
		List<NameMeaning> secondWords = (List<NameMeaning>) _secondWords[buildingType];
		NameMeaning secondWord = secondWords[_rng.Range(0, secondWords.Count)];
		fakeName += secondWord.text;
		meanings.AddRange(secondWord.meanings);

		List<NameMeaning> postfixes = (List<NameMeaning>) _postfixes[buildingType];
		NameMeaning postfix = postfixes[_rng.Range(0, postfixes.Count)];
		fakeName += postfix.text;
		meanings.AddRange(postfix.meanings);

		// Hand-picked examples of certain sensible names.
		int crappyRN = _rng.Range(0, 50);
		// Every case appends the type's own tag. Hand-picked names apply only on the lowest rolls,
		// e.g. 0–4 for weapons against a single value 0 for banks.
		switch(buildingType)
		{
			case (int) BuildingType.Weapon:
				meanings.Add(Meaning.weapons);
				if(crappyRN == 0)
					fakeName = "Stormvale Corp.";
				else if(crappyRN == 1)
					fakeName = "Smash/Riot Corporation";
				else if(crappyRN == 2)
					fakeName = "HalvexCorp";
				else if(crappyRN == 3)
					fakeName = "Quillon Systems LLC";
				else if(crappyRN == 4)
					fakeName = "Dravik Industries";
				break;

			case (int) BuildingType.Bank:
				meanings.Add(Meaning.bank);
				if(crappyRN == 0)
					fakeName = "Kurenai Conglomerate";
				break;

			case (int) BuildingType.Country:
				meanings.Add(Meaning.country);
				if(crappyRN == 0)
					fakeName = "Pelagic Maritime Operations";
				break;

			// Space has no hand-picked names, so its generated text is always used.
			case (int) BuildingType.Space:
				meanings.Add(Meaning.space);
				break;

			case (int) BuildingType.Biology:
				meanings.Add(Meaning.biology);
				if(crappyRN == 0)
					fakeName = "Lumacorp Pharma";
				else if (crappyRN == 1)
					fakeName = "Made in DNA";
				break;

			case (int) BuildingType.Misc:
				meanings.Add(Meaning.nothing);
				if(crappyRN == 0)
					fakeName = "ZelvaCorp";
				else if (crappyRN == 1)
					fakeName = "Gym Sterling";
				break;

			// Tech and any index that matches no named case both get the tech tag and the tech
			// hand-picked names.
			case (int) BuildingType.Tech:
			default:
				meanings.Add(Meaning.tech);
				if(crappyRN == 0)
					fakeName = "Z3Rx42 Androids Incorporated";
				else if(crappyRN == 1)
					fakeName = "Channel 4047 - Black Ice";
				else if(crappyRN == 2)
					fakeName = "Kiro-Bot Gestaltenwerke";
				break;
		}

		// The plural flag comes from the postfix alone; the other parts don't affect it.
		return new BuildingNamePacket(fakeName,
	                            meanings,
	                            (BuildingType) buildingType,
	                            postfix.plural);
	}

	/// <summary>
	/// Each type's list starts with the same twelve general prefixes, adds its type's tagged words,
	/// and ends with "News". For example, the bank list has 12 + 3 + 1 = 16 entries, three of them
	/// bank words.
	/// </summary>
	protected virtual Hashtable CreateNamePrefixes()
	{
		Hashtable prefixes = new Hashtable();
		for(int i = 0; i < 6; i++)
		{
			List<NameMeaning> currentList = new List<NameMeaning>();
			currentList.Add(new NameMeaning("X-", Meaning.nothing));
			currentList.Add(new NameMeaning("Power", Meaning.nothing));
			currentList.Add(new NameMeaning("Bacon", Meaning.nothing));
			currentList.Add(new NameMeaning("Blade", Meaning.nothing));
			currentList.Add(new NameMeaning("Laser", Meaning.nothing));
			currentList.Add(new NameMeaning("Mega", Meaning.nothing));
			currentList.Add(new NameMeaning("Ultra", Meaning.nothing));
			currentList.Add(new NameMeaning("Ultro", Meaning.nothing));
			currentList.Add(new NameMeaning("Omni", Meaning.nothing));
			currentList.Add(new NameMeaning("Globo", Meaning.nothing));
			currentList.Add(new NameMeaning("Nano", Meaning.nothing));
			currentList.Add(new NameMeaning("Quantum", Meaning.nothing));
			// An index that matches none of these branches gets only the shared words. The same
			// text can appear under several types with different tags, as "Cosmo" does for space
			// and country.
			if(i == (int) BuildingType.Space)
			{
				currentList.Add(new NameMeaning("Lunar", Meaning.space));
				currentList.Add(new NameMeaning("Solar", Meaning.space));
				currentList.Add(new NameMeaning("Jupiter", Meaning.space));
				currentList.Add(new NameMeaning("Cosmo", Meaning.space));
				currentList.Add(new NameMeaning("Taiko", Meaning.space));
				currentList.Add(new NameMeaning("Astro", Meaning.space));
				currentList.Add(new NameMeaning("Weyland", Meaning.space));
				currentList.Add(new NameMeaning("Orbito", Meaning.space));
				currentList.Add(new NameMeaning("Aero", Meaning.space));
			}
			else if(i == (int) BuildingType.Weapon)
			{
				currentList.Add(new NameMeaning("Zorg", Meaning.weapons));
				currentList.Add(new NameMeaning("Jaeger", Meaning.weapons));
				currentList.Add(new NameMeaning("Dyna", Meaning.weapons));
				currentList.Add(new NameMeaning("Axis", Meaning.weapons));
				currentList.Add(new NameMeaning("Battle", Meaning.weapons));
				currentList.Add(new NameMeaning("Micro", Meaning.weapons));
			}
			else if(i == (int) BuildingType.Country)
			{
				currentList.Add(new NameMeaning("Ameri", Meaning.country));
				currentList.Add(new NameMeaning("Sino", Meaning.country));
				currentList.Add(new NameMeaning("Euro", Meaning.country));
				currentList.Add(new NameMeaning("Mexi", Meaning.country));
				currentList.Add(new NameMeaning("Gov", Meaning.country));
				currentList.Add(new NameMeaning("Cosmo", Meaning.country));
				currentList.Add(new NameMeaning("Taiko", Meaning.country));
				currentList.Add(new NameMeaning("Axis", Meaning.country));
			}
			else if(i == (int) BuildingType.Tech)
			{
				currentList.Add(new NameMeaning("Jaeger", Meaning.tech));
				currentList.Add(new NameMeaning("Cyber", Meaning.tech));
				currentList.Add(new NameMeaning("Spider", Meaning.tech));
				currentList.Add(new NameMeaning("Bit", Meaning.tech));
				currentList.Add(new NameMeaning("Mono", Meaning.tech));
				currentList.Add(new NameMeaning("Exo", Meaning.tech));
				currentList.Add(new NameMeaning("Aero", Meaning.tech));
				currentList.Add(new NameMeaning("Codex", Meaning.tech));
				currentList.Add(new NameMeaning("Vexip", Meaning.tech));
			}
			else if(i == (int) BuildingType.Biology)
			{
				currentList.Add(new NameMeaning("Kaiju", Meaning.biology));
				currentList.Add(new NameMeaning("Bio", Meaning.biology));
				currentList.Add(new NameMeaning("Agri", Meaning.biology));
				currentList.Add(new NameMeaning("Hive", Meaning.biology));
				currentList.Add(new NameMeaning("Dream", Meaning.biology));
				currentList.Add(new NameMeaning("Endo", Meaning.biology));
				currentList.Add(new NameMeaning("Soma", Meaning.biology));
				currentList.Add(new NameMeaning("Narco", Meaning.biology));
				currentList.Add(new NameMeaning("Nap", Meaning.biology));
			}
			else if(i == (int) BuildingType.Bank)
			{
				currentList.Add(new NameMeaning("Euro", Meaning.bank));
				currentList.Add(new NameMeaning("Yen", Meaning.bank));
				currentList.Add(new NameMeaning("Black", Meaning.bank));
			}

			currentList.Add(new NameMeaning("News", Meaning.nothing));

			// The key is a boxed int i; RandomName looks lists up with the same int, so the key
			// type must stay int for lookups to match.
			prefixes[i] = currentList;
		}

		return prefixes;
	}

	/// <summary>
	/// Suffix lists put the type-specific words between four shared words at the front and eight at
	/// the end: twelve shared entries, with tech reaching 20.
	/// </summary>
	protected virtual Hashtable CreateNameSuffixes()
	{
		Hashtable suffixes = new Hashtable();
		for(int i = 0; i < 6; i++)
		{
			List<NameMeaning> currentList = new List<NameMeaning>();
			currentList.Add(new NameMeaning("corp", Meaning.nothing));
			currentList.Add(new NameMeaning("korp", Meaning.nothing));
			currentList.Add(new NameMeaning("fist", Meaning.nothing));
			currentList.Add(new NameMeaning("hand", Meaning.nothing));

			// Only weapon, country, tech and biology add suffixes; other types use just the twelve
			// shared ones.
			if(i == (int) BuildingType.Weapon)
				currentList.Add(new NameMeaning("dyne", Meaning.weapons));
			else if(i == (int) BuildingType.Country)
			{
				currentList.Add(new NameMeaning("mex", Meaning.country));
				currentList.Add(new NameMeaning("people", Meaning.country));
			}
			else if(i == (int) BuildingType.Tech)
			{
				currentList.Add(new NameMeaning("soft", Meaning.tech));
				currentList.Add(new NameMeaning("chips", Meaning.tech));
				currentList.Add(new NameMeaning("tech", Meaning.tech));
				currentList.Add(new NameMeaning("mech", Meaning.tech));
				currentList.Add(new NameMeaning("tex", Meaning.tech));
				currentList.Add(new NameMeaning("wire", Meaning.tech));
				currentList.Add(new NameMeaning("tron", Meaning.tech));
				currentList.Add(new NameMeaning("bot", Meaning.tech));
			}
			else if(i == (int) BuildingType.Biology)
			{
				currentList.Add(new NameMeaning("chem", Meaning.biology));
				currentList.Add(new NameMeaning("gen", Meaning.biology));
				currentList.Add(new NameMeaning("mind", Meaning.biology));
				currentList.Add(new NameMeaning("people", Meaning.biology));
				currentList.Add(new NameMeaning("brain", Meaning.biology));
				currentList.Add(new NameMeaning("pharm", Meaning.biology));
			}

			currentList.Add(new NameMeaning("cloud", Meaning.nothing));
			currentList.Add(new NameMeaning("gate", Meaning.nothing));
			currentList.Add(new NameMeaning("tel", Meaning.nothing));
			currentList.Add(new NameMeaning("com", Meaning.nothing));
			currentList.Add(new NameMeaning("eye", Meaning.nothing));
			currentList.Add(new NameMeaning("ite", Meaning.nothing));
			currentList.Add(new NameMeaning("ons", Meaning.nothing));
			currentList.Add(new NameMeaning("ium", Meaning.nothing));

			suffixes[i] = currentList;
		}

		return suffixes;
	}

	/// <summary>
	/// Second words start with a space so they read as a separate word after the prefix–suffix
	/// pair.
	/// </summary>
	protected virtual Hashtable CreateNameSecondWords()
	{
		Hashtable secondWords = new Hashtable();
		for(int i = 0; i < 6; i++)
		{
			List<NameMeaning> currentList = new List<NameMeaning>();
			// This empty entry lets a name skip the middle word; for types with no extras it is
			// one of only five entries.
			currentList.Add(new NameMeaning(string.Empty, Meaning.nothing));
			currentList.Add(new NameMeaning(" Dynamics", Meaning.nothing));
			currentList.Add(new NameMeaning(" Mechanics", Meaning.nothing));
			currentList.Add(new NameMeaning(" Hardware", Meaning.nothing));
			currentList.Add(new NameMeaning(" Tracking", Meaning.nothing));
			if(i == (int) BuildingType.Weapon)
			{
				currentList.Add(new NameMeaning(" Munitions", Meaning.weapons));
				currentList.Add(new NameMeaning(" Defense", Meaning.weapons));
				currentList.Add(new NameMeaning(" Military", Meaning.weapons));
				// " Hardware" is also among the shared entries, so the weapon list holds it twice,
				// once tagged nothing and once tagged weapons and tech. That doubles how often
				// this text can be picked there.
				currentList.Add(new NameMeaning(" Hardware", Meaning.weapons, Meaning.tech));
			}
			else if (i == (int) BuildingType.Tech)
			{
				currentList.Add(new NameMeaning(" Software", Meaning.tech));
				currentList.Add(new NameMeaning(" Chips", Meaning.tech));
				currentList.Add(new NameMeaning(" Silicon", Meaning.tech));
				currentList.Add(new NameMeaning(" Wetware", Meaning.tech));
			}
			else if (i == (int) BuildingType.Biology)
			{
				currentList.Add(new NameMeaning(" Genesis", Meaning.biology));
				currentList.Add(new NameMeaning(" Wetware", Meaning.biology));
			}
			secondWords[i] = currentList;
		}

		return secondWords;
	}

	/// <summary>
	/// Postfixes end the name and supply its plural flag; every type gets thirteen shared endings,
	/// and weapon, tech and bank add their own tagged ones.
	/// </summary>
	protected virtual Hashtable CreateNamePostfixes()
	{
		Hashtable postfixes = new Hashtable();
		for(int i = 0; i < 6; i++)
		{
			List<NameMeaning> currentList = new List<NameMeaning>();
			currentList.Add(new NameMeaning(" Inc",          Meaning.nothing, true));
			currentList.Add(new NameMeaning(" LLC",          Meaning.nothing));
			currentList.Add(new NameMeaning(" Incorporated", Meaning.nothing, true));
			currentList.Add(new NameMeaning(" Corporation",  Meaning.nothing));
			currentList.Add(new NameMeaning(" Firm",         Meaning.nothing));
			currentList.Add(new NameMeaning(" Industries",   Meaning.nothing, true));
			currentList.Add(new NameMeaning(" Entity",       Meaning.nothing));
			currentList.Add(new NameMeaning(" Division",     Meaning.nothing));
			currentList.Add(new NameMeaning(" Group",        Meaning.nothing));
			currentList.Add(new NameMeaning(" GmbH",         Meaning.nothing));
			currentList.Add(new NameMeaning(" Conglomerate", Meaning.nothing));
			currentList.Add(new NameMeaning(" Arcology",     Meaning.nothing));
			currentList.Add(new NameMeaning(" Zaibatsu",     Meaning.nothing));

			if(i == (int) BuildingType.Weapon)
			{
				currentList.Add(new NameMeaning(" Security",   Meaning.weapons, true));
				currentList.Add(new NameMeaning(" PMC",        Meaning.weapons));
				currentList.Add(new NameMeaning(" Strikeforce",Meaning.weapons));
			}
			else if (i == (int) BuildingType.Tech)
			{
				currentList.Add(new NameMeaning(" Technologies", Meaning.tech, true));
				currentList.Add(new NameMeaning(" Technology",   Meaning.tech));
			}
			else if (i == (int) BuildingType.Bank)
			{
				currentList.Add(new NameMeaning(" Bank",       Meaning.bank));
				currentList.Add(new NameMeaning(" Securities", Meaning.bank, true));
				currentList.Add(new NameMeaning(" Exchange",   Meaning.bank));
			}

			postfixes[i] = currentList;
		}

		return postfixes;
	}
}

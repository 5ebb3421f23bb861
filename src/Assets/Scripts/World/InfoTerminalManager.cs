/*
 * Generates and holds the blurb an info terminal shows for the building it sits under. Start looks
 * up a BuildingManager on the parent and calls GenerateText, which builds a four-part sentence
 * from the building's name, plural flag and meaning list, swaps in fixed text for certain name
 * substrings, and appends the building ID. OpenInfo passes this terminal to InfoGUI and then
 * switches the game to its info state, while the getters expose the text and parent building.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InfoTerminalManager : MonoBehaviour {
	private Renderer _screen ;
	private BuildingManager _parentBuilding ;
	private string _text ;
	
	/// <summary>
	/// Placeholder text; it stays in place whenever GenerateText exits early because no parent
	/// building was found.
	/// </summary>
	public InfoTerminalManager (){_text = "InfoTerminalDebugText";}

	public virtual void  Awake (){
		// Caches the renderer on the child named Screen, which this terminal expects to have.
		_screen = (transform.FindChild("Screen").GetComponent(typeof(Renderer)) as Renderer);
	}
	
	public virtual void  Start (){
		//Generate text
		if(transform.parent)_parentBuilding = (transform.parent.GetComponent(typeof(BuildingManager)) as BuildingManager);
		GenerateText();
	}

	public virtual string  getText (){
		return _text;
	}
	
	public virtual BuildingManager  getParentBuilding (){
		return _parentBuilding;
	}
	
	/// <summary>
	/// Hands this terminal to InfoGUI first, then switches the game state to info.
	/// </summary>
	public virtual void  OpenInfo (){
		InfoGUI.instance.setInfoTerminal(this);
		GameStateMachine.instance.setstate_info();
	}

	/// <summary>
	/// Builds "[The] name specializes in verb adjective noun. They are also rumored to clause."
	/// with each word list chosen by one entry of the building's meaning list, then may replace it
	/// all for special names and always adds the ID.
	/// </summary>
	public virtual void  GenerateText (){
		if(!_parentBuilding){
			return;	//early exit if we don't have a parent
		}
		/*
		What the fuck is this control structure? 

		(1)Set terminal text to "The [name] specializes in [verbing] some [adjective] [naoun] and is
		(2)generally known for [adjective] [noun] and [verb ing] [noun]"
		*/

		
		
		string name = _parentBuilding.getName();
		// A null or empty building name falls back to a fixed placeholder name.
		if(string.IsNullOrEmpty(name) || name == string.Empty) name = "Derpcorp";
		
		_text = string.Empty;
		
		// Plural names drop the leading article.
		if(!_parentBuilding.getNameIsPlural()) _text = "The ";
		_text += name + " specializes in ";
		
		// An empty meaning list gets weapons added, so Count is at least one and the modulo steps
		// below never divide by zero.
		List<Meaning> meanings = _parentBuilding.getNameMeanings();
		//if we don't...set one
		if(meanings.Count == 0) meanings.Add(Meaning.weapons);
		
		// Range(0,10) yields 0 to 9, then wraps into the list; with three meanings, index 0 comes
		// up four times in ten and indexes 1 and 2 three times each.
		int index = Random.Range(0,10) % meanings.Count;
		Meaning currentMeaning = meanings[index];
		// A nothing meaning is swapped for a random one of the enum's integer values 0 to 5, drawn
		// separately for each of the four words.
		if(currentMeaning == Meaning.nothing)currentMeaning = (Meaning)Random.Range(0,6);
		// If the meaning matches no case, this single empty string is what gets picked, so the
		// word comes out empty.
		string[] text = new string[]{string.Empty}; //start nothing
		switch(currentMeaning){//switch start
			case Meaning.space:
				text = new string[]{"constructing","building","orbiting","launching"};
				break;
			case Meaning.weapons:
				text = new string[]{"weaponizing","fabbing","creating","manufacturing"};
				break;
			case Meaning.country:
				text = new string[]{"nationalizing","seizing","defending"};
				break;
			case Meaning.tech:
				text = new string[]{"designing","fabbing","constructing","assembling","3D printing"};
				break;
			case Meaning.biology:
				text = new string[]{"growing","splicing","generating"};
				break;
			case Meaning.bank:
				text = new string[]{"purchasing","hoarding","selling","uncovering","discovering","hiding"};
				break;
		}//end switch
		// The integer Range excludes its maximum, so the pick is always a valid index.
		_text += text[Random.Range(0,text.Length)] + " ";
		
		
		//second meaning adjectives
		index = (index + 1)%meanings.Count;
		// Each part steps one place further through the list, wrapping around; with two meanings
		// starting at index 1, verb, adjective, noun and clause use indexes 1, 0, 1, 0, and with
		// one meaning all four share it.
		currentMeaning = meanings[index];
		if(currentMeaning == Meaning.nothing)currentMeaning = (Meaning)Random.Range(0,6);
		string[] adjectives = new string[]{string.Empty}; //start nothing
		switch(currentMeaning){//switch start
			case Meaning.space:
				adjectives = new string[]{"epic","spaced-based","orbital","flying","Zero-G","giant","enormous","gigantic"};
				break;
			case Meaning.weapons:
				adjectives = new string[]{"lethal","deadly","'non-lethal'"};
				break;
			case Meaning.country:
				adjectives = new string[]{"government","national","private"};
				break;
			case Meaning.tech:
				adjectives = new string[]{"epic","high-tech","cutting-edge","quantum","tiny","miniature","quantum"};
				break;
			case Meaning.biology:
				adjectives = new string[]{"biological","human","animal","hybrid"};
				break;
			case Meaning.bank:
				adjectives = new string[]{"lucrative","expensive","valuable","sensitive","secret","hidden","cryptographic"};
				break;
		}//end switch
		_text += adjectives[Random.Range(0,adjectives.Length)] + " ";
		
		
		//third meaning nouns
		index = (index+1)%meanings.Count;
		currentMeaning = meanings[index];
		if(currentMeaning == Meaning.nothing)currentMeaning = (Meaning)Random.Range(0,6);
		
		string[] nouns = new string[]{string.Empty}; //start nothing
		switch(currentMeaning){//switch start
			case Meaning.space:
				nouns = new string[]{"space stations","orbital fortresses","dwarf planets","satellites","megaconstructs"};
				break;
			case Meaning.weapons:
				nouns = new string[]{"arms","munitions","weapons"};
				break;
			case Meaning.tech:
				nouns = new string[]{"circuitry","mechanisms","mechs","bots","robots","androids","devices","nanites"};
				break;
			case Meaning.biology:
				nouns = new string[]{"wetware","organs","body parts","eyes","musculature","DNA"};
				break;
			case Meaning.bank:
				nouns = new string[]{"assets","stocks","bonds","advertisements","information","info","biz"};
				break;
			case Meaning.country:
				nouns = new string[]{"territory","citizens","phyles"};
				break;
		}//end switch
		// Nouns end the first sentence, so they carry the period.
		_text += nouns[Random.Range(0,nouns.Length)] + ". ";
		
		
		_text += "They are also rumored to ";
		//fourth meaning verbs
		index = (index+1)%meanings.Count;
		currentMeaning = meanings[index];
		
		if(currentMeaning == Meaning.nothing)currentMeaning = (Meaning)Random.Range(0,6);
		string[] verbs = new string[]{string.Empty}; //start nothing
		switch(currentMeaning){//switch start
			case Meaning.space:
				verbs = new string[]{"cause large-scale environmental devastation.","be building an ion cannon.",
					"be getting reeeeeal weird up there in space.","have secretly been in contact with aliens.","control the weather with satellites."
				};
				break;
			case Meaning.weapons:
				verbs = new string[]{"provide assassins for hire.","create weapons outlawed by the Protocol.",
					"test their inventions on transients.","have invented the vuvuzela.","conceal the harmful radioactive effects of their products."
					,"cyberize animals for use as guards and living weapons."
				};
				break;
			case Meaning.tech:
				verbs = new string[]{"be hiding a facility constructing giant robots.","tinker with outlawed AI.","focus entirely on copying other corporation's technology.",
					"introduce faults into devices they send to certain ethnic groups.","be researching a device that can cause targeted earthquakes of devastating magnitudes.",
					"steal all manner of private data.","steal information through their customer's optical and auditory implants."
					,"have been the ones who shattered Neutrality on the old Net."
				};
				break;
			case Meaning.biology:
				verbs = new string[]{"attempt to control people via neuroimplants.","cause large-scale environmental devastation.",
					"harvest orphan organs.","be controlled by gene-spliced lizard people.","experiment with outlawed human cloning.",
					"have caused the Grey Plague.","be the reason why everything tastes like chicken.",
					"have created, but ultimately to have destroyed, adorable cat people."
				};
				break;
			case Meaning.bank:
				verbs = new string[]{"require that people use their bodies as loan collateral.","cause 'Natural' disasters in order to gouge nearby populations.",
					"have been the ones who made the rent too damn high.","sell incriminating information on their own customers.",
					"have built the company on corruption, sabotage and credit fraud.","charge even their own employees for parking."
				};
				break;
			case Meaning.country:
				verbs = new string[]{"foment rebellion in unfriendly nations and corporations.","research horrifing new medical procedures on their own citizens.",
					"consider themselves perpetually at war with all other corporate entities.","use false-flag attacks to trick other corporations into asking for their help."
				};
				break;
		}//end switch
		// Each clause already ends with its own period, so nothing more is appended.
		_text += verbs[Random.Range(0,verbs.Length)];
		
		
		// --- SPECIAL CORPORATIONS --- //
		if(name.Contains("Lizzip")) _text = name + " specializes in creating top-of-the-line human-machine interfaces and cybernetics. This corporation has nearly cornered the market, which is not surprising given the rumor that they reportedly control people's buying habits via their implants.";
		else if(name.Contains("Vinhcorp Pharma")) _text = name + " is known primarily for P-H03N1X, a high demand drug that invigorates the body but sometimes turns people ginger. And evil.";
		else if(name.Contains("Nap")) _text = name + " serves advertisements to people against their will while they sleep. They are also rumored to be training sleeper agents disguised as cooks.";
		else if(name.Contains("Marestorm")) _text = name + " started off as Marestorm Games in the early '10s, but quickly transitioned to creating training simulations for private military corporations. Rumor has it their murderous work contains code untouched since 2014.";
		else if(name.Contains("Smash/Riot")) _text = name + " specializes in hostile cyberbrain takeovers utilizing their advanced Trisector module, which is rumored to now include accelerated cyberbrain defense piercing and control.";
		else if(name.Contains("Pelagic")) _text = name + " specializes both cyberpsace and high seas piracy. Their flagship is called The Luminux. Despite being cheerfully colorful, it is exceedingly dangerous.";
		else if(name.Contains("W01Fx10")) _text = name + "'s androids are rumored to contain secret assassination protocols. Supposedly, the stealthy androids will reduce their victims to piles of ash.";
		else if(name.Contains("RhyssCorp")) _text = name + " is a weapon manufacturing group specializing in exotic weaponry. These weapons are rumored to be unreliable, sometimes killing the user and anyone around them, but no hard evidence of this exists";
		else if(name.Contains("Iwasa")) _text = name + " deals in ancient Japanese weapons. They are also reported to be working on hush-projects cloning Musashi Miyamoto and other samurai for use as assassins.";
		else if(name.Contains("Made in DNA")) _text = name + " started as an adult science fiction focusing on transhuman themes, but quickly moved into making posthuman escort androids a reality.";
		else if(name.Contains("Kactus")) _text = "Kactus Organizational Terrorism Protection! Do your Employees keep going Rogue? Gamify your workplace now! Reward menial tasks with our ‘XP’ system, monitor key strokes with our ‘Cheat prevention’ software then combine it with our automated hallway turrets and ‘Whack the mole’ corporate enforcement program and you can say goodbye to industrial espionage for good! Come try Kactus Games. A psych evaluation has never been so much fun!";
		else if(name.Contains("Channel 4047")) _text = "Channel 4047 started on distributors like Youtube, but quickly moved to the EyeTron and CyberNet. Theories of exotic retention technology have been supported by anecdotes of people sitting mindlessly, staring Channel 4047 for hours, as if hypnotized.";
		else if(name.Contains("Toma-Bot")) _text = name + " specializes in creating semi-sentient mechanical lifeforms designed to take over menial tasks. Unfortunately, they sometimes attempt to replace their owners entirely.";
		else if(name.Contains("Gym Sterling")) _text = name + " is a specialized gym for game developers run by cyborg slave driver Sterling. His haranguing is so effective that devs have been known to work themselves into early graves to please him.";
		else if(name.Contains("Gisborne Industries")) _text = name + " is a London-based military contractor specializing in AI. Founded by Guy Gisborne in 2014, Gisborne is known for its security training software known as Volume.";
		

		//Add the "Serial Number"
		BuildingID ID = _parentBuilding.getID();
		
		// The special-name checks above replace all generated text, first match in order winning,
		// and some of them drop the name from the start; this ID suffix, e.g. "\n(2,-1,3)", is
		// appended in every case.
		_text += "\n(" + ID.TerrainX + "," + ID.TerrainZ + "," + ID.Index + ")";
	}//end function
}

/*
 * Defines the general passive Mod item. Its constructor sets the level, rarity and icon, picks a
 * fixed name for each of five rarities and computes the value. No affixes are added here. ToolTip
 * lists the name, rarity, an equip hint, affixes and value.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

// General Mod

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Mod : Item
{
		public Mod () : this (RarityType.Common, 1)
		{
		}

		public Mod (RarityType rarity, int itemLevel)
		{
				_itemLevel = itemLevel;
				_rarity = rarity;
				_icon = IconIndex.Mod;

				// Determine Name *Unnecessary*
				float value = UnityEngine.Random.value;

				// A rarity outside these five leaves _name unset by this constructor.
				if (rarity == (RarityType.Common))
						_name = "Grey Hat Modchip";
				else if (rarity == (RarityType.Uncommon))
						_name = "Black Hat Module";
				else if (rarity == (RarityType.Rare))
						_name = "Akihabara Gold Standard";
				else if (rarity == (RarityType.Epic))
						_name = "Downloadable RAM";
				else if (rarity == (RarityType.Unique))
						_name = "Biosoft Mod";

				base.DetermineValue ();
		}

		public override string ToolTip ()
		{
				string uiText = _name + "\n" + _rarity + " <color=cyan>Mod</color>\n";

				uiText += "Equip for a passive benefit\n";

				uiText += this.GetAffixTooltip ();
				uiText += this.GetValueTooltip ();
				
				return uiText;
				
		}
}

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

				RarityType _val = rarity;
				if (_val == (RarityType.Common))
						_name = "Grey Hat Modchip";
				else if (_val == (RarityType.Uncommon))
						_name = "Black Hat Module";
				else if (_val == (RarityType.Rare))
						_name = "Akihabara Gold Standard";
				else if (_val == (RarityType.Epic))
						_name = "Downloadable RAM";
				else if (_val == (RarityType.Unique))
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

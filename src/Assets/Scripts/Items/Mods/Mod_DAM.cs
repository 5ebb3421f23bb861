/*
 * Defines a unique passive Mod with a fixed name and a PercentRAM affix of 30. Mod's constructor
 * runs first, and this one overwrites its level, rarity, icon and name before recomputing the
 * value.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class DAM8350 : Mod
{
		public DAM8350 () : this (1)
		{
		}
		
		public DAM8350 (int itemLevel)
		{
				_itemLevel = itemLevel;
				_rarity = RarityType.Unique;
				_icon = IconIndex.Mod;
				_name = "Rem's DAM-8350";

				// The affix is added after the base constructor has run, and DetermineValue is
				// called afterwards so the value reflects it.
				base.addAffix (Affix.PercentRAM, 30);
				
				base.DetermineValue ();
		}
		
		public override string ToolTip ()
		{
				string uiText = _name + "\n" + _rarity + " DAM <color=cyan>Mod</color>\n";
				
				uiText += "Equip for a passive benefit\n";
				
				uiText += this.GetAffixTooltip ();
				uiText += "Here's your DAM-8350!\n";
				uiText += this.GetValueTooltip ();
				
				return uiText;
				
		}
}

/*
 * Defines a unique Scope variant with fixed stats: a zoom effect of 10, a RAM cost rolled from 10
 * to 14, and a Homing affix of 25. It keeps Scope's zoom behaviour and replaces only the tooltip
 * text.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
using Newtonsoft.Json;

// Scope Ability

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class LennasInspection : Scope
{
		public LennasInspection () : this (1)
		{
		}

		public LennasInspection (int itemLevel)
		{
				// Scope's parameterless constructor runs first and may fill these fields from a
				// random payload. The assignments here overwrite them.
				_itemLevel = itemLevel;
				_rarity = RarityType.Unique;
				_icon = IconIndex.Scope;
				_name = "Lenna's Inspection";
				_effect = 10;
				// The integer overload of Random.Range excludes its upper bound, so the cost is 10
				// to 14.
				_ramConsumed = UnityEngine.Random.Range (10, 15);

				base.addAffix (Affix.Homing, 25);

				base.DetermineValue ();
		}

		public override string ToolTip ()
		{
				string uiText = _name + "\n" + _rarity + " Scope Ability\n";

				uiText += "Activate to Zoom In\n";
				uiText += "----------\n";
				
				// The displayed zoom is 125 minus the effect, so an effect of 10 shows as 115.
				float bonus = Mathf.Max (0, 125 - getEffect ());
				uiText += "Zoom: " + bonus + "\n";
				uiText += "Cooldown: " + this.getCooldown () + "\n";

				uiText += this.GetRAMToolTip ();
				uiText += this.GetAffixTooltip ();
				uiText += "I spy 34 things!\n";
				uiText += this.GetValueTooltip ();
				
				return uiText;
				
		}
}

/*
 * Defines a unique passive Mod named "Porta Device" that carries a ChanceToTeleport affix of 30.
 * Its tooltip adds a line saying attackers may teleport away. Mod's constructor runs first, and
 * the values set here override the ones it set.
 */
using UnityEngine;
using Newtonsoft.Json;
using UnityScript.Lang;

// General Mod

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class PortaDevice : Mod
{
		public PortaDevice () : this (1)
		{
		}
		
		public PortaDevice (int itemLevel)
		{
				_itemLevel = itemLevel;
				_rarity = RarityType.Unique;
				_icon = IconIndex.Mod;
				_name = "Porta Device";
				
				// The affix is added before DetermineValue so the computed value includes it.
				base.addAffix (Affix.ChanceToTeleport, 30);
				
				base.DetermineValue ();
		}
		
		public override string ToolTip ()
		{
				string uiText = _name + "\n" + _rarity + " <color=cyan>Mod</color>\n";
				
				uiText += "Equip for a passive benefit\n";
				uiText += "Attackers may teleport away\n";
				
				uiText += this.GetAffixTooltip ();
				uiText += "\"You can't touch this\"\n";
				uiText += this.GetValueTooltip ();
				
				return uiText;
				
		}
}

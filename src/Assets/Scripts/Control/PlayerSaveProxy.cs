/*
 * Public fields only, so Newtonsoft's serializer writes each one as a JSON property and reads it
 * back by name.
 */
using System;
using System.Collections.Generic;

// One character as saved by SaveToFile (filled by InventoryControl.SaveCharacter).
[Serializable]
public class PlayerSaveProxy {
	public string Name;
	public int XP;
	public int Level;
	public int TalentPoints;
	public Dictionary<Affix, float> Talents;
	public int PerkPoints;
	public Dictionary<Affix, float> Perks;
	public bool Hardcore;
	public int Credits;
	public Item[] Equipment;
	public Item[] Inventory;
	public bool Cheater;
	public int HighestServerHacked;
}

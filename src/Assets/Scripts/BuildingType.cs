public enum BuildingType {
	// Weapon..Tech are 0..5: the name generator and the store draw Range(0,6).
	Weapon = 0, Weapons = Weapon, Bank = 1, Country = 2, Space = 3, Biology = 4, Tech = 5,
	Misc = 6, Dark = 7, Swarm = 8
}

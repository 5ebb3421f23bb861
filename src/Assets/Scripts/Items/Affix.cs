/// <summary>
/// Item, talent and perk stats; Perk-prefixed values are perks, and NULL_AFFIX, declared last,
/// means no affix. Values follow declared order, so inserting one renumbers every later value.
/// </summary>
public enum Affix {
	HackSpeed, HackTimeFlat, HackRange, WeaponDamagePercentage, WeaponDamageFlat, WeaponRange,
	MovementSpeed, LootFind, RAM, PercentRAM, AttackSpeed, Accuracy, MaxHealth, MaxHealthPercentage, Defense,
	CritChance, CritMultiplier, RAMPerSecond, RAMPerSecondPercentage, ChanceToPierce, Drunk, Knockback, Homing,
	ChanceToRicochet, ChanceToColorize, Thorns, LevelRequirementReduced, XPPercentage, ChanceToTeleport,
	PerkSniperHoming, PerkLowHPDamageBonus, PerkMineMovementSpeed, PerkLasgunPiercing, PerkMoreDiscs,
	PerkDrunkenMaster, PerkStandingStillDamageBonus, PerkMovingForwardDamageBonus, PerkColorizeConverts,
	PerkGITSfishDoubler, PerkAimbotProjectiles, PerkThornsPower,
	NULL_AFFIX
}

/// <summary>
/// Affixes an enemy can carry; declared order sets their integer values.
/// </summary>
public enum EnemyAffixes {
	Cloaking, FireEnchant
}

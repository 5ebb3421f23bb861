/*
 * Adds an affix's component to an enemy; EnemySpawner uses the shared instance.
 */
using UnityEngine;

// Gives an enemy its affix component
public class EnemyAffixManager
{
	public static EnemyAffixManager instance = new EnemyAffixManager();

	public virtual EnemyAffix SetupAffix(EnemyAffixes affix, GameObject enemy)
	{
		switch (affix)
		{
			case EnemyAffixes.Cloaking: return enemy.AddComponent(typeof(Cloaking)) as EnemyAffix;
			// Every affix except Cloaking becomes FireEnchant.
			default: return enemy.AddComponent(typeof(FireEnchant)) as EnemyAffix;
		}
	}
}

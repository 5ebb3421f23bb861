using System;

// Which enemy EnemySpawner makes and at what level (a minion's effect, 5 for the shark).
[Serializable]
public class EnemySpawn {
	public EnemyIndex Index;
	public float Level;

	public EnemySpawn (EnemyIndex index, float level) {
		Index = index;
		Level = level;
	}
}

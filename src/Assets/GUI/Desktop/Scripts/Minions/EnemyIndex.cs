/// <summary>
/// Enemy kinds that EnemySpawn names, numbered 0 (Cat) to 7 (Spider).
/// </summary>
public enum EnemyIndex {
	Cat, Crab, CrabMustache, Hopper, Probe, Scorpion, Shark, Spider
}

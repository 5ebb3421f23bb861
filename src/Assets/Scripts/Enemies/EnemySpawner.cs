/*
 * Spawns enemy prefabs with SpawnManager.NetworkSpawn and sets each one up through
 * EnemyAI.SetupEnemy. Minions take their owner's inventory transform, colour and level. Building
 * enemies take the building's loot level and colour, or level 1 and red when there is no
 * BuildingManager. Waves can add one affix to each enemy afterwards.
 */
using System;
using System.Collections;
using UnityEngine;

// Makes every enemy over the network: building waves, bosses and the players' minions
[Serializable]
public class EnemySpawner : Photon.MonoBehaviour
{
	[NonSerialized]
	public static EnemySpawner instance;

	/// <summary>
	/// Indexed by (int)EnemyIndex; by default each entry is the enum member's name.
	/// </summary>
	public string[] Enemies = Enum.GetNames(typeof(EnemyIndex)); // prefab names, by EnemyIndex

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	// EnemySpawn.Level is the enemy's size: 1 for minions, 5 for the shark
	protected virtual GameObject Spawn(EnemySpawn spawn, Vector3 position, Transform originator, Transform target, int level, Color color, int ramConsumed, Minion minion)
	{
		GameObject enemy = SpawnManager.NetworkSpawn(Enemies[(int)spawn.Index], position, Quaternion.identity);
		EnemyAI ai = enemy.GetComponent(typeof(EnemyAI)) as EnemyAI;
		ai.SetupEnemy(originator, target, level, spawn.Level, color, ramConsumed, minion);
		return enemy;
	}

	public virtual GameObject SpawnThisMinion(Minion minion, Vector3 position, EnemySpawn spawn)
	{
		InventoryControl inventory = minion.getInventory();
		// A minion is spawned with a null target.
		return Spawn(spawn, position, inventory.transform, null, (int)minion.getMinionLevel(), inventory.GetColor(), minion.getRamConsumed(), minion);
	}

	public virtual GameObject SpawnThisEnemy(Transform parent, Vector3 position, EnemySpawn spawn, Transform target)
	{
		BuildingManager building = parent.GetComponent(typeof(BuildingManager)) as BuildingManager;
		return Spawn(spawn, position, parent, target, building ? building.getLootLevel() : 1, building ? building.getColor() : Color.red, 0, null);
	}

	// One crawler on each spawn point, at the building's level and in its colour, sent after the hacker
	public virtual UnityScript.Lang.Array SpawnEnemyWave(Transform building, UnityScript.Lang.Array spawnPositions, BuildingType type, Transform hacker)
	{
		UnityScript.Lang.Array spawned = new UnityScript.Lang.Array();
		for (int i = 0; i < spawnPositions.Count; i++)
			spawned.Add(SpawnThisEnemy(building, (Vector3)spawnPositions[i], new EnemySpawn(EnemyIndex.Spider, UnityEngine.Random.Range(0.8f, 1.2f)), hacker));
		// The spawn sound plays once per wave, and only if at least one enemy spawned.
		if (spawned.Count > 0)
			SoundManager.PlayClipAtPoint(PrefabContainer.instance.getEnemySpawnSound(), building.position);
		return spawned;
	}

	public virtual UnityScript.Lang.Array SpawnEnemyWave(Transform building, UnityScript.Lang.Array spawnPositions, BuildingType type, Transform hacker, EnemyAffixes affix)
	{
		UnityScript.Lang.Array spawned = SpawnEnemyWave(building, spawnPositions, type, hacker);
		// The affix is added after spawning, so every enemy in the wave gets the same one.
		foreach (GameObject enemy in spawned)
			EnemyAffixManager.instance.SetupAffix(affix, enemy);
		return spawned;
	}

	// A teleported enemy reappears on every client at the same moment
	[RPC]
	public virtual void WakeEnemyAfterDelay(int viewID, double startTime, Color color)
	{
		StartCoroutine(WakeLater(viewID, startTime, color));
	}

	protected virtual IEnumerator WakeLater(int viewID, double startTime, Color color)
	{
		// Waits for the time left until startTime on the Photon clock; a startTime already past
		// gives no real wait.
		yield return new WaitForSeconds((float)(startTime - PhotonNetwork.time));
		GameObject enemy = PhotonViewHelper.GetGameObject(viewID);
		// The enemy may be gone by then, so nothing happens if its view no longer resolves.
		if (!enemy)
			yield break;
		enemy.SetActive(true);
		GameObject particles = (GameObject)Instantiate(PrefabContainer.instance.getParticle(ParticleIndex.Teleparticles), enemy.transform.position, Quaternion.identity);
		Teleparticles tp = particles.GetComponent(typeof(Teleparticles)) as Teleparticles;
		if (tp)
			tp.Setup(color, enemy.transform);
	}
}

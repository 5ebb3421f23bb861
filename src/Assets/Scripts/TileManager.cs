/*
 * Spawns the city's buildings and indexes them, so each client can find its own copy of a building
 * by BuildingID. GetSeed creates the room property RandomSeed on first need, and that seed feeds
 * every CustomRandom here, so the same seed and tile give the same lots and prefab choices.
 * Special buildings add their rect to _reserved, and SpawnLots skips any lot overlapping a
 * reserved rect, so they must be spawned before the tiles they cover. The Master/Relay pairs send
 * a building's hack events by RPC, and the receiving relay looks up its local copy and passes the
 * call on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TileManager : Photon.MonoBehaviour
{
	/// <summary>
	/// Awake sets this and OnApplicationQuit clears it, so the last TileManager to wake wins;
	/// FactionManager reads it to find a damage packet's building.
	/// </summary>
	[NonSerialized]
	public static TileManager instance;

	public string EndBuilding = "EndBuilding";
	public string StoreBuilding = "StoreBuilding";
	public string TutorialBuilding = "TutorialBuilding";
	public float EndBuildingDistance = 2.5f; // in tiles from the origin

	/// <summary>
	/// Keyed by Key(id). A later spawn with the same key replaces the entry, and a destroyed
	/// building stays here but reads as null in GetBuildingManager.
	/// </summary>
	private Dictionary<string, BuildingManager> _buildings = new Dictionary<string, BuildingManager>();
	/// <summary>
	/// This rect covers x and z from -4 to 6.
	/// </summary>
	private List<Rect> _reserved = new List<Rect>() { new Rect(-4, -4, 10, 10) }; // keep the spawn point clear

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	public virtual int GetSeed()
	{
		// Needs a joined room; PhotonNetwork.room is used without a null check.
		object seed = PhotonNetwork.room.customProperties["RandomSeed"];
		if (seed != null)
			return (int)seed;
		ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
		// Random.Range with int arguments excludes the max, so the seed falls in 151..10008.
		roomProperties.Add("RandomSeed", UnityEngine.Random.Range(151, 10009));
		PhotonNetwork.room.SetCustomProperties(roomProperties);
		return (int)roomProperties["RandomSeed"];
	}

	private static string Key(BuildingID id)
	{
		// For example, tile (2, -1) with index 5 gives "2,-1,5". Lot indexes start at 1 and
		// special buildings use -2 to -4, so the two never share a key on one tile.
		return id.TerrainX + "," + id.TerrainZ + "," + id.Index;
	}

	public virtual BuildingManager GetBuildingManager(BuildingID id)
	{
		BuildingManager result = null;
		// A null id, an unknown key or a destroyed manager all give null.
		if (id != null && _buildings.TryGetValue(Key(id), out result) && result)
			return result;
		return null;
	}

	public virtual Transform GetBuilding(BuildingID id)
	{
		BuildingManager manager = GetBuildingManager(id);
		return manager ? manager.transform : null;
	}

	private BuildingManager SpawnBuilding(string prefab, Rect rect, CustomRandom rng, int terrainX, int terrainZ, int index)
	{
		BuildingID id = new BuildingID();
		id.TerrainX = terrainX;
		id.TerrainZ = terrainZ;
		id.Index = index;
		BuildingManager manager = SpawnManager.instance.SpawnBuilding(prefab, rect, rng, id);
		_buildings[Key(id)] = manager;
		return manager;
	}

	private BuildingManager SpawnSpecialBuilding(string prefab, Rect rect, int index)
	{
		_reserved.Add(rect);
		// With seed 500, the end building (index -2) gets 498 here. This is separate from the
		// unshifted seed that SpawnEndBuilding uses to pick its angle.
		CustomRandom rng = new CustomRandom(GetSeed() + index);
		// The tile is the floor of the rect center over TileSize, so a center just below 0 gives
		// tile -1. Terrains below use rounding instead.
		return SpawnBuilding(prefab, rect, rng, Mathf.FloorToInt(rect.center.x / TerrainManager.TileSize), Mathf.FloorToInt(rect.center.y / TerrainManager.TileSize), index);
	}

	// Finality sits a few tiles out from the start, in a direction drawn from the room seed
	public virtual BuildingManager SpawnEndBuilding()
	{
		CustomRandom rng = new CustomRandom(GetSeed());
		float angle = (float)rng.Range(0.0, 2 * Math.PI);
		// For example, angle 0 puts the center at (2.5 × TileSize, 0); the 40 by 40 rect is then
		// centered on the rounded point.
		Vector2 center = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * EndBuildingDistance * TerrainManager.TileSize;
		return SpawnSpecialBuilding(EndBuilding, new Rect(Mathf.Round(center.x) - 20, Mathf.Round(center.y) - 20, 40, 40), -2);
	}

	public virtual void SpawnInitialStore()
	{
		// Covers x and z from 10 to 24.
		SpawnSpecialBuilding(StoreBuilding, new Rect(10, 10, 14, 14), -3);
	}

	public virtual BuildingManager SpawnTutorialBuilding()
	{
		// Covers x from -20 to -10 and z from 8 to 18.
		return SpawnSpecialBuilding(TutorialBuilding, new Rect(-20, 8, 10, 10), -4);
	}

	// Lots and buildings of a tile come from the tile coordinates and the room seed, so every client builds the same city
	public virtual void SpawnBuildingsOnTerrain(GameObject terrain, bool useCoroutine)
	{
		Vector3 corner = terrain.transform.position;
		// Rounding assumes the terrain corner sits on a multiple of TileSize.
		int terrainX = Mathf.RoundToInt(corner.x / TerrainManager.TileSize);
		int terrainZ = Mathf.RoundToInt(corner.z / TerrainManager.TileSize);
		// Long arithmetic avoids int overflow: seed 500 at tile (1, 2) gives 500·1000003 + 7919 +
		// 2·104729 = 500218877.
		CustomRandom rng = new CustomRandom(GetSeed() * 1000003L + terrainX * 7919L + terrainZ * 104729L);
		float half = TerrainManager.TileSize * 0.5f;
		UnityScript.Lang.Array lots = LotCreator.CreateLots(corner + new Vector3(half, 0, half), rng);
		ChunkManager chunk = (ChunkManager)terrain.GetComponent(typeof(ChunkManager));
		// The coroutine spawns one building per frame; otherwise the loop below drains the
		// enumerator at once.
		if (useCoroutine)
			StartCoroutine(SpawnLots(lots, rng, terrainX, terrainZ, chunk, true));
		else
			for (IEnumerator e = SpawnLots(lots, rng, terrainX, terrainZ, chunk, false); e.MoveNext(); ) { }
	}

	protected virtual IEnumerator SpawnLots(UnityScript.Lang.Array lots, CustomRandom rng, int terrainX, int terrainZ, ChunkManager chunk, bool wait)
	{
		string[] buildings = TerrainManager.instance.Buildings;
		float[] chances = new float[buildings.Length];
		for (int i = 0; i < chances.Length; i++)
			chances[i] = i == 0 ? 20 : 1;
		for (int i = 0; i < lots.length; i++)
		{
			Rect lot = (Rect)lots[i];
			// The draw happens before the blocked check, so a skipped lot still uses one number
			// from rng.
			int choice = Randomizer.Choose(chances, rng);
			bool blocked = false;
			foreach (Rect r in _reserved)
				blocked |= r.x < lot.x + lot.width && lot.x < r.x + r.width && r.y < lot.y + lot.height && lot.y < r.y + r.height;
			if (blocked)
				continue;
			// The index is the lot's position, so a blocked lot leaves a gap in the numbering.
			chunk.AddBuilding(SpawnBuilding(buildings[choice], lot, rng, terrainX, terrainZ, i + 1));
			if (wait)
				yield return null;
		}
	}

	// Relays: the master's building calls these, and every other client runs the same method on its copy
	public virtual void SetupHackMaster(BuildingID id, Vector3 point, float range, int linkViewID, int hackerViewID, float lootFind)
	{
		photonView.RPC("SetupHackRelay", PhotonTargets.Others, id, point, range, linkViewID, hackerViewID, lootFind);
	}

	public virtual void SetupHackForThatGuy(BuildingID id, Vector3 point, float range, int linkViewID, int hackerViewID, float lootFind, PhotonPlayer player)
	{
		// Reaches only the given player, not every other client.
		photonView.RPC("SetupHackRelay", player, id, point, range, linkViewID, hackerViewID, lootFind);
	}

	[RPC]
	protected virtual void SetupHackRelay(BuildingID id, Vector3 point, float range, int linkViewID, int hackerViewID, float lootFind)
	{
		// An id this client has not spawned, or whose building is gone, is dropped without a
		// retry.
		BuildingManager manager = GetBuildingManager(id);
		if (manager)
			manager.SetupHack(point, range, linkViewID, hackerViewID, lootFind);
	}

	public virtual void GhostIntangibleTargeted(BuildingID id, PhotonPlayer player)
	{
		photonView.RPC("GhostIntangibleRelay", player, id);
	}

	[RPC]
	protected virtual void GhostIntangibleRelay(BuildingID id)
	{
		BuildingManager manager = GetBuildingManager(id);
		if (manager)
			manager.GhostIntangible();
	}

	public virtual void CancelHackMaster(BuildingID id)
	{
		photonView.RPC("CancelHackRelay", PhotonTargets.Others, id);
	}

	[RPC]
	protected virtual void CancelHackRelay(BuildingID id)
	{
		BuildingManager manager = GetBuildingManager(id);
		if (manager)
			manager.CancelHackSlave();
	}

	public virtual void KillEnemyPhaseMaster(BuildingID id)
	{
		photonView.RPC("KillEnemyPhaseRelay", PhotonTargets.Others, id);
	}

	[RPC]
	protected virtual void KillEnemyPhaseRelay(BuildingID id)
	{
		BuildingManager manager = GetBuildingManager(id);
		if (manager)
			manager.KillEnemyPhaseSlave();
	}

	public virtual void EndHackMaster(BuildingID id)
	{
		photonView.RPC("EndHackRelay", PhotonTargets.Others, id);
	}

	[RPC]
	protected virtual void EndHackRelay(BuildingID id)
	{
		BuildingManager manager = GetBuildingManager(id);
		if (manager)
			manager.EndHackSlave();
	}

	public virtual void KilledPlayerMaster(BuildingID id, string playerName)
	{
		photonView.RPC("KilledPlayerRelay", PhotonTargets.Others, id, playerName);
	}

	[RPC]
	protected virtual void KilledPlayerRelay(BuildingID id, string playerName)
	{
		BuildingManager manager = GetBuildingManager(id);
		if (manager)
			manager.KilledPlayerSlave(playerName);
	}

	public virtual void AddSpawnedEnemiesMaster(BuildingID id, string base64ViewIDs)
	{
		photonView.RPC("AddSpawnedEnemiesRelay", PhotonTargets.Others, id, base64ViewIDs);
	}

	[RPC]
	protected virtual void AddSpawnedEnemiesRelay(BuildingID id, string base64ViewIDs)
	{
		BuildingManager manager = GetBuildingManager(id);
		if (manager)
			manager.AddSpawnedEnemies(base64ViewIDs);
	}
}

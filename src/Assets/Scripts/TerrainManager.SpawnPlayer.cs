using UnityEngine;

public partial class TerrainManager
{
	public string PlayerPrefab = "Player";

	// The local player enters the room at the same point a respawn uses
	private void SpawnPlayer()
	{
		Player = SpawnManager.NetworkSpawn(PlayerPrefab, new Vector3(1, 1.5f, 1), Quaternion.identity).transform;
		GameStateMachine.instance.SetPlayer(Player);
		((ChunkManager)StartingTerrain.GetComponent(typeof(ChunkManager))).SetPlayer(Player);
	}
}

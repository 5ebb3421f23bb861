/*
 * Groups buildings under one chunk. Starting one second after Start and then every second, it
 * turns them all off when the player is farther away than the draw distance and back on when the
 * player is nearer. Buildings and the player are handed in from outside through AddBuilding and
 * SetPlayer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChunkManager : MonoBehaviour
{
	private List<BuildingManager> _buildings;
	private Transform _player;

	private bool _active;
	public ChunkManager()
	{
		_buildings = new List<BuildingManager>();
		_active = true;
	}

	public virtual void Start()
	{
		InvokeRepeating("UpdateBuildingVisibility", 1, 1);
	}

	public virtual void AddBuilding(BuildingManager newBuilding)
	{
		_buildings.Add(newBuilding);
	}

	public virtual void SetPlayer(Transform player)
	{
		_player = player;
	}

	public virtual void UpdateBuildingVisibility()
	{
		// Does nothing until SetPlayer has supplied a player, or if that player object has been
		// destroyed.
		if(!_player)
			return;

		float drawDistance = PlayerPrefs.GetFloat("Camera Far Clip Plane", 500);
		// The saved far clip plane, which defaults to 500, is capped here, so the culling distance
		// is at most 256 units.
		drawDistance = Mathf.Min(drawDistance, 256);

		if(Vector3.Distance(transform.position, _player.position) >
		    drawDistance)
			SetActiveAllBuildings(false);
		else
			SetActiveAllBuildings(true);
	}

	private void SetActiveAllBuildings(bool active)
	{
		// Returns early when the state is unchanged, so the buildings are only touched on a
		// transition.
		if(_active == active)
			return;

		_active = active;

		foreach(BuildingManager buildingManager in _buildings)
		{
			buildingManager.SetActive(active);
		}
	}
}

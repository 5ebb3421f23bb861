/*
 * A singleton that treats its child transforms as the set of buildings. It counts hacked buildings
 * against that total and awards TotalDominance when none remain.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingStatistics : MonoBehaviour
{
	[NonSerialized]
	new
	static public BuildingStatistics instance = null;


	private int _hackedBuildingCount;
	private bool _haveSeenBuildings;

	public void OnApplicationQuit()
	{
		instance = null;
	}


	void Awake()
	{
		instance = this;
		if(instance == null)
			Debug.Log("Could not locate a BuildingStatistics object. \n" +
	          "You have to have exactly one BuildingStatistics in the scene.");
	}

	public virtual int GetTotalBuildings()
	{
		return transform.childCount;
	}

	public virtual void IncrementHackedBuildings()
	{
		_hackedBuildingCount++;

		// The total check stops an empty parent from awarding it. For example, with 3 children the
		// third increment leaves 0 and awards it, but a fourth leaves -1 and does not award it
		// again.
		if(GetBuildingsRemaining() == 0 && GetTotalBuildings() > 0)
			AchievementManager.instance.Achieve(AchievementIndex.TotalDominance);
	}

	public virtual int GetBuildingsRemaining()
	{
		return GetTotalBuildings() - _hackedBuildingCount;
	}
}

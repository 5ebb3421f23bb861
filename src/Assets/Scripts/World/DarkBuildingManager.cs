/*
 * Building variant that keeps its name generator's meanings and plural flag but always names
 * itself Dark Server, adds no info terminal, spawns enemy waves with the Cloaking affix, and adds
 * 50 to its loot find.
 */
using UnityEngine;

[System.Serializable]
public class DarkBuildingManager : BuildingManager {

	protected override void  Randomize ( CustomRandom rng  ){
		_buildingType = BuildingType.Dark;
		
		BuildingNamePacket namePacket = ((this.transform.parent.GetComponent(typeof(BuildingNameGenerator)) as BuildingNameGenerator).GetName(_seed));
		_nameMeanings = namePacket.meanings;
		
		Name = "Dark Server";
		this.gameObject.name = Name;
		_nameIsPlural = namePacket.plural;
	}

	protected override void  AddInfoTerminal ( Bounds BoundingBox, CustomRandom rng  ){
		return;
	}

	protected override UnityScript.Lang.Array SpawnEnemyWaveSpecifics (){
		return EnemySpawner.instance.SpawnEnemyWave(this.transform, SpawnPointPositions(),_buildingType, _hacker, EnemyAffixes.Cloaking);
	}

	protected override float  GetLootFind (){
		return this._lootFind + 50;
	}
}

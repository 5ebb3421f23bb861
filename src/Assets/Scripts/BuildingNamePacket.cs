using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BuildingNamePacket {
	//Default constructor
	public BuildingNamePacket() {
		this.name = "Defaultocorp";
		this.meanings = new List<Meaning>();
		this.buildingType = BuildingType.Weapons;
	}
	
	//Constructor
	public BuildingNamePacket(string newName, List<Meaning> newMeanings, BuildingType newBuildingType, 
	                          bool isPlural) {
		this.name = newName;
		this.meanings = newMeanings;
		this.buildingType = newBuildingType;
		this.plural = isPlural;
	}
	
	public string name;							//Name of the building
	public List<Meaning> meanings;			//Meaning of each part of the building's name
	public BuildingType buildingType;		//Building type of the building
	public bool plural;						//Is the name plural?
}

using System;

// Identifies a building: its terrain tile and its index on that tile. The parameterless id names no building.
[Serializable]
public class BuildingID {
	public int TerrainX;
	public int TerrainZ;
	public int Index = -1;

	public BuildingID () {
	}

	public BuildingID (int terrainX, int terrainZ, int index) {
		TerrainX = terrainX;
		TerrainZ = terrainZ;
		Index = index;
	}

	public override bool Equals (object obj) {
		BuildingID other = obj as BuildingID;
		return other != null && other.TerrainX == TerrainX && other.TerrainZ == TerrainZ && other.Index == Index;
	}

	public override int GetHashCode () {
		return (TerrainX * 397 ^ TerrainZ) * 397 ^ Index;
	}

	public override string ToString () {
		return "(" + TerrainX + "," + TerrainZ + "," + Index + ")";
	}
}

using System;
using UnityEngine;

// One terrain tile's grid for AStar: a cost of 1 is walkable, above 0 climbable (buildings store their height)
[Serializable]
public class TileGraph
{
	public struct Cell
	{
		public Vector3 cameFrom;
		public int cost;
		public int gScore;
		public int fScore;
	}

	public Vector2 offset;
	public int width;
	public int depth;
	public Cell[,] graph;

	public TileGraph(Vector2 offset)
	{
		this.offset = offset;
		width = (int)TerrainManager.TileSize;
		depth = (int)TerrainManager.TileSize;
		graph = new Cell[width, depth];
		for (int x = 0; x < width; x++)
			for (int y = 0; y < depth; y++)
				graph[x, y].cost = 1;
	}
}

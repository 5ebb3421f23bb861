// Stand-in for UnityEngine.Terrain and TerrainData (Unity engine, not shipped here): a size and a splat alphamap kept as float[,,].
using System;

namespace UnityEngine
{
	public class Terrain : Behaviour
	{
		public TerrainData terrainData { get; set; }

		public static Terrain activeTerrain
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Terrain)))
				{
					var t = o as Terrain;
					if (t && t.isActiveAndEnabled) return t;
				}
				return null;
			}
		}
	}

	public class TerrainData : Object
	{
		float[,,] _alpha;
		int _res = 16, _layers = 2;

		public Vector3 size { get; set; } = new Vector3(1000, 600, 1000);
		public int alphamapResolution { get { return _res; } set { _res = value; _alpha = null; } }
		// Unity counts the splat textures; the stand-in lets the host say how many (stand-in setter).
		public int alphamapLayers { get { return _layers; } set { _layers = value; _alpha = null; } }
		public int alphamapWidth => _res;
		public int alphamapHeight => _res;

		float[,,] Map => _alpha ?? (_alpha = new float[_res, _res, _layers]);

		// Maps are indexed [y, x, layer].
		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			var r = new float[height, width, _layers];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int l = 0; l < _layers; l++) r[j, i, l] = Map[y + j, x + i, l];
			return r;
		}

		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			int layers = Math.Min(_layers, map.GetLength(2));
			for (int j = 0; j < map.GetLength(0); j++)
				for (int i = 0; i < map.GetLength(1); i++)
					for (int l = 0; l < layers; l++) Map[y + j, x + i, l] = map[j, i, l];
		}
	}
}

// Stand-in for UnityEngine.Renderer, its kinds, Material and Shader (Unity engine, not shipped here): they keep the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material _shared, _own;
		public bool enabled { get; set; } = true;

		// A renderer with no art gets a blank material, so colours set on it are kept.
		public Material sharedMaterial { get { return _shared ?? (_shared = new Material()); } set { _shared = value; _own = null; } }
		// Like Unity: the first read copies the shared material for this renderer alone.
		public Material material
		{
			get { if (_own == null) _shared = _own = new Material(sharedMaterial); return _own; }
			set { _shared = _own = value; }
		}

		// Nothing hides a renderer but being switched off.
		public bool isVisible => enabled && gameObject.activeInHierarchy;

		// The bounds of a unit cube placed by the transform (the primitives the scenes are made of).
		public Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z))); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];

		public void SetVertexCount(int count) { System.Array.Resize(ref _positions, count); }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
	}

	public class Shader : Object
	{
		internal static readonly Dictionary<string, Color> GlobalColors = new Dictionary<string, Color>();
		public static void SetGlobalColor(string propertyName, Color color) { GlobalColors[propertyName] = color; }
	}

	// Values are kept by property name. Each write replaces the dictionary rather than changing it,
	// so a member-wise copy (Instantiate) never shares later changes with its original.
	public class Material : Object
	{
		Dictionary<string, object> _values = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue { get; set; } = -1;

		public Material() { name = "Default-Material"; }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name; shader = source.shader; renderQueue = source.renderQueue; _values = source._values;
		}

		T Get<T>(string key, T fallback) { object v; return _values.TryGetValue(key, out v) ? (T)v : fallback; }
		void Put(string key, object value) { var d = new Dictionary<string, object>(_values); d[key] = value; _values = d; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetColor(string propertyName, Color color) { Put(propertyName, color); }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetFloat(string propertyName, float value) { Put(propertyName, value); }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTexture(string propertyName, Texture texture) { Put(propertyName, texture); }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "/scale", new Vector2(1, 1)); }
		public void SetTextureScale(string propertyName, Vector2 scale) { Put(propertyName + "/scale", scale); }
	}
}

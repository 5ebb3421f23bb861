// Stand-in for UnityEngine.Texture, Texture2D, MovieTexture, Sprite, Mesh and TextAsset (Unity engine, not shipped here): plain holders of the values set on them.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Empty here, unlike Unity: no pixels are kept and Apply uploads nothing.
		/// </summary>
		public void SetPixels(Color[] colors) { }
		public void Apply() { }
	}

	// A movie plays on the game's clock: it is playing until `duration` seconds have passed (or forever when looping).
	public class MovieTexture : Texture
	{
		float _started = -1;
		public float duration { get; set; }
		public bool loop { get; set; }
		public bool isPlaying => _started >= 0 && (loop || Time.time - _started < duration);
		public void Play() { if (!isPlaying) _started = Time.time; }
		public void Stop() { _started = -1; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		// The box around the vertices; without them, Unity's default cube (as MeshCollider takes it).
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.one);
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 p in vertices) b.Encapsulate(p);
				return b;
			}
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; } = "";
	}
}

/// <summary>
/// Adds flicker to a LaserManager projectile: each physics step spins it about local Z at a rate
/// chosen randomly in Start and picks a random texture scale.
/// </summary>
[System.Serializable]
public class PlasmaBallManager : LaserManager
{
	private int rotateZ;

	private UnityEngine.Renderer _renderer;

	public PlasmaBallManager()
	{
		rotateZ = 40;
	}

	public override void Awake()
	{
		_renderer = (UnityEngine.Renderer)GetComponent(typeof(UnityEngine.Renderer));
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
		rotateZ = UnityEngine.Random.Range(-1000, 1000);
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		transform.Rotate(0, 0, rotateZ * UnityEngine.Time.fixedDeltaTime);
		// The integer Range excludes 4, so each axis is 0 to 3.
		_renderer.material.mainTextureScale = new UnityEngine.Vector2(UnityEngine.Random.Range(0, 4), UnityEngine.Random.Range(0, 4));
	}

	public override void OnDestroy()
	{
		UnityEngine.Object.Destroy(_renderer.material);
	}
}

/// <summary>
/// Makes a hitscan LaserManager shot. Start stretches the object along Z to the range, and on the
/// owning client it raycasts once through everything in range and schedules Die after 0.2 seconds.
/// Every hit gets sparks and optionally a bullet hole, but only local hits on non-friendly,
/// not-yet-hit targets deal damage and knockback. Die refunds consumed RAM to the originator if RAM
/// was in use, then destroys the projectile through the projectile manager.
/// </summary>
[System.Serializable]
public class RailgunManager : LaserManager
{
	private float _startTime;

	private float _lifeTime;

	private UnityEngine.Renderer renderer1;

	private UnityEngine.Renderer renderer2;

	public RailgunManager()
	{
		_lifeTime = 0.2f;
	}

	public override void Start()
	{
		transform.localScale = new UnityEngine.Vector3(1, 1, _range);
		if (_local)
		{
			CheckCollision();
			WaitThenDie();
		}
		_startTime = UnityEngine.Time.time;
		renderer1 = (UnityEngine.Renderer)transform.FindChild("Capsule1").GetComponent(typeof(UnityEngine.Renderer));
		renderer2 = (UnityEngine.Renderer)transform.FindChild("Capsule2").GetComponent(typeof(UnityEngine.Renderer));
		EnableRenderers();
	}

	public override void FixedUpdate()
	{
		// Fades linearly from 1 at Start to 0 at _lifeTime: 0.1 s in gives (0.2 - 0.1) / 0.2 =
		// 0.5, and it turns negative if the object outlives that.
		SetFadeLevel((_lifeTime - (UnityEngine.Time.time - _startTime)) / _lifeTime);
	}

	protected override void CheckCollision()
	{
		UnityEngine.Vector3 forward = transform.forward;
		// The mask covers every layer except Sensors and EnemySensors, so the ray ignores sensor
		// volumes.
		int sensorsMask = ~(1 << (UnityEngine.LayerMask.NameToLayer("Sensors") & 31) | 1 << (UnityEngine.LayerMask.NameToLayer("EnemySensors") & 31));
		UnityEngine.RaycastHit[] hits = UnityEngine.Physics.RaycastAll(transform.position, forward, _range, sensorsMask);
		{
			int i = 0;
			for (; i < hits.Length; i++)
			{
				UnityEngine.RaycastHit hit = hits[i];
				if (_local && !isFriendly(hit.transform) && !TargetHasBeenHit(hit.transform))
				{
					DealDamage(hit.transform, hit.point);
					if (_knockback > 0)
					{
						TryKnockback(hit.transform, _knockback);
					}
					MarkTargetHit(hit.transform);
					// This is checked after marking the target, so it fires once seven or more
					// targets are recorded.
					if (_targetsHit.Count >= 7)
					{
						AchievementManager.instance.Achieve(AchievementIndex.Punchthrough);
					}
				}
				UnityEngine.Quaternion hitQuatOrtho = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, hit.normal);
				UnityEngine.GameObject sparks = SpawnManager.LocalSpawn(PrefabContainer.instance.getParticle(ParticleIndex.Sparks), hit.point, hitQuatOrtho);
				sparks.transform.parent = UnityEngine.GameObject.Find("Temporary Objects").transform;
				UnityEngine.Object.Destroy(sparks, 0.5f);
				if (SpawnBulletHoles)
				{
					// The hole is set 0.01 back along the shot to sit just in front of the
					// surface, and it is parented to the hit object so it stays attached.
					UnityEngine.GameObject bulletHole = UnityEngine.Object.Instantiate(PrefabContainer.instance.getBulletHole(), hit.point - (forward * 0.01f), hitQuatOrtho);
					bulletHole.transform.parent = hit.transform;
				}
			}
		}
	}

	public override void WaitThenDie()
	{
		if (!_local)
		{
			return;
		}
		Invoke("Die", _lifeTime);
	}

	public override void Die()
	{
		if (!_local)
		{
			return;
		}
		if (RamBeingUsed && _damagePacket.Originator != -1)
		{
			RamBeingUsed = false;
			InventoryControl playerInventory = (InventoryControl)PhotonViewHelper.GetComponentOnViewID(_damagePacket.Originator, typeof(InventoryControl));
			if (playerInventory)
			{
				playerInventory.AddRAM(ramConsumed);
			}
		}
		ProjectileManager pMan = GameStateMachine.instance.GetInventory().projectileManager;
		pMan.DestroyProjectileMaster(_projectileIndex);
	}

	public override void SetFadeLevel(float fade)
	{
		UnityEngine.Color col = renderer1.material.GetColor("_TintColor");
		col.a = fade;
		renderer1.material.SetColor("_TintColor", col);
		UnityEngine.Color color = renderer2.material.color;
		color.a = fade;
		renderer2.material.color = color;
	}

	protected override void Drunkify()
	{
	}

	protected override void HomeIn()
	{
	}
}

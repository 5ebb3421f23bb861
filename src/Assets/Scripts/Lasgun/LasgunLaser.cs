/*
 * Drives a continuous beam that is stretched and re-aimed by repeated raycasts rather than flying.
 * setLasgun starts everything: it resolves the owning player and inventory, then schedules RAM
 * charging every second, a looping sound, collision checks at the gun's tick rate and camera sway.
 * Each collision check aims at the crosshair, raycasts along the beam, sets the beam's Z scale to
 * the hit distance and passes hits to ProcessHit for damage, decals and sparks. Die stops the
 * checks, sound and RAM charging, refunds the held charge and destroys the networked object.
 */
using UnityEngine;

[System.Serializable]
public class LasgunLaser : LaserManager {
	protected Lasgun _lasgun;
	protected Transform Quad;
	protected float _scaleWobble;
	/// <summary>
	/// RAM held by the latest charge. It is returned before the next charge and on Die.
	/// </summary>
	protected int _consumedRam;
	protected Transform _lastSparkTarget;
	/// <summary>
	/// Together with _lastSparkTarget, this throttles spark spawning in ProcessHit.
	/// </summary>
	protected float _lastSparkTime;
	
	private Transform _player;
	
	public LasgunLaser () {
		_scaleWobble = 0.15f;
	}
	
	// Use this for initialization
	public override void Start () {
		EnableRenderers();
		Quad = transform.FindChild("Quad");
	}
	
	protected virtual void AimAtTarget () {
		// Only the owning client re-aims, and only while the beam has speed and a gun. Otherwise
		// the current rotation is kept.
		if (speed == 0 || _lasgun == null || !photonView.isMine) return;
		
		LayerMask mask = ~(1 << LayerMask.NameToLayer("Sensors") | 1 << LayerMask.NameToLayer("EnemySensors"));
		// The ray runs through the centre of the screen, so the beam points at whatever is under
		// the crosshair.
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 1000, mask)) transform.LookAt(hit.point);
	}
	
	/// <summary>
	/// Left empty, so the base per-step update does nothing here. The beam only acts through the
	/// invoked CheckLasgunCollision.
	/// </summary>
	public override void FixedUpdate() {}
	
	protected virtual void CheckLasgunCollision () {
		AimAtTarget();
		Vector3 dir = transform.forward;
		float maxDist = _range;
		
		//If lasgun piercing, get info about all hits, else get info about first hit
		LayerMask mask = ~( (1 << (LayerMask.NameToLayer("Sensors") & 31)) | (1 << (LayerMask.NameToLayer("EnemySensors") & 31)) );
		RaycastHit hit = new RaycastHit();
		RaycastHit[] allHits = null;
		
		// This value ranges between 1 + wobble and 1 - wobble. With 0.15, noise 0 gives 1.15 and
		// noise 1 gives 0.85.
		float wobbleScale = 1 + _scaleWobble + -2 * _scaleWobble * Mathf.PerlinNoise(4 * Time.time, 0);
		
		Transform origin = PhotonViewHelper.GetTransform(_damagePacket.Originator);
		bool hitOriginHit = false;
		
		if (_inventory && _inventory.HasPerk(Affix.PerkLasgunPiercing)) {
			//multiple hits
			allHits = Physics.RaycastAll(transform.position, transform.forward, maxDist, mask);
			for (int i = 0; i < allHits.Length; i++) ProcessHit(allHits[i]);
			transform.localScale = new Vector3(wobbleScale, wobbleScale, _range);
		}
		else {
			//single hit
			if (Physics.Raycast(transform.position, transform.forward, out hit, maxDist, mask)) {
				// The first thing hit is the shooter's own transform.
				if (hit.transform == origin) hitOriginHit = true;
			}
			else {
				transform.localScale = new Vector3(wobbleScale, wobbleScale, _range);
				if (Quad) Quad.gameObject.SetActive(false);
				return;
			}
			
			Vector3 newStart = hit.point + transform.forward*0.05f;
			
			// If the first hit is not the shooter, the short-circuit keeps that hit. Otherwise the
			// beam recasts past the shooter over the remaining range.
			if (!hitOriginHit || Physics.Raycast(newStart, transform.forward, out hit, maxDist - hit.distance, mask)) {
				//still hit
				ProcessHit(hit);
				
				float newScale = hit.distance;
				// After a recast, hit.distance is measured from newStart, so the gap is added
				// back. For example, 2 to the shooter plus 8 beyond gives 10.05.
				if (hitOriginHit) newScale += Vector3.Distance(newStart, transform.position);
				transform.localScale = new Vector3(wobbleScale, wobbleScale, newScale);
			}
			else {
				//hit nothing
				transform.localScale = new Vector3(wobbleScale, wobbleScale, _range);
				if (Quad) Quad.gameObject.SetActive(false);
			}
		}
	}
	
	protected virtual void ProcessHit (RaycastHit hit) {
		// Friendly targets take no damage but still get decals and sparks.
		if (!isFriendly(hit.transform)) {
			DealDamage(hit.transform, hit.point);
			
			//apply knock back
			if (_knockback > 0) TryKnockback(hit.transform, _knockback * 2);
		}
		
		Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
		
		bool low = PlayerPrefsX.GetBool("Low Particle Mode", false);
		if (SpawnBulletHoles && !low) {
			// The hole sits 0.01 back along the beam and is parented to the hit object, so it
			// moves with it.
			GameObject holePrefab = SpawnManager.LocalSpawnPool(PrefabContainer.instance.getBulletHole(BulletHoleIndex.Normal), hit.point - transform.forward * 0.01f, rot);
			holePrefab.transform.parent = hit.transform;
		}
		
		//Only spawn sparks if we hit something besides last loop
		if (hit.transform != _lastSparkTarget || Time.time - _lastSparkTime > 0.2f) {
			rot = Quaternion.LookRotation(hit.normal);
			GameObject particle = SpawnManager.LocalSpawn(PrefabContainer.instance.getParticle(ParticleIndex.Sparks), hit.point, rot);
			particle.transform.parent = GameObject.Find("Temporary Objects").transform;
			Destroy(particle, 0.5f);
			
			_lastSparkTarget = hit.transform;
			_lastSparkTime = Time.time;
			
			if (Quad) {
				Quad.gameObject.SetActive(true);
				Quad.Rotate(new Vector3(0, 0, 4.5f));
			}
		}
	}
	
	protected override void DealDamage (Transform target, Vector3 hitPoint)
	{	
		// Damage comes from the gun's final value rather than _damagePacket.
		DamagePacket dp = _lasgun.getDamageFinal();
		
		dp.Location = hitPoint;
		target.SendMessage("TakeDamage", dp, SendMessageOptions.DontRequireReceiver);
	}
	
	private bool ConsumeRamOverTime () {
		if (!_player || !_inventory) return false;
		
		// Only one charge is held at a time. The previous charge is returned before the new one is
		// taken, so at a steady cost of 5 the balance stays the same but must still afford 5.
		if (_consumedRam > 0) {
			_inventory.AddRAM(_consumedRam);
			_consumedRam = 0;
		}
		
		int ram = _lasgun.getRamConsumed();
		// When RAM runs short, _consumedRam is already 0, so Die refunds nothing more.
		if (!_inventory.SubRAM(ram)) {
			_lasgun.Deactivate();
			Die();
			return false;
		}
		
		_consumedRam = ram;
		return true;
	}
	
	private void Sway() {
		CameraShakeManager.instance.AddSway(1.5f);
	}
	
	public override void Die () {
		CancelInvoke("CheckLasgunCollision");
		CancelInvoke("PlayInFlightSound");
		CancelInvoke("ConsumeRamOverTime");
		// Non-owners only stop their timers. Only the owner refunds RAM and destroys the object.
		if (!photonView.isMine) return;
		
		if (!_player || !_inventory) {
			_player = PhotonViewHelper.GetTransform(_lasgun.getDamageFinal().Originator);
			_inventory = _player.GetComponent(typeof(InventoryControl)) as InventoryControl;
		}
		
		if (_consumedRam > 0) _inventory.AddRAM(_consumedRam);
		PhotonNetwork.Destroy(gameObject);
	}
	
	public override void PlayInFlightSound () {
		SoundManager.Play(_audio, InFlightSound, Random.Range(0.2f, 0.5f));
	}
	
	public virtual void setLasgun (Lasgun gun)
	{
		_lasgun = gun;
		_player = PhotonViewHelper.GetTransform(_lasgun.getDamageFinal().Originator);
		_inventory = _player.GetComponent(typeof(InventoryControl)) as InventoryControl;
		
		// The first ConsumeRamOverTime call, one second later, returns this amount before
		// charging.
		_consumedRam = _lasgun.getRamConsumed();
		InvokeRepeating("ConsumeRamOverTime", 1, 1);
		InvokeRepeating("PlayInFlightSound", 0, 0.15f); //spam the play function
		
		float tickRate = _lasgun.getTickRate();
		// This first check runs at once, so the beam is sized and deals damage before the first
		// repeat at tickRate.
		CheckLasgunCollision();
		InvokeRepeating("CheckLasgunCollision", tickRate, tickRate);
		
		Sway();
		InvokeRepeating("Sway", 0.25f, 0.25f);
	}

	// Bases for lasers aimed at a point rather than the crosshair
	public virtual void setup(DamagePacket damage, object targetPoint) { setDamage(damage); setTargetPoint((Vector3)targetPoint); }
	public virtual void setTargetPoint(Vector3 targetPoint) { transform.LookAt(targetPoint); }
}

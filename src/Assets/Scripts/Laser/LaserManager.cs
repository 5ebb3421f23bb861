/*
 * Moves a networked projectile forward each physics step and raycasts the distance it will cover
 * to find hits. On a hit it applies damage, knockback and colorize debuffs, spawns sparks and
 * bullet holes, then pierces, ricochets or dies by chance rolls. setDamage marks an instance
 * local: only that copy deals damage, schedules its timed death and refunds RAM, while other
 * copies just show and fly. setProjectileIndex creates the generator that every roll and wobble
 * draws from, and setHoming, setDrunk and setProjectileIndex must come before setDamage, whose
 * setOriginator call starts the steering timers.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LaserManager : Photon.MonoBehaviour {
	public bool 		SpawnBulletHoles;
	protected float 	speed;
	protected DamagePacket _damagePacket;
	protected float 	ramConsumed;
	protected float 	_range;
	protected float 	_chanceToPierce;
	protected float 	_drunk;
	protected float 	_knockback;
	protected float		_homing;
	protected float 	_chanceToRicochet;
	protected float 	_chanceToColorize;
	
	public AudioClip 	InFlightSound;
	protected AudioSource 	_audio;
	protected Collider 	_targetCollider;
	protected InventoryControl _inventory;
	protected Transform _originator;
	protected bool 		RamBeingUsed;
	protected Hashtable _targetsHit;
	protected bool 		_haveEnabledRenderers;
	
	protected bool 		_local;
	protected int 		_projectileIndex;
	protected CustomRandom _rng;
	private Vector3 	_drunkLocation;
	private Transform	_homingTarget;
	
	// Use this for initialization
	public LaserManager () {
		// Defaults until the setters run: a plain laser moves 30 units per second and lives for
		// 200 units of travel.
		speed = 30;
		_damagePacket = new DamagePacket(0f, -1);
		_range = 200;
		// Starts true so that Die refunds the RAM once even when setRamConsumed is never called.
		RamBeingUsed = true;
		_targetsHit = new Hashtable();
		// -1 marks that no projectile index has been assigned yet.
		_projectileIndex = -1;
		// Vector3.zero is the marker for "no wobble point yet", checked by Drunkify and
		// DrunkWobble.
		_drunkLocation = Vector3.zero;
	}
	
	public virtual void Awake() {
		_audio = GetComponent(typeof(AudioSource)) as AudioSource;
		
		//add to temporary objects for clean-up
		if (GameStateMachine.instance) {
			Transform cat = GameStateMachine.instance.GetTemporaryObjectsCategory();
			if (cat) transform.parent = cat;
		}
		
		// Renderers stay hidden until Start, for remote copies, or the first moving FixedUpdate,
		// for the local copy.
		DisableRenderers();
	}
	
	public virtual void DisableRenderers() {
		foreach (Renderer r in GetComponentsInChildren(typeof(Renderer), true)) r.enabled = false;
	}
	
	public virtual void EnableRenderers() {
		foreach (Renderer r in GetComponentsInChildren(typeof(Renderer), true)) r.enabled = true;
	}
	
	public virtual void Start() {
		if (_local) WaitThenDie();
		else EnableRenderers();
	}
	
	public virtual void FixedUpdate() {
		// A speed of zero, as set by Deactivate, halts both movement and hit detection.
		if (speed == 0) return;
		
		CheckCollision();

		if (!_haveEnabledRenderers) {
			_haveEnabledRenderers = true;
			EnableRenderers();
		}
		
		transform.position = transform.position + transform.forward * speed * Time.fixedDeltaTime;
		if (_homing > 0) HomeIn();
		if (_drunk > 0) DrunkWobble();
	}
	
	protected virtual void CheckCollision () {
		Vector3 dir = transform.forward;
		
		// The ray covers this step's travel, but never less than 0.25; at speed 30 and a
		// fixedDeltaTime of 0.02 it is 0.6 units.
		float distMoved = Mathf.Max(0.25f, speed * Time.fixedDeltaTime);

		RaycastHit hit = new RaycastHit();
		// Ignores the two sensor layers; the & 31 keeps each shift within an int's 32 bits, even
		// for a missing layer's -1.
		LayerMask mask = ~( (1 << (LayerMask.NameToLayer("Sensors") & 31)) | (1 << (LayerMask.NameToLayer("EnemySensors") & 31)) );
		if (Physics.Raycast(transform.position, dir, out hit, distMoved, mask)) {
			// Only the local copy applies effects, and it skips friendly or already-hit targets;
			// sparks, holes and the pierce or ricochet choice run on every copy.
			if (_local && !isFriendly(hit.transform) && !TargetHasBeenHit(hit.transform)) {
				MarkTargetHit(hit.transform);
				
				//apply damage
				DealDamage(hit.transform, hit.point);
				
				//apply knock back
				if (_knockback > 0) TryKnockback(hit.transform, _knockback * 2);
				
				//colorize
				if (DoesX(_chanceToColorize)) {
					BuffPacket debuff = new BuffPacket(BuffEnum.Colorized, _damagePacket);
					// The perk swaps the Colorized debuff for Converted, carrying the same damage
					// packet.
					if (_inventory && _inventory.HasPerk(Affix.PerkColorizeConverts)) debuff = new BuffPacket(BuffEnum.Converted, _damagePacket);
					debuff.Effect = 1;
					// A secondary enemy part passes the debuff to its parent; targets on other
					// layers get none.
					if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Enemies")) hit.transform.SendMessage("AddBuff", debuff, SendMessageOptions.DontRequireReceiver);
					else if (hit.transform.gameObject.layer == LayerMask.NameToLayer("EnemySecondary")) hit.transform.parent.SendMessage("AddBuff", debuff, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (DoesX(_chanceToColorize)) {}
			
			//spawn sparks
			bool low = PlayerPrefsX.GetBool("Low Particle Mode", false);
			if (!low) {
				Quaternion rot = Quaternion.LookRotation(hit.normal);
				GameObject particle = SpawnManager.LocalSpawn(PrefabContainer.instance.getParticle(ParticleIndex.Sparks), hit.point, rot);
				particle.transform.parent = GameObject.Find("Temporary Objects").transform;
				Destroy(particle, 0.5f);
			}
			
			//spawn bullet hole
			if (SpawnBulletHoles && !low && hit.transform.gameObject.layer != LayerMask.NameToLayer("Players")) {
				Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
				// The hole sits 0.01 units back along the flight path, just off the surface, and
				// is parented to the hit object so it moves with it.
				GameObject holePrefab = SpawnManager.LocalSpawnPool(PrefabContainer.instance.getBulletHole(), hit.point - dir * 0.01f, rot);
				holePrefab.transform.parent = hit.transform;
			}
			
			// Returning here leaves the projectile flying on its course; Ground can never be
			// pierced, so a ground hit goes on to the ricochet roll.
			if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Ground") && DoesX(_chanceToPierce)) return;
			// A ricochet mirrors the heading about the surface normal; a failed roll ends the
			// projectile, though Die only acts on the local copy.
			if (DoesX(_chanceToRicochet)) transform.forward = Vector3.Reflect(transform.forward, hit.normal);
			else Die();
		}
	}

	protected virtual void DealDamage (Transform target, Vector3 hitPoint) {
		if (!_local) return;
		
		_damagePacket.Location = hitPoint;
		// The packet's Location is overwritten on each hit, so a piercing shot reports its latest
		// hit point.
		target.SendMessage("TakeDamage", _damagePacket, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void PlayInFlightSound () {
		SoundManager.PlayLoop(_audio, InFlightSound);
	}

	public virtual void setDamage (DamagePacket value)
	{
		_damagePacket = value;
		_local = true;
		// Resolves the originator from the packet's Originator, then looks up its inventory for
		// RAM refunds and perk checks.
		setOriginator(_damagePacket.Originator);
		
		if (_originator) _inventory = _originator.GetComponent(typeof(InventoryControl)) as InventoryControl;
	}
	
	public virtual void setOriginator (int originator)
	{
		// Cancelling before re-invoking keeps repeated calls from stacking timers; homing searches
		// now, then every second after 0.1 seconds.
		_originator = PhotonViewHelper.GetTransform(_damagePacket.Originator);

		CancelInvoke("FindHomingTarget");
		if (_homing > 0) {
			FindHomingTarget();
			InvokeRepeating("FindHomingTarget", 0.1f, 1);
		}
		
		CancelInvoke("Drunkify");
		if (_drunk > 0) {
			Drunkify();
			// The wobble point is picked at once and again every half second.
			InvokeRepeating("Drunkify", 0.5f, 0.5f);
		}
	}
	
	public virtual void setProjectileIndex (int value)
	{
		_projectileIndex = value;
		_rng = new CustomRandom(_projectileIndex);
	}
	
	public virtual void setRamConsumed(float value) {
		RamBeingUsed = true;
		ramConsumed = value;
	}
	
	public virtual void setRange(float value) {
		// Keeps range within 1 to 500, so 800 becomes 500.
		_range = Mathf.Clamp(value, 1, 500);
	}
	
	public virtual void setSpeed(float value) { speed = value; }
	public virtual void setChanceToPierce(float value) { _chanceToPierce = value; }
	public virtual void setChanceToRicochet(float value) { _chanceToRicochet = value; }
	public virtual void setChanceToColorize(float value) { _chanceToColorize = value; }
	public virtual void setKnockback(float value) { _knockback = value; }
	public virtual void setDrunk(float value) { _drunk = value; }
	public virtual void setHoming(float value) { _homing = value; }
	
	public virtual void setPositionWithTime(double creationTime) {
		// Time since the shot was created, never negative, used to move this copy to where it
		// should be; arriving 0.1 seconds late at speed 30 puts it 3 units ahead.
		double ping = Mathf.Max(0, (float)(PhotonNetwork.time - creationTime));
		transform.position = transform.position + transform.forward * speed * (float)ping;
	}
	
	protected virtual bool DoesX(float affix) {
		// The affix is a percentage: 25 gives 0.25, so a draw of 0.1 succeeds and 0.3 fails.
		float ripChance = affix / 100;
		// Needs _rng, which exists only after setProjectileIndex.
		double chance = _rng.NextDouble();
		
		return chance < ripChance ? true : false;
	}
	
	protected virtual void Drunkify () {
		if (_drunk <= 0 || _rng == null) return;
		
		if (_drunkLocation == Vector3.zero) _drunkLocation = transform.position;
		// The point lies within half the speed of the current position on each axis; at speed 30
		// that is up to 15 units off.
		Vector3 increment = new Vector3((float)_rng.Range(-1.0, 1.0), (float)_rng.Range(-1.0, 1.0), (float)_rng.Range(-1.0, 1.0));
		_drunkLocation = transform.position + 0.5f * speed * increment;
	}
	
	protected virtual void DrunkWobble () {
		if (_drunkLocation != Vector3.zero) {
			Quaternion newRot = Quaternion.LookRotation(_drunkLocation - transform.position);
			// Turns toward the wobble point by at most fixedDeltaTime × 5.5 × _drunk degrees per
			// step.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, newRot, Time.fixedDeltaTime * 5.5f * _drunk);
		}
	}
	
	protected virtual void FindHomingTarget () {
		if (_rng == null) return;
		
		//get the distance to the current homing target, if there is one
		float closestDist = float.PositiveInfinity;
		// The current target's distance is the bar any new target from the scan below must beat.
		if (_homingTarget && _homingTarget.GetComponent(typeof(Collider)) as Collider) closestDist = ((_homingTarget.GetComponent(typeof(Collider)) as Collider).bounds.center - transform.position).sqrMagnitude;
		//cast forward to find a target
		RaycastHit hit = new RaycastHit();
		LayerMask mask = LayerMask.GetMask("Players", "Enemies", "EnemySecondary");
		// A hit from the forward ray takes over as target.
		if (Physics.Raycast(transform.position, transform.forward, out hit, _range, mask) && !isFriendly(hit.transform) && !TargetHasBeenHit(hit.transform)) _homingTarget = hit.transform;
		
		//check all enemies nearby to see if they are closer to the projectile
		GameObject enemiesContainer = GameObject.Find("Enemies");
		Component[] cols = enemiesContainer.GetComponentsInChildren(typeof(Collider));
		for (int i = 0; i < cols.Length; i++) {
			Collider col = cols[i] as Collider;
			// The scan radius is the range held between 10 and 40 units.
			float maxDist = Mathf.Clamp(_range, 10, 40);
			if (Vector3.Distance(col.transform.position, transform.position) > maxDist) continue;
			if (isFriendly(col.transform)) continue;
			
			Vector3 dir = col.bounds.center - transform.position;
			//Dont have to SQRT to compare distance. We can get pretty close by comparing the square of the magnitude
			float currentDist = dir.sqrMagnitude;
			if (currentDist < closestDist) {
				_homingTarget = col.transform;
				closestDist = currentDist;
			}
		}
	}
	
	protected virtual void HomeIn() {
		if (_homingTarget) {
			Vector3 targetPos = _homingTarget.position;
			Collider col = _homingTarget.GetComponent(typeof(Collider)) as Collider;
			if (col) targetPos = col.bounds.center;
			Quaternion newRot = Quaternion.LookRotation(targetPos - transform.position);
			// Turns at most 2 × _homing degrees per second toward the target's collider center, or
			// its position without a collider.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, newRot, Time.fixedDeltaTime * 2 * _homing);
		}
	}
	
	protected virtual void TryKnockback (Transform other, float knockbackForce) {
		if (!other) return;
		if (!_originator) return;
		
		// Aims from the projectile to one unit above the target, then adds lift: a flat (1,0,0)
		// becomes about (0.89,0.45,0).
		Vector3 dir = other.position + Vector3.up - transform.position;
		dir.Normalize();
		dir += new Vector3(0, 0.5f, 0);
		dir.Normalize();
		other.SendMessage("AddImpact", new ImpactPacket(dir, knockbackForce, _damagePacket.Originator), SendMessageOptions.DontRequireReceiver);
	}
	
	protected virtual bool isFriendly (Transform other)
	{
		return FactionManager.instance.isFriendly(other, _damagePacket);
	}
	
	protected virtual void MarkTargetHit (Transform other) {
		// Hits on secondary parts are recorded under the parent, so one enemy is hit only once;
		// other layers are never recorded and can be hit again.
		if (other.gameObject.layer == LayerMask.NameToLayer("Enemies") || other.gameObject.layer == LayerMask.NameToLayer("Players")) _targetsHit[other] = 1;
		else if (other.gameObject.layer == LayerMask.NameToLayer("EnemySecondary")) _targetsHit[other.parent] = 1;
	}
	
	protected virtual bool TargetHasBeenHit (Transform other) {
		if (!other) return false;
		if (other.gameObject.layer == LayerMask.NameToLayer("Enemies") || other.gameObject.layer == LayerMask.NameToLayer("Players")) return _targetsHit.ContainsKey(other) ? true : false;
		else if (other.gameObject.layer == LayerMask.NameToLayer("EnemySecondary")) return _targetsHit.ContainsKey(other.parent) ? true : false;
		return false;
	}
	
	public virtual void WaitThenDie () {
		if (!_local) return;
		
		// Lifetime is the time to cover the range: 200 / 30 is about 6.7 seconds.
		Invoke("Die", _range / speed);
	}
	
	public virtual void Die () {
		if (_local) {
			ProjectileManager projectileManager = null;
			
			//Give RAM back
			if (RamBeingUsed && _originator) {
				// Cleared before refunding so a second Die cannot refund again.
				RamBeingUsed = false;
				if (_inventory) {
					_inventory.AddRAM(ramConsumed);
					projectileManager = _inventory.projectileManager;
				}
			}
			
			DetachParticles();

			// Without the originator's inventory, the manager from the game state's inventory is
			// used.
			if (!projectileManager) projectileManager = GameStateMachine.instance.GetInventory().projectileManager;
			projectileManager.DestroyProjectileMaster(_projectileIndex);
		}
	}
	
	//detach trail particle & destroy after 3 seconds
	protected virtual void DetachParticles() {
		Transform cat = GameStateMachine.instance.GetTemporaryObjectsCategory();
		// Trails are stopped and detached so they fade over three seconds instead of vanishing
		// with the projectile.
		foreach (ParticleSystem particle in GetComponentsInChildren(typeof(ParticleSystem), true)) {
			particle.Stop();
			particle.transform.parent = cat;
			Destroy(particle.gameObject, 3);
		}
	}

	// Bases for the kinds that steer, return, explode or fire on their own; a plain laser flies straight and dies on its raycast hit
	public virtual void setTarget(Vector3 value) { transform.LookAt(value); }
	/// <summary>
	/// Unlike the int overload, this sets the originator without starting homing or wobble timers.
	/// </summary>
	public virtual void setOriginator(Transform value) { _originator = value; }
	public virtual void setUp(Vector3 value) { }
	public virtual void CalculateSpeed() { }
	public virtual void OnTriggerEnter(Collider other) { }
	/// <summary>
	/// Uses the projectile's own position as the hit point.
	/// </summary>
	protected virtual void DoHit(Transform target) { MarkTargetHit(target); DealDamage(target, transform.position); }
	public virtual void ReturnToOriginator() { Die(); }
	protected virtual void FireProjectile() { }
	/// <summary>
	/// Applies the same local, friendly and already-hit checks as the raycast path.
	/// </summary>
	public virtual void DamageCollision(Collider other) { if (_local && !isFriendly(other.transform) && !TargetHasBeenHit(other.transform)) DoHit(other.transform); }
	public virtual void PickupCollision(Collider other) { }
	public virtual void Return() { Die(); }
	/// <summary>
	/// Freezes the projectile and hides it without running Die.
	/// </summary>
	public virtual void Deactivate() { speed = 0; DisableRenderers(); }
	public virtual void Explode() { Die(); }
	public virtual void OnDestroy() { }
	public virtual void SetFadeLevel(float fade) { }
}

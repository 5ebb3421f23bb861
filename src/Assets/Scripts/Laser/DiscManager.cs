using UnityEngine;
using System;

/// <summary>
/// Disc that arcs out from its originator to a target and always flies back to it. It is removed
/// only on arrival.
/// </summary>
[Serializable]
public class DiscManager : LaserManager {

	public Vector3 OriginPoint;
	public Vector3 TargetPoint;
	public Transform Originator;
	
	public Vector3 Up;
	public Vector3 Right;
	
	public bool Returning = false;
	
	private float _distanceLerp;
	
	private bool _dieNextFrame = false;
	
	private float _distance;
	
	public DiscManager ()
	{
		 
	}
	
	public override void Start ()
	{
         ((Renderer)transform.FindChild ("Trail").GetComponent(typeof(Renderer))).sharedMaterial.renderQueue = 2500;
		 EnableRenderers ();  
	}
	
	/// <summary>
	/// Left empty, so calls leave the disc's renderers as they are.
	/// </summary>
	public override void DisableRenderers()
	{
		
	}
	
	public override void setTarget(Vector3 value) { TargetPoint = value; }
	
	/// <summary>
	/// Must be called after setTarget, because the distance reads TargetPoint.
	/// </summary>
	public override void setOriginator(Transform value) 
	{ 
		Originator = value;
		OriginPoint = Originator.position;
		// A floor of 1 keeps the 1/_distance in CalculateSpeed finite when origin and target
		// coincide.
		_distance = Mathf.Max (1, Vector3.Distance(TargetPoint, OriginPoint));
	}
	
	public override void setUp(Vector3 value) 
	{ 
		Up = value;
		// Call after setTarget and setOriginator. A path parallel to Up gives a zero Right, and
		// the disc flies straight.
		Right = Vector3.Cross(Up, (TargetPoint - OriginPoint)).normalized;
	}
	
	
	
	public override void FixedUpdate()
	{
		if (speed == 0) return;
		// Dies one step after reaching the originator, not in the same step.
		if (_dieNextFrame) Die();
		else {
			// Lateral displacement of a sine curve, where 0 < _distanceLerp < 1
			if (!Returning) {
				transform.position = Vector3.Lerp(OriginPoint, TargetPoint, _distanceLerp);
				var sinewave = Mathf.Sin (_distanceLerp * Mathf.PI);
				// The sideways bulge peaks at 20% of the path length halfway along: 2 units on a
				// 10 unit throw.
				transform.position = transform.position + (_distance * .2f) * Right * sinewave;
				
				// Quaternion rotation animation
				if (_distanceLerp < .5f) transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 
				                                                               transform.rotation.eulerAngles.y, 
				                                                               (180 * _distanceLerp));
				else transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 
				                                           transform.rotation.eulerAngles.y, 
				                                           (90));               
                
                // Return if disc reaches end of path - this should never happen,
                // but will still important as a fail safe
                if (_distanceLerp > 1) ReturnToOriginator();
                
                // Apply DIY Gravity
                CalculateSpeed ();
                
                // Check for target hits
                CheckCollision();
			}  else {
				// Lerps toward the originator's current position, so the return follows a moving
				// thrower.
				transform.position = Vector3.Lerp(TargetPoint, Originator.position, _distanceLerp);
				var sinewave = Mathf.Sin (_distanceLerp * Mathf.PI);
				// The bulge is subtracted, so the way back bends to the other side and the two
				// halves form a loop.
				transform.position = transform.position - (_distance * .2f) * Right * sinewave;
				
				// Quaternion rotation animation
				if (_distanceLerp < .5f) transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 
				                                                               transform.rotation.eulerAngles.y, 
				                                                               (90));
				else transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 
				                                           transform.rotation.eulerAngles.y, 
				                                           (180*(1-_distanceLerp)));   
                
                // End projectile if it makes it to the player, this will be the only way
                // to do so
				if (_distanceLerp > 1) _dieNextFrame = true;
                
                // Apply DIY Gravity
                CalculateSpeed ();
                
                // NOTE: no need to check collision during a return; LaserMaster
                // does that for us automatically
			}
		}
	} // FixedUpdate()
	
	// For animation purposes; corrects flight speed
	public override void CalculateSpeed ()
	{
		// Dividing by the path length keeps ground speed near `speed`: speed 10 on a 20 unit path
		// advances the lerp 0.5 per second.
		_distanceLerp += Time.fixedDeltaTime * speed * (1f/_distance);
	} // CalculateSpeed()
	
	public override void OnTriggerEnter(Collider other) {
        // Trigger colliders never count as hits.
        if (other.isTrigger) return;
        // If not friendly, deal damage and despawn
        if (!isFriendly(other.transform) && !TargetHasBeenHit(other.transform) ) DoHit (other.transform);
    } 
    
    
    // React to hitting a unit
    protected override void DoHit (Transform target) {
        GameObject instabullet = SpawnManager.LocalSpawn(PrefabContainer.instance.getParticle(ParticleIndex.Sparks),
                                                         transform.position,
                                                         transform.rotation);
        instabullet.transform.parent = GameObject.Find("Temporary Objects").transform;
        Destroy(instabullet, .5f);
        // Sparks show on every client, but only the local owner deals damage.
        if (!_local) return;
        // Deal Damage
        _damagePacket.Location = transform.position;
        target.SendMessage("TakeDamage", 
                                  _damagePacket,
                                  SendMessageOptions.DontRequireReceiver);
                                  
        // Disc knockback is double the stored value.
        if (_knockback > 0) TryKnockback(target, _knockback * 2);
        // Marked so the same target is hit at most once per throw.
        MarkTargetHit(target);
    } // DoHit()
    
    // Set up a return trip to the originator, starting at the TargetPoint
    public override void ReturnToOriginator()
    {
        // Without this guard a second call would reset _distanceLerp in mid return.
        if (Returning) return;
        
        Returning = true;
        _distanceLerp = 0;
        // The way back starts where the disc is now, not at the original target.
        TargetPoint = transform.position;
        _distance = Mathf.Max (1, (Vector3.Distance(TargetPoint, Originator.position)));
        
        
    } // ReturnToOriginator()
    
    
    
    // Only run a collision check if it's above some threshold for speed
    protected override void CheckCollision () {
        // Lateral displacement of a sine curve, where 0 < _distanceLerp < 1
        float sinewave = Mathf.Sin (_distanceLerp * Mathf.PI);
        // CalculateSpeed has already advanced the lerp, so this is the next point on the outbound
        // arc. The ray covers the step from here to there, plus 1 unit.
        Vector3 dirtyTargetPoint = Vector3.Lerp(OriginPoint, TargetPoint, _distanceLerp)
                                       + (_distance * .2f) * Right * sinewave;
        
        // Get Raycast params
        Vector3 direction = dirtyTargetPoint - transform.position;
        float searchDistance = Vector3.Distance(dirtyTargetPoint, transform.position) + 1;
        RaycastHit hit;
        // What kind of unit should this Raycast hit?
        int layerMask = ~(1 << (LayerMask.NameToLayer("Sensors")) | 
                          1 << (LayerMask.NameToLayer("Projectiles")) |
                          1 << (LayerMask.NameToLayer("EnemySensors")) );
        
        // See if we hit a unit
        if (Physics.Raycast (transform.position, direction, out hit, searchDistance, layerMask)) {
            // Calculate if we should stop here, or continue to the target point
            if (!DoesX(_chanceToPierce)) ReturnToOriginator();
            
            // The pierce roll comes before the friendly check, so a friendly or already-hit unit
            // can also turn the disc back.
            if (!isFriendly (hit.transform) && !TargetHasBeenHit(hit.transform) ) DoHit (hit.transform);
        } 
    } // CheckCollision
    
	
} // class DiscManager

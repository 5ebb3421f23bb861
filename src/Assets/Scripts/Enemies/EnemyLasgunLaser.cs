using UnityEngine;
using System;

[Serializable]
public class EnemyLasgunLaser : LasgunLaser {
	
	private Vector3 _targetPoint;
	private float _turningRadius;
	private float _tickRate;
	
	public EnemyLasgunLaser ()
	{
		 _targetPoint = Vector3.zero;
		 _turningRadius = .2f;
		 _tickRate = .2f;
	}
	
	protected override void AimAtTarget ()
	{
		if (_damagePacket == null) return;
        if (!photonView.isMine) return;
        
        // Determine if we need to aim
        Vector3 targetDirection = (_targetPoint - transform.position);
        if (Vector3.Dot(targetDirection.normalized, transform.forward) > .98f) return;
        
        // Calculate turning amount
        float maxMoveRadiansDelta = _turningRadius * _tickRate;
        Vector3 desiredLook = Vector3.RotateTowards (transform.forward, targetDirection, maxMoveRadiansDelta, 0);
        transform.rotation = Quaternion.LookRotation(desiredLook);
        
	} // AimAtTarget()
	
	public override void Die () {
        // Clean up
        CancelInvoke("CheckLasgunCollision");
        CancelInvoke("PlayInFlightSound");
        // Destroy network object
        if (!photonView.isMine) return;
        PhotonNetwork.Destroy(gameObject);
    } // Die()
    
    
    protected override void DealDamage (Transform target, Vector3 hitPoint) {
        DamagePacket localDP = _damagePacket;
        localDP.Location = hitPoint;
		target.SendMessage("TakeDamage", 
                           localDP,
                           SendMessageOptions.DontRequireReceiver);
        
    } // DealDamage()
    
	
	// Called when the projectile is spawned
	public override void setup (DamagePacket damage, object targetPoint) {
        // Set local flag, since these two attributes are assigned individually
        _local = true;
        _damagePacket = damage;
        _damagePacket.Damage *= _tickRate * 3;
        
        _targetPoint = (Vector3)targetPoint;
        transform.LookAt(_targetPoint);
        
		// Locally controlled particle systems & sound should play now
		InvokeRepeating("PlayInFlightSound", 0, .15f);
		// Begin checking for collisions immediately
		CheckLasgunCollision();
		InvokeRepeating("CheckLasgunCollision", _tickRate, _tickRate);
	}
	
	public override void setTargetPoint (Vector3 targetPoint) {
		 _targetPoint = targetPoint;
	}


} // class EnemyLasgunLaser

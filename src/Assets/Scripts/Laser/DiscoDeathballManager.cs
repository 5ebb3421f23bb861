/*
 * Turns this projectile into a moving spawner. On each fixed step the base update runs, then, on
 * the locally controlled copy only, a countdown decides when to spawn a master projectile with a
 * random rotation. Each spawned projectile is parented under the temporary-objects container and
 * given zero RAM cost, range 15, speed 30, this object's knockback and damage, and no bullet
 * holes.
 */
using UnityEngine;
using System;

[Serializable]
public class DiscoDeathballManager : LaserManager {

	/// <summary>
	/// Fixed steps left before the next spawn; zero means fire on this step.
	/// </summary>
	private int _thisUpdate = 0;

	public DiscoDeathballManager ()
	{
		 
	}
	
	// Range is always fixed, whatever value is passed in
	public override void setRange (float value) { _range = 20; }
	
	public override void FixedUpdate ()
	{
		base.FixedUpdate();
		
		if (!_local) return; // Only local controllers can be authoritative
		
		if (_thisUpdate > 0) _thisUpdate--;
		else {
		    FireProjectile();
		    // Firing resets the countdown to 2, so a spawn happens every third fixed step; when
		    // the originator is tagged Player the countdown stays 0 and a spawn happens every
		    // step.
		    _thisUpdate = 2;
		    if (_originator && _originator.CompareTag("Player")) _thisUpdate = 0;
		}
		
	}
	
	protected override void FireProjectile ()
	{
		int projectileIndex = 0;
		
		// Get player inventory, if we don't have it already
		if (!_inventory) _inventory = GameStateMachine.instance.GetInventory();
		
		// Apply affixes
		AffixPacket localPacket = new AffixPacket(_chanceToColorize,
		                                          _chanceToPierce, 
		                                          _chanceToRicochet, 
		                                          _drunk,
		                                          _homing);
		                              
		// Spawn a master projectile
		GameObject projectile = _inventory.projectileManager.SpawnProjectileMaster(_damagePacket.Originator,
		                                                                           projectileIndex,
		                                                                           transform.position,
		                                                                           UnityEngine.Random.rotation,
		                                                                           30,
		                                                                           localPacket);
		
		projectile.transform.parent = GameObject.Find("Temporary Objects").transform;
		
		// Set projectile to friendly
		LaserManager projectileManager = (LaserManager)projectile.GetComponent(typeof(LaserManager));
		
		if (!projectileManager) Debug.Log("Error! Projectile " + projectile + " has no lasermanager!");
		else {
			projectileManager.setRamConsumed(0);
			projectileManager.setRange(15);
			projectileManager.setSpeed(30);
			projectileManager.setKnockback(_knockback);
			projectileManager.SpawnBulletHoles = false;
			projectileManager.setDamage(_damagePacket);
		}
		
	} // FireProjectile() --> override 
	
} // class DiscoDeathballManager

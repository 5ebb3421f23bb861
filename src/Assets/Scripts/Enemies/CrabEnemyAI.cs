/*
 * Crab enemy that sets a faster move speed on Start, scales the size used for health setup and
 * plays a sound when it enters the Attacking state. Its attack knocks the target away and upward.
 */
using UnityEngine;
using System;

[Serializable]
public class CrabEnemyAI : EnemyAI 
{
	public AudioClip AttackSound;
	
	private GibsExplosion	_gibs;
	
	public CrabEnemyAI() {}
	
	override public void Start()
	{
		base.Start();
		gameObject.name = "Ghost in the Shellfish";
		_moveSpeed = 4.5F;
	}
	
	override public int SetupMaxHealth(int level, float size)
	{
		// The size is scaled by 1.5 before base setup, so size 2 is treated as 3.
		base.SetupMaxHealth(level, size * 1.5F);
		return 0;
	}
	
	override public void SetState(EnemyState newState)
	{
		base.SetState(newState);
		if(newState == EnemyState.Attacking)
			SoundManager.Play(_audio, AttackSound, 0.25F);
	}
	
	override protected void OnAttack()
	{
		if(!target)
			return;
		
		// The attack aims one unit above the target's pivot, then adds 0.5 upward and renormalizes
		// to tilt the push up. For example, a flat direction of (1,0,0) becomes about
		// (0.89,0.45,0).
		Vector3 direction = target.position + Vector3.up - transform.position;
		direction.Normalize();
		direction += new Vector3(0.0F, 0.5F, 0.0F);
		direction.Normalize();
		float force = 50.0F;
		
		// Against other enemies the force scales with damage but never drops below 50, so damage
		// 400 gives a force of 100.
		if(target.CompareTag("Enemy"))
			force = Mathf.Max(50.0F, damage * 0.25F);
		
		DamagePacket packet = GetDamage();
		packet.Location = direction;
		
		target.SendMessage("AddImpact", new ImpactPacket(direction, force, photonView.viewID), SendMessageOptions.DontRequireReceiver);
	}
	
	override public void SetMinionMaterial()
	{
		ChangeMaterial(PrefabContainer.instance.getMinionMaterial(EnemyIndex.Crab));
	}
	
	override public void MustacheOn()
	{
		ChangeMaterial(PrefabContainer.instance.getMinionMaterial(EnemyIndex.CrabMustache));
	}
}

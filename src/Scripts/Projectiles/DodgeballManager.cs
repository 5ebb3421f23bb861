/*
 * Runs a thrown, networked ball that only the owning client drives. Awake wires the damage and
 * pickup triggers on the owner and removes them on every other client. Renderers and the launch
 * impulse come on in Start for remote copies, or in the first FixedUpdate for the owner. A hit
 * damages one target and then removes the damage trigger. Return or Deactivate, sent to the owner
 * by RPC when needed, drops physics and pulls the ball back to its originator each fixed step. A
 * pickup by the originator, or arriving within two units of them, ends in Die, which refunds held
 * RAM and destroys the networked object.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class DodgeballManager : LaserManager
{
	public PassOnTriggerEnter DamageTrigger;
	public PassOnTriggerEnter PickupTrigger;
	/// <summary>
	/// Time before which PickupCollision ignores contacts; it is set one second after Awake so the
	/// thrower can't catch the ball the moment it leaves.
	/// </summary>
	float _pickupTime;
	bool _returning;
	Rigidbody _rigidbody;
	Renderer _renderer;
	Vector3 _returningPosition;
	public DodgeballManager()
	{
	}
	public override void Awake()
	{
		_rigidbody = (Rigidbody)GetComponent(typeof(UnityEngine.Rigidbody));
		_renderer = (Renderer)GetComponent(typeof(UnityEngine.Renderer));
		base.Awake();
		_rng = new CustomRandom((long)_projectileIndex);
		if (photonView.isMine)
		{
			DamageTrigger.SetPointer(new ColliderCallback(DamageCollision));
			PickupTrigger.SetPointer(new ColliderCallback(PickupCollision));
			_pickupTime = Time.time + 1;
			return;
		}
		// Remote copies keep no triggers, so hits and pickups are only detected on the owner.
		UnityEngine.Object.Destroy(DamageTrigger.gameObject);
		UnityEngine.Object.Destroy(PickupTrigger.gameObject);
	}
	public override void Start()
	{
		if (!photonView.isMine)
		{
			EnableRenderers();
		}
	}
	public override void FixedUpdate()
	{
		// Nothing runs until speed and damage are both nonzero, so the owner's launch waits until
		// both have been set.
		if (speed == 0 || _damagePacket.Damage == 0)
		{
			return;
		}
		if (photonView.isMine && !_haveEnabledRenderers)
		{
			_haveEnabledRenderers = true;
			EnableRenderers();
		}
		if (!_returning)
		{
			return;
		}
		Transform transform = PhotonViewHelper.GetTransform(_damagePacket.Originator);
		if (!transform)
		{
			Die();
			return;
		}
		// Moves 10% of the remaining gap each fixed step, so 10 units away becomes 9, then 8.1; it
		// eases in without ever landing exactly, and the 2-unit check below ends it.
		this.transform.position = Vector3.Lerp(this.transform.position, transform.position, 0.1f);
		if (Vector3.Distance(this.transform.position, transform.position) >= 2)
		{
			return;
		}
		SoundManager.PlayClipAtPoint(PrefabContainer.instance.getCoinSound(), this.transform.position);
		Die();
	}
	public override void EnableRenderers()
	{
		base.EnableRenderers();
		// Multiplying by mass makes the impulse a velocity change of exactly speed along forward.
		_rigidbody.AddForce(this.transform.forward * speed * _rigidbody.mass, ForceMode.Impulse);
		Transform transform = PhotonViewHelper.GetTransform(_damagePacket.Originator);
		if (!transform)
		{
			return;
		}
		InventoryControl inventoryControl = (InventoryControl)transform.GetComponent(typeof(InventoryControl));
		if (inventoryControl)
		{
			SetColors(inventoryControl.GetColor());
		}
	}
	void SetColors(Color color)
	{
		_renderer.material.SetColor("_Color", color);
		ParticleSystem component = (ParticleSystem)GetComponent(typeof(UnityEngine.ParticleSystem));
		if (component)
		{
			component.startColor = color;
		}
	}
	public override void DamageCollision(Collider other)
	{
		if (_returning)
		{
			return;
		}
		if (other.isTrigger)
		{
			return;
		}
		int layer = other.gameObject.layer;
		if (layer != LayerMask.NameToLayer("Players") && layer != LayerMask.NameToLayer("Enemies") && layer != LayerMask.NameToLayer("EnemySecondary"))
		{
			return;
		}
		if (isFriendly(other.transform) || TargetHasBeenHit(other.transform))
		{
			return;
		}
		// Recorded before damage so a second contact with the same target during this throw is
		// skipped.
		MarkTargetHit(other.transform);
		DealDamage(other.transform, transform.position);
		if (_knockback > 0)
		{
			TryKnockback(other.transform, _knockback * 2);
		}
		if (DoesX(_chanceToColorize))
		{
			other.transform.SendMessage("RandomizeColorAndRemoveOriginator", SendMessageOptions.DontRequireReceiver);
		}
		// Removing the trigger limits each throw to one damaging hit.
		UnityEngine.Object.Destroy(DamageTrigger.gameObject);
	}
	public override void PickupCollision(Collider other)
	{
		if (Time.time < _pickupTime)
		{
			return;
		}
		InventoryControl inventoryControl = (InventoryControl)other.transform.GetComponent(typeof(InventoryControl));
		if (!inventoryControl)
		{
			return;
		}
		Transform transform = PhotonViewHelper.GetTransform(_damagePacket.Originator);
		if (!transform)
		{
			return;
		}
		if (transform != inventoryControl.transform)
		{
			// Only the thrower can pick the ball back up.
			return;
		}
		SoundManager.PlayClipAtPoint(PrefabContainer.instance.getCoinSound(), this.transform.position);
		Die();
	}
	public override void Return()
	{
		if (photonView.isMine)
		{
			ReturnActual();
		}
		else
		{
			photonView.RPC("ReturnActual", photonView.owner);
		}
	}
	[UnityEngine.RPC]
	void ReturnActual()
	{
		if (_returning)
		{
			return;
		}
		// Physics and the collider are removed so that the lerp in FixedUpdate alone moves the
		// ball.
		UnityEngine.Object.Destroy(_rigidbody);
		((Collider)GetComponent(typeof(UnityEngine.Collider))).enabled = false;
		if (!photonView.isMine)
		{
			return;
		}
		Transform transform = PhotonViewHelper.GetTransform(_damagePacket.Originator);
		if (!transform)
		{
			Die();
		}
		_returning = true;
		_returningPosition = this.transform.position;
	}
	public override void Die()
	{
		if (_renderer)
		{
			UnityEngine.Object.Destroy(_renderer.material);
		}
		if (photonView.isMine)
		{
			Transform transform = PhotonViewHelper.GetTransform(_damagePacket.Originator);
			// Clearing RamBeingUsed keeps the refund to one, even if Die runs again.
			if (RamBeingUsed && transform)
			{
				RamBeingUsed = false;
				InventoryControl inventoryControl = (InventoryControl)transform.GetComponent(typeof(InventoryControl));
				if (inventoryControl)
				{
					inventoryControl.AddRAM(ramConsumed);
				}
			}
			PhotonNetwork.Destroy(gameObject);
		}
	}
	public override void Deactivate()
	{
		Return();
	}
	/// <summary>
	/// Adapts an Action&lt;Collider&gt; to the Boo callable the trigger expects, casting the first
	/// argument to Collider and returning null.
	/// </summary>
	sealed class ColliderCallback : Boo.Lang.ICallable
	{
		readonly Action<Collider> _handler;
		public ColliderCallback(Action<Collider> handler)
		{
			_handler = handler;
		}
		public object Call(object[] args)
		{
			_handler((Collider)args[0]);
			return null;
		}
	}
}

using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class DodgeballManager : LaserManager
{
	public PassOnTriggerEnter DamageTrigger;
	public PassOnTriggerEnter PickupTrigger;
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
			DamageTrigger.SetPointer((Boo.Lang.ICallable)new ColliderCallback(DamageCollision));
			PickupTrigger.SetPointer((Boo.Lang.ICallable)new ColliderCallback(PickupCollision));
			_pickupTime = Time.time + 1;
			return;
		}
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)DamageTrigger).gameObject);
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)PickupTrigger).gameObject);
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
		((Component)this).transform.position = Vector3.Lerp(((Component)this).transform.position, transform.position, 0.1f);
		if (Vector3.Distance(((Component)this).transform.position, transform.position) >= 2)
		{
			return;
		}
		SoundManager.PlayClipAtPoint(PrefabContainer.instance.getCoinSound(), ((Component)this).transform.position);
		Die();
	}
	public override void EnableRenderers()
	{
		base.EnableRenderers();
		_rigidbody.AddForce(((Component)this).transform.forward * (float)speed * _rigidbody.mass, ForceMode.Impulse);
		Transform transform = PhotonViewHelper.GetTransform(_damagePacket.Originator);
		if (!transform)
		{
			return;
		}
		InventoryControl inventoryControl = (InventoryControl)((Component)transform).GetComponent(typeof(InventoryControl));
		if ((bool)inventoryControl)
		{
			SetColors(inventoryControl.GetColor());
		}
	}
	void SetColors(Color color)
	{
		_renderer.material.SetColor("_Color", color);
		ParticleSystem component = (ParticleSystem)((Component)this).GetComponent(typeof(UnityEngine.ParticleSystem));
		if ((bool)component)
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
		int layer = ((Component)other).gameObject.layer;
		if (layer != LayerMask.NameToLayer("Players") && layer != LayerMask.NameToLayer("Enemies") && layer != LayerMask.NameToLayer("EnemySecondary"))
		{
			return;
		}
		if (isFriendly(((Component)other).transform) || TargetHasBeenHit(((Component)other).transform))
		{
			return;
		}
		MarkTargetHit(((Component)other).transform);
		DealDamage(((Component)other).transform, ((Component)this).transform.position);
		if (_knockback > 0)
		{
			TryKnockback(((Component)other).transform, _knockback * 2);
		}
		if (DoesX(_chanceToColorize))
		{
			((Component)((Component)other).transform).SendMessage("RandomizeColorAndRemoveOriginator", SendMessageOptions.DontRequireReceiver);
		}
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)DamageTrigger).gameObject);
	}
	public override void PickupCollision(Collider other)
	{
		if (Time.time < _pickupTime)
		{
			return;
		}
		InventoryControl inventoryControl = (InventoryControl)((Component)((Component)other).transform).GetComponent(typeof(InventoryControl));
		if (!inventoryControl)
		{
			return;
		}
		Transform transform = PhotonViewHelper.GetTransform(_damagePacket.Originator);
		if (!transform)
		{
			return;
		}
		if (transform != ((Component)inventoryControl).transform)
		{
			return;
		}
		SoundManager.PlayClipAtPoint(PrefabContainer.instance.getCoinSound(), ((Component)this).transform.position);
		Die();
	}
	public override void Return()
	{
		DodgeballManager dodgeballManager;
		if (photonView.isMine)
		{
			dodgeballManager = this;
			dodgeballManager.ReturnActual();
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
		UnityEngine.Object.Destroy((UnityEngine.Object)_rigidbody);
		((Collider)((Component)this).GetComponent(typeof(UnityEngine.Collider))).enabled = false;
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
		_returningPosition = ((Component)this).transform.position;
	}
	public override void Die()
	{
		if (_renderer)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)_renderer.material);
		}
		if (photonView.isMine)
		{
			Transform transform = PhotonViewHelper.GetTransform(_damagePacket.Originator);
			if (RamBeingUsed && (bool)transform)
			{
				RamBeingUsed = false;
				InventoryControl inventoryControl = (InventoryControl)((Component)transform).GetComponent(typeof(InventoryControl));
				if ((bool)inventoryControl)
				{
					inventoryControl.AddRAM(ramConsumed);
				}
			}
			PhotonNetwork.Destroy(((Component)this).gameObject);
		}
	}
	public override void Deactivate()
	{
		Return();
	}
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

/*
 * Turns a charged jump into a launch on the player's FirstPersonController. SetInventory must run
 * first to cache the charge source, the inventory's buff manager and the controller; Deactivate
 * then launches and hands resources back through ChargeJump.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

[Serializable]
public class ChargeJumpHelper : MonoBehaviour
{
	private ChargeJump               _chargeJump;
	private InventoryControl         _inventory;
	private BuffManager              _buffManager;
	private FirstPersonController    _fpsController;

	private void Jump()
	{
		// Jump speed is charge × effect × (1 − slow), with a negative slow treated as 0; e.g.
		// charge 2, effect 5 and slow 0.25 give 7.5.
		float slow = 1 - Mathf.Max(0, _buffManager.SlowAmount());
		_fpsController.m_JumpSpeed = _chargeJump.getCharge() * _chargeJump.getEffect() * slow;
		_fpsController.m_Jump = true;
	}

	public virtual void SetInventory(ChargeJump cj, InventoryControl inv)
	{
		_chargeJump     = cj;
		_inventory      = inv;
		_buffManager    = _inventory.GetBuffManager();
		_fpsController  = (FirstPersonController)_inventory.transform.GetComponent(typeof(FirstPersonController));
	}

	public virtual void Deactivate()
	{
		Jump();
		ReturnRAMandRefuel();
	}

	void PlaySound()
	{
		SoundManager.Play(GetSound(), UnityEngine.Random.Range(1.25f, 1.5f), 1);
	}

	AudioClip GetSound()
	{
		return PrefabContainer.instance.getSound(SoundIndex.Jetpack);
	}

	private void ReturnRAMandRefuel()
	{
		_chargeJump.ReturnRAMandRefuel();
	}

	public virtual void Die()
	{
		Destroy(this);
	}
}

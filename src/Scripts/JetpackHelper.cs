/*
 * Drives a first-person controller's jetpack thrust from a Jetpack item on every physics step.
 * SetInventory must run first, because it wires up the jetpack, the buff manager and the
 * controller that every other method relies on. SetActive turns on thrust and a looping sound and
 * stops refuelling. Deactivate turns thrust off and starts refuelling every quarter second. Die
 * zeroes the thrust and removes the component.
 */
using UnityEngine;
using System;

[Serializable]
public class JetpackHelper : MonoBehaviour
{
    private Jetpack _jetpack;
    private InventoryControl _inventory;
    private BuffManager _buffManager;
    private bool _active;

    private UnityStandardAssets.Characters.FirstPerson.FirstPersonController _fpsController;
	
    public void FixedUpdate()
    {
        // Thrust is applied only while both this helper and the jetpack report active; otherwise
        // it is reset to zero each step.
        if (_active && _jetpack.isActive())
            AddThrust();
        else
            RemoveThrust();
    }
	
    private void AddThrust()
    {
        const float JETPACK_MULTIPLIER = 1.5f;
        // A negative slow is clamped to 0, so the factor is at most 1. For example, a slow of 0.2
        // and an effect of 10 give 1.5 × 10 × 0.8 = 12 thrust.
        float slowAmount = 1 - Mathf.Max(0, _buffManager.SlowAmount());
        _fpsController.JetpackThrust = JETPACK_MULTIPLIER * _jetpack.getEffect() * slowAmount;
    }
	
    private void RemoveThrust()
    {
        _fpsController.JetpackThrust = 0;
    }

    public void SetInventory(Jetpack jp, InventoryControl inv)
    {
        _jetpack = jp;
        _inventory = inv;
        _buffManager = _inventory.GetBuffManager();
        _fpsController = (UnityStandardAssets.Characters.FirstPerson.FirstPersonController)_inventory.transform.GetComponent(typeof(UnityStandardAssets.Characters.FirstPerson.FirstPersonController));
    }

    public void Die()
    {
        RemoveThrust();
        CancelInvoke("PlaySound");
        Destroy(this);
    }
	
    public bool isActive()
    {
        return _active;
    }

    public void SetActive()
    {
        if(_active)
            Debug.Log("Oops, already active jetpackhelper");

        _fpsController.m_JumpSpeed = 1;
        _fpsController.m_Jump  = true;
        _active = true;
		
        CancelInvoke("ReturnRAMandRefuel");
        CancelInvoke("PlaySound");
        // The sound repeats at intervals equal to the clip's length and starts immediately, so
        // playback loops for as long as the helper stays active.
        InvokeRepeating("PlaySound", 0, GetSound().length);
    }

    public void Deactivate()
    {
        _active = false;
        CancelInvoke("ReturnRAMandRefuel");
        // Refuelling starts after 0.25 s and repeats every 0.25 s until SetActive cancels it.
        InvokeRepeating("ReturnRAMandRefuel", 0.25f, 0.25f);
        CancelInvoke("PlaySound");
    }
	
    private void PlaySound()
    {
        SoundManager.Play(GetSound(), UnityEngine.Random.Range(1.25f, 1.5f), 1);
    }

    private AudioClip GetSound()
    {
        return PrefabContainer.instance.getSound(SoundIndex.Jetpack);
    }

    private void ReturnRAMandRefuel()
    {
        _jetpack.ReturnRAMandRefuel();
    }
}

/*
 * Plays a random footstep clip through the AudioSource found in Awake each time OnFootstep is
 * called.
 */
using UnityEngine;
using System;

[Serializable]
public class FootstepHandler : MonoBehaviour 
{
	
	public AudioClip[] FootStepSounds;
	
	private AudioSource		_audio;
	
	/// <summary>
	/// Both default to 1, so pitch stays constant until the range is widened.
	/// </summary>
	public float MinPitch = 1.0F;
	public float MaxPitch = 1.0F;
	
	public virtual void Awake()
	{
		_audio = (AudioSource)GetComponent(typeof(AudioSource));
	}
	
	public virtual void OnFootstep()
	{
		float pitch = UnityEngine.Random.Range(MinPitch, MaxPitch);
		SoundManager.Play(_audio, FootStepSounds[UnityEngine.Random.Range(0, FootStepSounds.Length)], pitch);
	}

	public virtual void Main() {}
}

/*
 * Plays sound clips through static helpers, scaling every clip by a shared volume that is read
 * from PlayerPrefs. An instance's Start loads that volume and stores the AudioSource on its parent
 * object as the shared player source. The overloads that take no source, PlayAfterDelay and
 * PlayClipAtPoint all need that stored source and return silently until it is set and active.
 * PlayAfterDelay is a coroutine, so it must be started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

	private static float _soundVolume = 1.0f;
	/// <summary>
	/// Static, so if several instances exist, the last one whose Start runs decides which source is
	/// used.
	/// </summary>
	private static AudioSource _playerAudio;

	public virtual void Start () 
	{ 
		SetVolume();
		
		//Find the source on the player gameobject
		_playerAudio = (AudioSource)transform.parent.GetComponent(typeof(AudioSource));
	}
	
	//for initial volume set + the menu
	public virtual void SetVolume()
	{
		// The shared volume changes only here, so the menu must call this again after saving a new
		// value.
		_soundVolume = PlayerPrefs.GetFloat("Sound Volume", 1.0f);
	}
	
	#region Just setting the source then playing
	public static void Play(AudioSource source, AudioClip clip)
	{
		if(!clip || !source.isActiveAndEnabled)
			return;
			
		// Pitch is reset because the source keeps any pitch left by an earlier call.
		source.pitch = 1;
		source.PlayOneShot(clip, _soundVolume);
	}
	
	public static void Play(AudioSource source, AudioClip clip, float pitch)
	{
		if(!clip || !source.isActiveAndEnabled)
			return;
			
		source.pitch = pitch;
		source.PlayOneShot(clip, _soundVolume);
	}
	
	public static void Play(AudioSource source, AudioClip clip, float pitch, float volume)
	{
		if(!clip || !source.isActiveAndEnabled)
			return;
			
		source.pitch = pitch;
		// Example: saved volume 0.5 with volume 0.8 plays at 0.4.
		source.PlayOneShot(clip, _soundVolume * volume);
	}
	
	#endregion
	
	#region Finding the source from the player object then setting source and playing
	public static void Play(AudioClip clip, float pitch)
	{
		if(!clip || !_playerAudio || !_playerAudio.isActiveAndEnabled)
			return;

		_playerAudio.pitch = pitch;
		_playerAudio.PlayOneShot(clip, _soundVolume);
	}
	
	public static void Play(AudioClip clip, float pitch, float volume)
	{
		if(!clip || !_playerAudio || !_playerAudio.isActiveAndEnabled)
			return;
			
		_playerAudio.pitch = pitch;
		_playerAudio.PlayOneShot(clip,volume * _soundVolume);
	}
	
	public static void Play(AudioClip clip)
	{
		if(!clip || !_playerAudio || !_playerAudio.isActiveAndEnabled)
			return;
			
		_playerAudio.pitch = 1;
		_playerAudio.PlayOneShot(clip, _soundVolume);
	}
	
	#endregion

	public static IEnumerator PlayAfterDelay(AudioClip clip, float delay)
	{
		if(!clip)
			yield break;
			
		// The player source is checked again after the wait, because it may have been disabled
		// during the delay.
		yield return new WaitForSeconds(delay);
		
		if(!_playerAudio || !_playerAudio.isActiveAndEnabled)
			yield break;
			
		Play(_playerAudio, clip);
		
	}

	public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
	{
		if(!clip || !_playerAudio || !_playerAudio.isActiveAndEnabled)
			return;
			
		GameObject AudioObject = SpawnManager.LocalSpawn(PrefabContainer.instance.getOneShotAudio(), point, Quaternion.identity);
		AudioSource source = (AudioSource)AudioObject.GetComponent(typeof(AudioSource));
		
		if(!source)
			return;
			
		source.clip = clip;
		source.volume = _soundVolume;
		source.Play();
	
		// The spawned object is removed after clip.length seconds, once the clip has finished.
		Destroy(AudioObject, clip.length);
	}	
	
	public static void PlayLoop(AudioSource source, AudioClip clip)
	{
		if(!clip || !source.enabled)
			return;
			
		source.loop = true;
		source.clip = clip;
		source.volume = _soundVolume;
		source.Play();	
	}

}

/*
 * Destroys its GameObject once its AudioSource has played and then stopped. The flag keeps an
 * object whose audio has not started yet from being destroyed at once.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyWhenStopPlaying : MonoBehaviour
{
	private AudioSource _audio;
	private bool            _hasStartedPlaying = false;

	public virtual void Awake()
	{
		_audio   = (AudioSource)GetComponent(typeof(AudioSource));
	}

	public virtual void Update()
	{
		if(!_hasStartedPlaying && _audio.isPlaying)
			_hasStartedPlaying = true;

		if(_hasStartedPlaying && !_audio.isPlaying)
			Destroy(gameObject);
	}
}

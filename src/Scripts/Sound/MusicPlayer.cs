/*
 * Keeps one persistent AudioSource playing looped music that follows the game's state: menu,
 * jacking in, standard play, hacking, shark, an out-of-range klaxon and game over. Several public
 * Play methods set _state, fade the current track out, and queue a random clip from the matching
 * array at a random start point, which then fades in. The _fades counter lets only the newest
 * FadeAudio write the volume. PlayAfter drops its track if _state changed during the wait.
 * PlayKlaxon saves the interrupted clip and time so PlayHackMusic can resume it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MusicPlayer : MonoBehaviour 
{
	public AudioClip[] MenuMusic;
	public AudioClip[] JackingInMusic;
	public AudioClip[] StandardGameMusic;
	public AudioClip[] HackMusic;
	public AudioClip[] SharkMusic;
	public AudioClip[] Klaxons;
	public AudioClip[] GameOverMusic;
	
	/// <summary>
	/// Set by PlayKlaxon and read by PlayHackMusic when it leaves the OutOfRange state.
	/// </summary>
	private AudioClip InterruptedClip;
	private float InterruptedClipTime;
		
	private float _musicVolume = 1f;

	
	private MusicState _state = MusicState.Menu;
	private bool _sharkSeesMe = false;
	
	private bool _gameStarted = false;
	private int _fades; // the newest fade; an older one stops rather than fight it over the volume
	
	private AudioSource _audioSource;
	
	//That's right - SINGLETON!
	[NonSerialized]public static MusicPlayer instance;	
	
	void OnApplicationQuit()
	{
		instance = null;
	}
	    
	void Awake()
	{
		_audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		//Check if there is an existing instance. If there is, get rid of ourselves. Big brother is watching us.
		if(instance) DestroyImmediate(this.gameObject);
		else
		{
			// The first instance survives scene loads and becomes the static instance; any later
			// copy destroys its own GameObject in Awake.
			DontDestroyOnLoad(this.gameObject);
			instance = this;
		}
	}
	
	void Start()
	{
		SetVolume();
		PlayMenuMusic();
	}
	
	public virtual void SetVolume()
	{
		// Falls back to 1 when no value is stored. Each music Play method rereads it, so a changed
		// setting takes effect on the next track.
		_musicVolume = PlayerPrefs.GetFloat("Music Volume", 1f);
		_audioSource.volume = _musicVolume;
	}
	
	void PlayNonrandom(AudioClip clip)
	{
		SetVolume();
		if(!_audioSource.isActiveAndEnabled)
		return;
		
		_audioSource.volume = _musicVolume;
		_audioSource.clip = clip;
		_audioSource.loop = true;
		_audioSource.time = 0;
		_audioSource.Play();
	}

	void Play(AudioClip clip)
	{
		SetVolume();
		if(!_audioSource.isActiveAndEnabled)
		return;
		
		_audioSource.volume = _musicVolume;
		_audioSource.clip = clip;
		_audioSource.loop = true;
		// Starts somewhere in [0, clip.length) rather than at the beginning.
		_audioSource.time = UnityEngine.Random.Range(0, clip.length);
		_audioSource.Play();
	}
	
	void PlayAsSound(AudioClip clip)
	{
		if(!_audioSource.isActiveAndEnabled)
		return;
		
		// Uses the sound-effect setting instead of the music one, scaled to 65%: a Sound Volume of
		// 0.8 plays the klaxon at 0.52.
		_audioSource.volume = PlayerPrefs.GetFloat("Sound Volume", 1f) * .65f;
		_audioSource.clip = clip;
		_audioSource.loop = true;
		_audioSource.time = 0;
		_audioSource.Play();
	}
	
	void Play(AudioClip clip, float time)
	{	
		SetVolume();
		if(!_audioSource.isActiveAndEnabled)
		return;
		
		_audioSource.volume = _musicVolume;
		_audioSource.clip = clip;
		_audioSource.loop = true;
		_audioSource.time = time;
		_audioSource.Play();
	}
	
	public virtual void PlayMenuMusic()
	{
		_state = MusicState.Menu;
		StartCoroutine(FadeAudio(1, Fade.Out));
		float wait = 1;
		
		int i = UnityEngine.Random.Range(0, MenuMusic.Length);
		// Fades out over 1 s, then plays a random menu track from a random point and fades it in
		// over 1 s.
		StartCoroutine(PlayAfter(wait, MenuMusic[i], UnityEngine.Random.Range(0, MenuMusic[i].length), 1));
	}
	
	public virtual void PlayJackingInMusic()
	{
		_state = MusicState.JackingIn;
		
		int i = UnityEngine.Random.Range(0, JackingInMusic.Length);
		PlayNonrandom(JackingInMusic[i]);
		StartCoroutine(FadeAudio(1, Fade.In));
	}
	
	public virtual void PlayStandardGameMusic()
	{
		// While a shark sees the player, standard music is refused. A repeat call in Standard
		// state does not restart the track.
		if(_sharkSeesMe || _state == MusicState.Standard) return;
		_state = MusicState.Standard;
		StartCoroutine(FadeAudio(2, Fade.Out));
		float wait = 2;
		
		int i = UnityEngine.Random.Range(0, StandardGameMusic.Length);
		StartCoroutine(PlayAfter(wait, StandardGameMusic[i], UnityEngine.Random.Range(0, StandardGameMusic[i].length), 2));
	}
	
	public virtual void PlayHackMusic()
	{
		if(_sharkSeesMe) 
		{
			PlaySharkMusic();
		}
		else
		{ 
			if(_state == MusicState.Hacking) return;
			// Out of range, nothing changes here, so _state keeps its old value.
			if(GameStateMachine.instance.GetInventory().IsOutOfRange())return;
			
			int i = UnityEngine.Random.Range(0, HackMusic.Length);
			// Returning from a klaxon resumes the clip it interrupted at the saved time. Play sets
			// the music volume directly, with no fade-in.
			if(_state == MusicState.OutOfRange) Play(InterruptedClip, InterruptedClipTime);
			else
			{
				Play(HackMusic[i]);
				StartCoroutine(FadeAudio(2, Fade.In));
			}
			_state = MusicState.Hacking;
		}
	}
	
	public virtual void PlaySharkMusic()
	{
		if(_state == MusicState.Shark) return;
		_sharkSeesMe = true;
		_state = MusicState.Shark;
		StartCoroutine(FadeAudio(2, Fade.Out));
		float wait = 2;
		
		int i = UnityEngine.Random.Range(0, SharkMusic.Length);
		StartCoroutine(PlayAfter(wait, SharkMusic[i], UnityEngine.Random.Range(0, SharkMusic[i].length), 2));
	}
	
	public virtual void PlayKlaxon()
	{
		if(_state == MusicState.OutOfRange) return;
		
		InterruptedClip = _audioSource.clip;
		InterruptedClipTime = _audioSource.time;
		
		_state = MusicState.OutOfRange;
		_fades++; // a fade still running would set the klaxon to the music's volume
		int i = UnityEngine.Random.Range(0, Klaxons.Length);
		PlayAsSound(Klaxons[i]);
	}
	
	public virtual void PlayGameOverMusic()
	{
		_sharkSeesMe = false;
		_state = MusicState.GameOver;
		StartCoroutine(FadeAudio(.25f, Fade.Out));
		float wait = .25f;
		
		int i = UnityEngine.Random.Range(0, GameOverMusic.Length);
		StartCoroutine(PlayAfter(wait, GameOverMusic[i], UnityEngine.Random.Range(0, GameOverMusic[i].length), .25f)); // its fade plays it quiet
	}
	
	public virtual void PlayMusicNormally() //Used when sharks or pickups stop
	{	
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if(inventory && inventory.IsHacking()) PlayHackMusic();
		else PlayStandardGameMusic();
	}
	
	public virtual void StopPlayingSharkMusic()
	{
		_sharkSeesMe = false;
		PlayMusicNormally();
	}

	// Plays the next track once the one playing has faded out (on the unscaled clock, as the fades), unless the music changed meanwhile.
	IEnumerator PlayAfter(float wait, AudioClip clip, float time, float fadeIn)
	{
		MusicState state = _state;
		// The wait ends early once the source stops playing. If the fade-out leaves it playing,
		// the loop runs the full wait.
		for (float t = 0; t < wait && _audioSource.isPlaying; t += Time.unscaledDeltaTime)
			yield return null;
		if (_state != state) yield break;
		Play(clip, time);
		StartCoroutine(FadeAudio(fadeIn, Fade.In));
	}

	public virtual IEnumerator FadeAudio(float timer, Fade fadeType)
	{
	    float start = fadeType == Fade.In ? 0f : 1f;
	    float end = fadeType == Fade.In ? 1f : 0;
	    float i = 0;
	    float level = Array.IndexOf(GameOverMusic, _audioSource.clip) >= 0 ? .65f : 1f; // the share of the music volume the track plays at (the game-over tracks: 65 %)
	    // Taking a new number makes every older FadeAudio loop fail its check and stop on its next
	    // frame.
	    int fade = ++_fades;

	    // With timer 2, step is 0.5, so i passes 1 after about 2 unscaled seconds.
	    var step = 1f/timer;
	    while (i <= 1 && fade == _fades){   
	      i += step * Time.unscaledDeltaTime; // menus and game over stop the game clock, not the music
	      // Mathf.Lerp clamps i to 1, so the last frame lands exactly on the end level: 0 for a
	      // fade-out, or level times the music volume for a fade-in.
	      _audioSource.volume = Mathf.Lerp(start, end, i) * level * _musicVolume;
	      yield return null;
	    }
	}
}

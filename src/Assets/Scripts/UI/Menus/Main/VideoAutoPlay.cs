using UnityEngine;
using InControl;

// Drag a full screen video texture onto this script first
// in the inspector then run the program.

// Once the video has ended or is skipped the main menu is loaded

public class VideoAutoPlay : MonoBehaviour
{
	public MovieTexture movieTexture;
	
	private AudioSource _audio;
	private Renderer _renderer;

	// Use this for initialization
	public  void  Awake (){
		PlayerPrefsX.SetBool("Windowed Mode", !Screen.fullScreen);// force windowed or fullscreen appropriately

		// The added component's Awake runs inside AddComponent, so it does its work before being
		// destroyed on the next line.
		SetResolution setRes = (SetResolution) gameObject.AddComponent(typeof(SetResolution));
		Destroy(setRes);

		_audio = (AudioSource) transform.GetComponent(typeof(AudioSource));
		_renderer = (Renderer) transform.GetComponent(typeof(Renderer));
	}

	// Use this for initialization
	public  void  Start (){
		// skip intro screen
		if (PlayerPrefsX.GetBool("Skip Intro"))
		{
			Application.LoadLevel("MainMenu");
			return;
		}

		_renderer.material.mainTexture = movieTexture;
		// If either Play call throws, go straight to the main menu rather than sit on a blank
		// intro.
		try
		{
			movieTexture.Play();
			_audio.Play();
		}
		catch (System.Exception)
		{
			// load back up
			Application.LoadLevel("MainMenu");
		}
	}

	// Update is called once per frame
	public  void  Update (){
		// Stop and load the main menu when skipped or when playback has ended
		if (InputManager.AnyKeyIsPressed ||
			ControlManager.instance.actions.Back.WasPressed ||
			ControlManager.instance.actions.Confirm.WasPressed ||
			ControlManager.instance.actions.Menu.WasPressed ||
			!_audio.isPlaying ||
			!movieTexture.isPlaying)
		{
			// Reached on any skip input, or as soon as the audio or the video stops, whichever
			// ends first.
			movieTexture.Stop();
			_audio.Stop();
			Application.LoadLevel("MainMenu");
		}
	}
}

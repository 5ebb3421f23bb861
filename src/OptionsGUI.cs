/*
 * Shows an IMGUI options window and keeps a private copy of each setting in sync with PlayerPrefs.
 * Awake reloads the fields from prefs, and so does every Update while the window is hidden; while
 * it is shown, every Update writes them back and pushes them to the mouse, camera, sound and music
 * components. OnGUI draws the window only when the main-menu or in-game state machine is in its
 * Options state. Return or the Menu/Jump buttons save prefs and change that state. The static
 * instance points at the live component and is cleared on quit.
 */
using UnityEngine;
using System;

[Serializable]
public class OptionsGUI : MonoBehaviour
{
	public GUISkin skin;
	
	public new void Awake()
	{
		instance = this;
		ReadPlayerPrefs();
	}
	
	public new void OnApplicationQuit()
	{
		instance = null;
	}
	
	/// <summary>
	/// Writing the values loaded in Awake straight back applies them to the camera, audio and frame
	/// rate once at startup, before the window is ever opened. The rest builds the style for the
	/// resolution popup list.
	/// </summary>
	public new void Start()
	{
		SaveOptions();
	
		listStyle = new GUIStyle();
		listStyle.normal.textColor = Color.white; 
		
		// A 2x2 all-white texture serves as the hover background, so the entry under the cursor is
		// highlighted.
		Texture2D texture = new Texture2D( 2, 2 );    
		Color[] colors = new Color[4];    
		for ( int i = 0; i < colors.Length; ++i )
		{
			colors[ i ] = Color.white;
		}
		texture.SetPixels( colors );
		texture.Apply();
		
		listStyle.hover.background = texture;
		listStyle.onHover.background =texture;
		listStyle.padding.left =
      listStyle.padding.right =
      listStyle.padding.top =
      listStyle.padding.bottom = 4;
	}

	/// <summary>
	/// Each key has a fallback used when it was never saved, so a first run gets, for example,
	/// sensitivity 10, view distance 500, field of view 80, and windowed mode with vsync on.
	/// </summary>
	public new void	ReadPlayerPrefs ()
	{
		_skipIntroVideo = PlayerPrefsX.GetBool("Skip Intro", false);
		_skipTutorial = PlayerPrefsX.GetBool("Skip Tutorial", false);
		_hardcore = PlayerPrefsX.GetBool("Hardcore", false);
		_hints = PlayerPrefsX.GetBool("Hints", true);
		_toggleSprint = PlayerPrefsX.GetBool("Toggle Sprint", false);
		
		_invertMouseX = PlayerPrefsX.GetBool("Invert Mouse Horizontal", false); 
		_invertMouseY = PlayerPrefsX.GetBool("Invert Mouse Vertical", false);
		_mouseSensitivityX = PlayerPrefs.GetFloat("Mouse Sensitivity X", 10.0f);
		_mouseSensitivityY = PlayerPrefs.GetFloat("Mouse Sensitivity Y", 10.0f);
		
		_cameraFarClipPlane = PlayerPrefs.GetFloat("Camera Far Clip Plane", 500f);
		_cameraFieldOfView = PlayerPrefs.GetFloat("Camera Field Of View", 80f);
		_soundVolume = PlayerPrefs.GetFloat("Sound Volume", 1.0f);
		_musicVolume = PlayerPrefs.GetFloat("Music Volume", 1.0f);
		_windowed = PlayerPrefsX.GetBool("Windowed Mode", true);
		_targetFrameRate = PlayerPrefs.GetInt("Target Framerate", 60);
		_bloom = PlayerPrefs.GetFloat("Bloom", 1.0f);
		_screenShake = PlayerPrefs.GetFloat("Screen Shake", 1.0f);
		_ninetyMode = PlayerPrefsX.GetBool("1990 Mode", false);
		_crtMode = PlayerPrefsX.GetBool("CRT Mode", false);
		_vsync = PlayerPrefsX.GetBool("VSync", true);
		_antialiasing = PlayerPrefsX.GetBool("Anti-aliasing", false);
		_reflections = PlayerPrefs.GetFloat("Reflections", 2f);
		
		_lowParticleMode = PlayerPrefsX.GetBool("Low Particle Mode", false);
		_photosensitiveMode = PlayerPrefsX.GetBool("Photosensitive Mode", false);
		godMode = PlayerPrefsX.GetBool("God Mode", false);
		
		// The resolution labels are rebuilt on every read. list and resolutions share indexes
		// because both come from the reversed array, so a chosen listEntry selects the matching
		// Resolution.
		resolutions = Screen.resolutions;	
		Array.Reverse( resolutions);		
		list = new GUIContent[resolutions.Length];
		for( var a = 0;a < resolutions.Length; a++)
			list[a] = new GUIContent(	resolutions[a].width + "x" + resolutions[a].height);	
	}
	
	public new void OnGUI()
	{
		if (CanDisplay())
		{
			// Menu or Jump leaves the window like Return does, but in game it goes back to the
			// escape menu instead of resuming play.
			if (Input.GetButtonDown("Menu") || Input.GetButtonDown("Jump"))
			{
				PlayerPrefs.Save();				
				if (MainMenuGameStateMachine.instance)
					MainMenuGameStateMachine.instance.setState(MainMenuGameState.Main);																					
				if (GameStateMachine.instance)
					GameStateMachine.instance.setstate_escapemenu();
			}
			if (skin)
				GUI.skin = skin;
			// The returned rectangle, clamped to the screen, is stored so that dragging and layout
			// growth persist between frames.
			optionsWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(OPTIONS_WINDOW_ID, optionsWindowRect, OptionsWindow, "Options"));
			// The demo flag is re-read on each GUI pass and decides whether DebugOptionsWindow
			// offers the god mode toggle.
			_demo = PlayerPrefsX.GetBool("Demo", false);
		}
	}
	
	/// <summary>
	/// Saving runs every frame while the window is visible, so slider changes take effect at once.
	/// While it is hidden, the fields are reloaded instead, so they hold the stored values when the
	/// window reopens.
	/// </summary>
	public new void Update()
	{
		if (CanDisplay())
			SaveOptions();
		else
			ReadPlayerPrefs();
	}
	
	/// <summary>
	/// Only sets the PlayerPrefs values; they are written to disk by PlayerPrefs.Save when the
	/// window is left.
	/// </summary>
	public new void SaveOptions()
	{				
		PlayerPrefsX.SetBool("Skip Intro", _skipIntroVideo);
		PlayerPrefsX.SetBool("Skip Tutorial", _skipTutorial);
		PlayerPrefsX.SetBool("Hardcore", _hardcore);
		PlayerPrefsX.SetBool("Hints", _hints);
		PlayerPrefsX.SetBool("Toggle Sprint", _toggleSprint);
		
		PlayerPrefsX.SetBool("Invert Mouse Horizontal", _invertMouseX);
		PlayerPrefsX.SetBool("Invert Mouse Vertical", _invertMouseY);
		PlayerPrefs.SetFloat("Mouse Sensitivity X", _mouseSensitivityX);
		PlayerPrefs.SetFloat("Mouse Sensitivity Y", _mouseSensitivityY);
		
		// Called after the mouse keys are written and before the camera keys are.
		SetSensitivity();			
		
		PlayerPrefs.SetFloat("Camera Far Clip Plane", _cameraFarClipPlane);	
		PlayerPrefs.SetFloat("Camera Field Of View", _cameraFieldOfView);	
		PlayerPrefs.SetFloat("Sound Volume", _soundVolume);	
		PlayerPrefs.SetFloat("Music Volume", _musicVolume);		
		PlayerPrefsX.SetBool("Windowed Mode", _windowed);	
		PlayerPrefs.SetInt("Target Framerate", _targetFrameRate);
		PlayerPrefs.SetFloat("Bloom", _bloom);	
		PlayerPrefs.SetFloat("Screen Shake", _screenShake);
		PlayerPrefsX.SetBool("1990 Mode",_ninetyMode);
		PlayerPrefsX.SetBool("CRT Mode",_crtMode);
		PlayerPrefsX.SetBool("VSync", _vsync);
		PlayerPrefsX.SetBool("Anti-aliasing", _antialiasing);
		PlayerPrefs.SetFloat("Reflections", _reflections);
		
		// Applied after all camera, audio and display keys are written.
		SetCameraOptions();	
		
		PlayerPrefsX.SetBool("Low Particle Mode", _lowParticleMode);
		PlayerPrefsX.SetBool("Photosensitive Mode", _photosensitiveMode);
		
		PlayerPrefsX.SetBool("God Mode", godMode);		
	}
	
	/// <summary>
	/// True when either state machine exists and reports its Options state; each is null-checked
	/// because either may be absent from a scene.
	/// </summary>
	public new bool CanDisplay ()
	{
		return (MainMenuGameStateMachine.instance && MainMenuGameStateMachine.instance.getstate() == MainMenuGameState.Options) || (GameStateMachine.instance && GameStateMachine.instance.getstate() == GameState.Options);
	}
	
	/// <summary>
	/// Window callback for GUILayout.Window; draws the four sections top to bottom with 12-pixel
	/// gaps between them.
	/// </summary>
	public new void OptionsWindow(int id)
	{
		if (skin)
			GUI.skin = skin;
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 6;	
		GameOptionsWindow();
		GUILayout.Space(12);		
		ControlOptionsWindow();
		GUILayout.Space(12);
		CameraOptionsWindow();		
		GUILayout.Space(12);
		DebugOptionsWindow();		
		// Return in game resumes play through setstate_running rather than the escape menu.
		if (GUILayout.Button("Return"))
		{
			PlayerPrefs.Save();
			if (MainMenuGameStateMachine.instance)
				MainMenuGameStateMachine.instance.setState(MainMenuGameState.Main);
			if (GameStateMachine.instance)
				GameStateMachine.instance.setstate_running();
		}
		// Only the top 20-pixel strip acts as the drag handle, so the sliders below stay usable.
		GUI.DragWindow(new Rect(0, 0, 100000, 20));
	}
	
	public new void GameOptionsWindow()
	{
		GUILayout.Label("Game Options");
		_skipIntroVideo = GUILayout.Toggle(_skipIntroVideo, "Skip Intro Video");
		_skipTutorial = GUILayout.Toggle(_skipTutorial, "Skip Tutorial");
		_hardcore = GUILayout.Toggle(_hardcore, "Hardcore Mode / Permadeath / YOLO");
		_hints = GUILayout.Toggle(_hints, "Display Hints");
		_toggleSprint = GUILayout.Toggle(_toggleSprint, "Toggle Sprint");
	}
	
	public new void ControlOptionsWindow()
	{
		GUILayout.Label("Control Options");
		_invertMouseY = GUILayout.Toggle(_invertMouseY, "Invert Mouse Vertical");
		_invertMouseX = GUILayout.Toggle(_invertMouseX, "Invert Mouse Horizontal");
		GUILayout.BeginHorizontal();	
		// The label shows one decimal place, so 12.345 becomes round(123.45)/10 = 12.3. The stored
		// value keeps full precision within the 5 to 30 slider range.
		var mouseXRounded = Mathf.Round(_mouseSensitivityX * 10f) / 10f;
		GUILayout.Label("Mouse Sensitivity X: " + mouseXRounded);
		_mouseSensitivityX = GUILayout.HorizontalSlider(_mouseSensitivityX, 5f, 30f, GUILayout.Width(150));	    	
	    GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();	
		var mouseYRounded = Mathf.Round(_mouseSensitivityY * 10f) / 10f;
		GUILayout.Label("Mouse Sensitivity Y: " + mouseYRounded);
		_mouseSensitivityY = GUILayout.HorizontalSlider(_mouseSensitivityY, 5f, 30f, GUILayout.Width(150));	    	
	    GUILayout.EndHorizontal();
	}
	
	public new void CameraOptionsWindow()
	{
		GUILayout.Label("Camera Options");
		GUILayout.BeginHorizontal();	
		var farClipRounded = Mathf.Round(_cameraFarClipPlane);
		GUILayout.Label("View Distance: " + farClipRounded);
		_cameraFarClipPlane = GUILayout.HorizontalSlider(_cameraFarClipPlane, 100f, 2000f, GUILayout.Width(150));	    	
	    GUILayout.EndHorizontal();
	    GUILayout.BeginHorizontal();	
		var cameraFovRounded = Mathf.Round(_cameraFieldOfView);
		GUILayout.Label("Field of View: " + cameraFovRounded);
		_cameraFieldOfView = GUILayout.HorizontalSlider(_cameraFieldOfView, 45f, 120f, GUILayout.Width(150));	    	
	    GUILayout.EndHorizontal();
	    GUILayout.BeginHorizontal();	
		// Volumes are stored from 0 to 1 and shown as percentages, so 0.754 shows 75.
		var soundVolumeRounded = Mathf.Round(_soundVolume * 100f);
		GUILayout.Label("Sound Volume: " + soundVolumeRounded);
		_soundVolume = GUILayout.HorizontalSlider(_soundVolume, 0f, 1f, GUILayout.Width(150));	    	
	    GUILayout.EndHorizontal();
	    GUILayout.BeginHorizontal();	
		var musicVolumeRounded = Mathf.Round(_musicVolume * 100f);
		GUILayout.Label("Music Volume: " + musicVolumeRounded);
		_musicVolume = GUILayout.HorizontalSlider(_musicVolume, 0f, 1f, GUILayout.Width(150));	    	
	    GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();	
		_antialiasing = GUILayout.Toggle(_antialiasing, "Anti-aliasing");
		_vsync = GUILayout.Toggle(_vsync, "Vertical Sync");
		_windowed = GUILayout.Toggle(_windowed, "Windowed Mode");
		GUILayout.EndHorizontal();
		
		// The frame-rate cap can only be edited with vsync off, which is also the only case in
		// which SetCameraOptions sets vSyncCount to 0.
		if (!_vsync)
		{
		GUILayout.BeginHorizontal();	
		float framerateUpLimitTemp = _targetFrameRate;
		GUILayout.Label("Max Frame Rate: " + _targetFrameRate);
		// The slider works on a float copy, and the result is rounded back to an int between 10
		// and 240, so 59.6 becomes 60.
		_targetFrameRate = (int)Mathf.Round(GUILayout.HorizontalSlider(framerateUpLimitTemp, 10f, 240f, GUILayout.Width(150)));	    	
	    GUILayout.EndHorizontal();
		}
		
		GUILayout.BeginHorizontal();
		var reflectionsRounded = Mathf.Round(_reflections);
		var reflectionsText = "Reflections: ";
		// Reflections has three levels: a rounded 0 shows Off, 1 shows Simple, and 2 shows Fancy.
		if (reflectionsRounded == 0)
			reflectionsText = reflectionsText + "Off";
		else if (reflectionsRounded == 1.0f)
			reflectionsText = reflectionsText + "Simple";
		else
			reflectionsText = reflectionsText + "Fancy";
		GUILayout.Label(reflectionsText);
		_reflections = GUILayout.HorizontalSlider(_reflections, 0f, 2, GUILayout.Width(150));
		// Rounding right after the slider snaps the value to 0, 1 or 2, so dragging to 1.4 stores
		// 1.
		_reflections = Mathf.Round(_reflections);
	    GUILayout.EndHorizontal();
	    
	    GUILayout.BeginHorizontal();	
		var bloomRounded = Mathf.Round(_bloom * 10)/10;
		GUILayout.Label("Bloom: " + bloomRounded);
		_bloom = GUILayout.HorizontalSlider(_bloom, 0.0f, 5f, GUILayout.Width(150));	    	
	    GUILayout.EndHorizontal();
	    GUILayout.BeginHorizontal();	
		// The value is shown to one decimal place. At 4.95 or above the rounded value reaches 5,
		// and the label switches to Milkshake.
		var screenshakeRounded = Mathf.Round(_screenShake * 10)/10;
		if (screenshakeRounded < 5)
			GUILayout.Label("Screen Shake: " + screenshakeRounded);
		else
			GUILayout.Label("Screen Shake: Milkshake");
		_screenShake = GUILayout.HorizontalSlider(_screenShake, 0f, 5f, GUILayout.Width(150));	    	
	    GUILayout.EndHorizontal();
	    GUILayout.BeginHorizontal();
		_ninetyMode = GUILayout.Toggle(_ninetyMode, "1990 Mode");
		_crtMode = GUILayout.Toggle(_crtMode, "CRT Mode");
	    GUILayout.EndHorizontal();
	    
	    // Popup.List returns true when an entry is picked, and listEntry then indexes resolutions.
	    // Fullscreen is the opposite of the windowed toggle.
	    if (Popup.List(new Rect(200,30,150,20),ref showList, ref listEntry,new GUIContent("Set Screen Resolution"),list,listStyle))
	    {
			Screen.SetResolution(resolutions[listEntry].width, resolutions[listEntry].height, !_windowed); 
		}		
	}
	
	public new void DebugOptionsWindow()
	{
		GUILayout.Label("Debug Options");
		_lowParticleMode = GUILayout.Toggle(_lowParticleMode, "Low Particle Mode (Better Performance)");
		_photosensitiveMode = GUILayout.Toggle(_photosensitiveMode, "Photosensitive Mode");
		// In demo mode the god mode toggle is not drawn and the stored key is set to false.
		if (!_demo)
			godMode = GUILayout.Toggle(godMode, "God Mode (Invulnerability)");
		else
			PlayerPrefsX.SetBool("God Mode", false);
	}
	
	/// <summary>
	/// Does nothing without a game state machine or a player, so on the main menu only the prefs
	/// change.
	/// </summary>
	public new void SetSensitivity ()
	{
		if (!GameStateMachine.instance)
			return;
		if (!GameStateMachine.instance.GetPlayer())
			return;
		MouseOptions mouseOptions = (MouseOptions)GameStateMachine.instance.GetPlayer().GetComponent(typeof(MouseOptions));
		if (mouseOptions)
			mouseOptions.ApplyMouseOptions();
		else
			Debug.Log("Couldn't find Mouse options");
	}
	
	/// <summary>
	/// Does nothing without a main camera. SoundManager is looked for on the camera first, then on
	/// the camera's parent.
	/// </summary>
	public new void SetCameraOptions ()
	{
		if (!Camera.main)
			return;
		CameraOptions.instance.ApplyCameraOptions();
		SoundManager soundManager = (SoundManager)Camera.main.GetComponent(typeof(SoundManager));
		if (!soundManager)
			soundManager = (SoundManager)Camera.main.transform.parent.GetComponent(typeof(SoundManager));
		if (soundManager)
			soundManager.SetVolume();
		else
			Debug.Log("Couldn't find soundManager");
		if (MusicPlayer.instance)
			MusicPlayer.instance.SetVolume();
		else
			Debug.Log("Couldn't find MusicPlayer ");
		// With vSyncCount at 1, Unity ignores targetFrameRate, so the cap only matters with vsync
		// off.
		Application.targetFrameRate = _targetFrameRate;
		if (!_vsync)
			QualitySettings.vSyncCount = 0;
		else
			QualitySettings.vSyncCount = 1;
	}
	
	/// <summary>
	/// Window id passed to GUILayout.Window in OnGUI.
	/// </summary>
	private int OPTIONS_WINDOW_ID =	2;
	
	/// <summary>
	/// The window starts 400 wide with its left edge 200 left of the screen centre, so it is
	/// centred horizontally; on 1920x1080 it starts at (760, 340), and GUILayout grows its height
	/// to fit.
	/// </summary>
	private Rect optionsWindowRect = new Rect(Screen.width * 0.5f - 200, Screen.height * 0.5f - 200, 400, 100);
	
	private bool _skipIntroVideo;
	
	private bool _skipTutorial;
	
	private bool _hardcore;
	
	private bool _hints;
	
	private bool _toggleSprint;		
	
	private bool _invertMouseX;
	
	private bool _invertMouseY;
	
	private float _mouseSensitivityX;
	
	private float _mouseSensitivityY;
	
	private float _cameraFarClipPlane;
	
	private float _cameraFieldOfView;
	
	private float _soundVolume;
	
	private float _musicVolume;
	
	private bool _windowed;
	
	private int _targetFrameRate;
	
	private float _bloom;
	
	private float _screenShake;
	
	private bool _ninetyMode;
	
	private bool _crtMode;
	
	private bool _vsync;
	
	private bool _antialiasing;
	
	private float _reflections;
	
	private bool _lowParticleMode;
	
	private bool _photosensitiveMode;
		
	/// <summary>
	/// Read from prefs in OnGUI; this class never writes it.
	/// </summary>
	private bool _demo;

	private bool godMode;
	
	[NonSerialized]
	public static OptionsGUI instance;
	
	/// <summary>
	/// showList holds whether the resolution popup is open, and listEntry holds the selected index;
	/// both are passed by ref to Popup.List.
	/// </summary>
	private bool showList = false;
	private int listEntry = 0;
	private GUIContent[] list;		
	private GUIStyle listStyle;
	
	private Resolution[] resolutions;
}

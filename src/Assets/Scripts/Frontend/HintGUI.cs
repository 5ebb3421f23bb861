/*
 * Queues text hints and draws each one as a box stacked down the right edge of the screen until it
 * has been shown for 60 seconds, with a close button whenever the game is not Running. NewHint
 * appends a hint and plays the hint sound only while hints are enabled. On every OnGUI pass,
 * DisplayHints rereads the "Hints" and "Display GUI" preferences, ages and prunes the hints, then
 * draws them. The box background pulses between white and red on repaint events. Awake sets the
 * static instance and OnApplicationQuit clears it.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class HintGUI : Photon.MonoBehaviour {
	
	public AudioClip HintSound;
	[System.Serializable]
	public class Hint {
		public string text;
		/// <summary>
		/// Seconds this hint has been on screen; it only grows while hints are displayed, so hidden
		/// hints do not expire.
		/// </summary>
		public float timeout;
		public float timer;
				
		public Hint (string hintString)
		{
			// Default lifetime of 60 seconds, compared against timer in DisplayHints.
			this.timeout = 60;
			this.text = hintString;
		}
	}

	
	private bool _displayHints;
	private UnityScript.Lang.Array _hints;
	private GUISkin skin = null;
	private int spacer = 5;
	private int box_width = 300;
	private int box_height = 75;
	private Color boxColor = Color.white; 
	private Color startColor = Color.white;
	private Color endColor = Color.red;
	private float colorDuration = 1.0f;
	private float colorTime = 0.0f;
	private bool colorUp = false;
	
	public HintGUI()
	{
		this._displayHints = true;
		this._hints = new UnityScript.Lang.Array();
	}
	
	public virtual void Awake ()
	{
		instance = this;
		if (instance == null) {
			Debug.Log("Could not locate a HintGUI object. \n" + "You must have exactly one HintGUI in the scene.");
		}
	}
	
	public virtual void OnApplicationQuit ()
	{
		instance = null;
	}
	
	public virtual void Start ()
	{
		this.CheckDisplayHints();
	}

	public virtual void OnGUI ()
	{
		// Fetches the skin lazily on the first GUI pass and caches it for later passes.
		if (!skin) skin = PrefabContainer.instance.getSolidSkin();
		if (skin) GUI.skin = skin;
		GUI.backgroundColor = boxColor;
		this.DisplayHints();
		if (Event.current.type == EventType.Repaint)
			this.UpdateColor();

	
	}
	
	private void CheckDisplayHints ()
	{
		// Both preferences must be true for hints to show; "Display GUI" is only read when "Hints"
		// is on.
		bool hints = PlayerPrefsX.GetBool("Hints", true);
		if (hints)
		{
			hints = PlayerPrefsX.GetBool("Display GUI", true);
		}
		this._displayHints = hints;
	}
	
	public virtual void NewHint (string hint)
	{
		HintGUI.Hint hintstruct = new HintGUI.Hint(hint);
		this._hints.Add(hintstruct);

		if (this._displayHints)
		{
		    SoundManager.Play(HintSound);
		}
	}
	
	public virtual void DisplayHints ()
	{
		// Preferences are reread on every GUI pass, so a change takes effect without calling
		// NewHint again.
		this.CheckDisplayHints();
		if (!this._displayHints)
			return;
		int i= 0;
		HintGUI.Hint hintstruct;
		for(; i < this._hints.length; i++)
		{
			hintstruct = ((HintGUI.Hint)(this._hints[i]));
			// Only Repaint events add time, so each frame advances the timer once.
			if (Event.current.type == EventType.Repaint) // OnGUI runs more than once a frame
				hintstruct.timer += Time.deltaTime;
			if (hintstruct.timer <= hintstruct.timeout)
				continue;
			// Removing the hint shifts the later ones down, so stepping i back keeps the next hint
			// from being skipped.
			this._hints.Remove(hintstruct);
			i--;
		}
		i= 0;
		for (; i < this._hints.length; i++) {
			hintstruct = ((HintGUI.Hint)(this._hints[i]));
			// Stacks boxes top to bottom; for i = 1 the box sits at x = Screen.width - 305 and y =
			// 5*2 + 75*1 = 85.
			Rect hintRect = new Rect(Screen.width - box_width - spacer, spacer * (i+1) + box_height * (i), box_width, box_height);
			hintRect = GUIHelper.ClampToScreen(hintRect);	
			GUI.skin.box.wordWrap = true;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;

			GUI.Box(hintRect, hintstruct.text);
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			// A 20x20 button in the box's top-right corner.
			Rect closeButton = new Rect(hintRect.x + box_width - 20, hintRect.y, 20, 20);
			if (GameStateMachine.instance.getstate() != GameState.Running) {
				if (GUI.Button(closeButton, "x")) {
					this._hints.Remove(hintstruct);
					i--;
					SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
				}
			}
		}
	}
	public static HintGUI instance;
	
	private void UpdateColor() {
		if (colorUp) {
			boxColor = Color.Lerp (startColor, endColor, colorTime);
		}
		else {
			boxColor = Color.Lerp (endColor, startColor, colorTime);
		}
		
		// colorTime climbs from 0 to 1 over colorDuration seconds of repaints, then the fade
		// direction flips and it restarts at 0.
		if (colorTime < 1.0f) {		
			colorTime += (Time.deltaTime / colorDuration);
		}
		else {
			colorUp = !colorUp;
			colorTime = 0.0f;
		}
	}
}

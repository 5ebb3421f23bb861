/*
 * Runs an offline-only tutorial as a chain of states. OnGUI draws one IMGUI hint box per state and
 * moves to the next state once the player does what the hint asks. The SetState methods toggle
 * child objects, spawn the tutorial building and start the game. SetStateDone resets temporary
 * objects and destroys this object. A saved "Skip Tutorial" preference, checked in Awake and every
 * Update, ends the tutorial at once, and FinishTutorial sets that preference.
 */
using UnityEngine;
using InControl;

public class TutorialGUI : MonoBehaviour
{
	private TutorialState _state = TutorialState.Loading;
	private int spacer = 5;
	private int box_width = 300;
	private int box_height = 100;
	private GUISkin skin  ;
	/// <summary>
	/// Set in Awake by a scene search and cleared in OnApplicationQuit.
	/// </summary>
	[System.NonSerialized] public static TutorialGUI instance  ;

	public  void  OnApplicationQuit (){
		instance = null;
	}

	public  void  Awake (){
		instance = (TutorialGUI)FindObjectOfType(typeof(TutorialGUI));
		if (instance == null)
			Debug.Log("Could not locate a TutorialGUI object. " + "\n" + "You have to have exactly one TutorialGUI in the scene.");
		if (_state != TutorialState.Done && PlayerPrefsX.GetBool("Skip Tutorial"))
		{
			SetStateDone();
		}
	}

	public  void  Start (){
		skin = PrefabContainer.instance.getSolidSkin();
	}

	public  void  Update (){
		if (_state != TutorialState.Done && PlayerPrefsX.GetBool("Skip Tutorial"))
		{
			SetStateDone();
		}
	}

	public  void  OnGUI (){
		if (!GameStateMachine.instance)
			return;
		
		var device = InputManager.ActiveDevice;
		switch(_state) {
			// The first OnGUI call decides the mode: online sessions skip the tutorial entirely,
			// and offline ones start at State1.
			case TutorialState.Loading:
				if (!PhotonNetwork.offlineMode)
					SetStateDone();
				else
					SetState1();
				break;
			case TutorialState.State1:
				HintBox("WASD or LStick to move.  Pick up the Loot Cube by moving near it.");
				// The state ends once the LootCube child is gone from the temporary objects
				// category.
				if (GameStateMachine.instance.GetTemporaryObjectsCategory().FindChild("LootCube") == null)
					SetState2();
				break;
			case TutorialState.State2:
				HintBox("Open your inventory with E or I or DPAD Left to check out the item you found.");
				if (Input.GetButtonDown("Inventory") || device.GetControl(InputControlType.DPadLeft).WasPressed)
					SetState3();
				break;
			// OnGUI never leaves State3 or JackIn; those states change only when SetState4,
			// SetStateDone or FinishTutorial is called.
			case TutorialState.State3:
				HintBox("Hack the server (building) by getting close, aiming at it, and pressing H (or 1 or (X)). Destroy all that oppose you.");
				break;
			case TutorialState.State4:
				HintBox("Level up by pressing T or C or DPAD Up.");
				if (Input.GetButtonDown("Talents") || device.GetControl(InputControlType.DPadUp).WasPressed)
					SetStateJackIn();
				break;
			case TutorialState.JackIn:
				HintBox("After you assign your point, return to the Spawn Platform to jack in to The Supermesh.");
				break;
			case TutorialState.Done:
				break;
		}
	}

	public TutorialState  GetState (){
		return _state;
	}

	public void  SetState (TutorialState st ){
		_state = st;
	}

	public void  SetState1 (){
		GameStateMachine.instance.setstate_running();
		// start standard game music
		if (MusicPlayer.instance)
			MusicPlayer.instance.PlayStandardGameMusic();
		transform.FindChild("State1").gameObject.SetActive(true);
		SetState(TutorialState.State1);
	}

	public void  SetState2 (){
		SetState(TutorialState.State2);
	}

	public void  SetState3 (){
		// The State1 child is hidden, and the tutorial building is parented to this object, so the
		// Destroy in SetStateDone removes the building as well.
		transform.FindChild("State1").gameObject.SetActive(false);
		BuildingManager bm = TileManager.instance.SpawnTutorialBuilding();
		bm.transform.parent = transform;
		SetState(TutorialState.State3);
	}

	public void  SetState4 (){
		SetState(TutorialState.State4);
	}

	public void  SetStateJackIn (){
		transform.FindChild("JackIn").gameObject.SetActive(true);
		SetState(TutorialState.JackIn);
	}

	public void  SetStateDone (){
		// Returning early keeps a second call from resetting temporary objects, changing game
		// state or destroying the object again.
		if (_state == TutorialState.Done)
			return;
		
		SetState(TutorialState.Done);

		if (GameStateMachine.instance) {
			GameStateMachine.instance.ResetTemporaryObjects ();
            if (GameStateMachine.instance.GetPlayer())
                GameStateMachine.instance.GetPlayer().SendMessage("SetupLoadedPlayer", SendMessageOptions.DontRequireReceiver);
            // Only a running game is sent back to loading; other game states are left as they are.
            if (GameStateMachine.instance.getstate()== GameState.Running)
				GameStateMachine.instance.setstate_loading();
		}
		Destroy(gameObject);
	}

	public void  FinishTutorial (){
		PlayerPrefsX.SetBool("Skip Tutorial", true);
		PlayerPrefs.Save();
		SetStateDone();
	}

	private  void  HintBox (string hint ){
		if (skin)
			GUI.skin = skin;
		// Anchors the box at 60% across and 25% down with a fixed 300x100 size, e.g. (1152, 270)
		// on a 1920x1080 screen.
		var position = new Rect(Screen.width * 0.6f, 
			Screen.height * 0.25f, 
			box_width, 
			box_height);
		// correct for oddly sized screens
		position = GUIHelper.ClampToScreen(position);
		GUI.skin.box.wordWrap = true;
		// Alignment is global skin state, so it is set just for this draw and restored to
		// upper-left afterwards.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Box(position, "<size=16>" + hint + "</size>");
		// revert label settings
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
	}
}

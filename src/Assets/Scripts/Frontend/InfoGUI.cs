/*
 * Shows an info terminal's text in a draggable "Information" window while the game is in the Info
 * state. Control returns to Running when the player releases the right trigger, presses the Menu
 * or Jump button, or clicks either Return button. setInfoTerminal loads the text and centres the
 * window, so it must run before the window is shown. Awake finds the scene's single InfoGUI and
 * stores it in the static instance.
 */
using UnityEngine;
using System;
using InControl;

[System.Serializable]
public class InfoGUI : MonoBehaviour {
	
	public static InfoGUI instance;
	private InfoTerminalManager info;
	private string _description;
	private GUISkin skin;
	private int WINDOW_ID = 2;
	/// <summary>
	/// Width 250 and height 100; the position is overwritten by setInfoTerminal.
	/// </summary>
	private Rect _windowRect = new Rect(900, 500, 250, 100);
	
	public virtual  void OnApplicationQuit ()
	{
		instance = null;
	}
	
	public virtual  void setInfoTerminal (InfoTerminalManager newInfo)
	{
		info = newInfo;
		_description = info.getText();
		// Centres the window; on a 1920-wide screen x = 960 - 125 = 835.
		_windowRect.x = Screen.width*0.5f - 125;
		_windowRect.y = Screen.height*0.5f - 50;
	}

	public virtual  void Update ()
	{
		if(GameStateMachine.instance.getstate() != GameState.Info) return;
		var device = InputManager.ActiveDevice;
		if (device.GetControl(InputControlType.RightTrigger).WasReleased) {
			GameStateMachine.instance.setstate_running();
		}
	}
	
	public virtual  void OnGUI ()
	{
		if (GameStateMachine.instance.getstate() == GameState.Info) {
			skin = PrefabContainer.instance.getSolidSkin();
			if (skin) GUI.skin = skin;
			if (Input.GetButtonDown("Menu") || Input.GetButtonDown("Jump")) {
				GameStateMachine.instance.setstate_running();
			}

			this.ReturnButton();
			GUI.backgroundColor = Color.cyan;
			// Stores the returned rect so dragging persists, clamped so the window cannot leave
			// the screen.
			_windowRect = GUIHelper.ClampToScreen(GUILayout.Window(WINDOW_ID, _windowRect, this.InfoWindow, "Information"));
		}
	}
	
	private void InfoWindow (int id)
	{
		if (skin) GUI.skin = skin;
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 6;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUILayout.Label(_description);
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		if (GUILayout.Button("Return"))
		{
			GameStateMachine.instance.setstate_running();
		}
		// Only the top 20 pixels, across the full width, act as the drag handle.
		GUI.DragWindow(new Rect(0, 0, 100000, 20));
	}

	private void ReturnButton ()
	{
		int width = 85;
		int height = 25;
		if (skin) GUI.skin = skin;
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 10;
		// Fixed button in the screen's top-right corner, 85x25.
		if (GUI.Button(new Rect(Screen.width - width, 0, width, height), "Return"))
		{
			GameStateMachine.instance.setstate_running();
		}
	}
	
	public virtual void Awake ()
	{
		instance = (InfoGUI)FindObjectOfType(typeof(InfoGUI));
		if (instance == null) {
			Debug.Log("Could not locate a InfoGUI object. \n" + "You have to have exactly one InfoGUI in the scene.");
		}
	}
}

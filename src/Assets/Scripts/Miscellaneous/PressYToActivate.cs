/*
 * Each frame, opens the assigned URL target when the active InControl device's Action4 button was
 * just pressed.
 */
using UnityEngine;
using InControl;

[System.Serializable]
public class PressYToActivate : MonoBehaviour {
  public OpenURLByString activateOnY; //Set the URL string to open

  public void Update () {
    InputDevice inputDevice = InputManager.ActiveDevice;

	if (inputDevice.GetControl (InputControlType.Action4).WasPressed && activateOnY) activateOnY.Open ();
  }
}

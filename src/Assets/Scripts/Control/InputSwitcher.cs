/*
 * Each frame, switches the game between controller mode and mouse-and-keyboard mode based on the
 * last input source that ControlManager reported. It stores the mode and controller type in static
 * fields that other code can read. In both modes the cursor is handed to GameStateMachine when one
 * exists, and otherwise locked or freed directly. GUISelector is told on each switch. On entering
 * controller mode, it also refreshes every DisableButtonForController under "GUIMain" and gives
 * the UI a selection.
 */
#pragma warning disable
using UnityEngine;
using System;

using UnityEngine.UI;

[System.Serializable]
public class InputSwitcher : MonoBehaviour
{
	public static ControllerType CurrentControllerType = ControllerType.XBox;
	public static bool UsingController = false;
	public bool UsingControllerPubliclyVisible;
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Captured before any change so that a switch of mode in this frame can be detected below.
		bool lastUsingController = UsingController;
		
		var actions = ControlManager.instance.actions;

		if (actions.LastInputType == InControl.BindingSourceType.DeviceBindingSource)
		{
			UsingController = true;
			if (GameStateMachine.instance)
				GameStateMachine.instance.LockCursorAppropriately();
			else
			{
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
			}

			var inputDevice = InControl.InputManager.ActiveDevice;
			string deviceName = inputDevice.Name;

			// The type is matched by substring of the device name, so a name containing neither
			// keeps the previous type.
			if (deviceName.Contains("XBox"))
				CurrentControllerType = ControllerType.XBox;
			else if (deviceName.Contains("PlayStation"))
				CurrentControllerType = ControllerType.PlayStation;
			// Runs only on the frame controller mode begins, not on every frame of controller use.
			if (UsingController != lastUsingController)
			{
				// Navigation events stay off while the disablers, the selection and GUISelector
				// update, and are turned back on afterwards.
				if (UnityEngine.EventSystems.EventSystem.current)
					UnityEngine.EventSystems.EventSystem.current.sendNavigationEvents = false;
				NotifyAllDisablers();
				SelectFirstEnabledSelectable();
				if (GUISelector.instance)
					GUISelector.instance.SwitchInput();
				if (UnityEngine.EventSystems.EventSystem.current)
					UnityEngine.EventSystems.EventSystem.current.sendNavigationEvents = true;
			}
		}
		else
		{
			if (GameStateMachine.instance)
				GameStateMachine.instance.LockCursorAppropriately();
			else
			{
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
			}

			UsingController = false;
			// Leaving controller mode only notifies GUISelector and does not change the selection.
			if (UsingController != lastUsingController && GUISelector.instance)
				GUISelector.instance.SwitchInput();
		}
		// Copies the static flag into a serialized instance field each frame, so it shows on the
		// component.
		UsingControllerPubliclyVisible = UsingController;
	}

	public virtual void SelectNothing()
	{
		var es = UnityEngine.EventSystems.EventSystem.current;
		if (!es)
			return;
		es.SetSelectedGameObject(null, null);
	}

	public virtual void SelectFirstEnabledSelectable()
	{
		var es = UnityEngine.EventSystems.EventSystem.current;
		if (!es)
			return;
		var currentObj = es.currentSelectedGameObject;
		Selectable currentSelectable = null;
		if (currentObj)
			currentSelectable = currentObj.GetComponent(typeof(Selectable)) as Selectable;

		// An existing selection is kept if it is active, interactable and carries no
		// DisableButtonForController component.
		if (currentSelectable && currentSelectable.IsActive() && currentSelectable.IsInteractable() &&
			!(currentSelectable.GetComponent(typeof(DisableButtonForController)) as DisableButtonForController))
		{
			return;
		}

		var guiMain = GameObject.Find("GUIMain");
		if (!guiMain)
			Debug.Log("Error, can't find gui!");
		else
		{
			// Without includeInactive, only components on active objects are returned, in
			// hierarchy order.
			var selectables = guiMain.GetComponentsInChildren(typeof(Selectable));

			GameObject firstEnabled = null;
			for (int i = 0; i < selectables.Length; i++)
			{
				if (((Selectable)selectables[i]).IsActive() && ((Selectable)selectables[i]).IsInteractable())
				{
					if ((selectables[i] as Selectable).GetComponent(typeof(DisableButtonForController)) as DisableButtonForController)
					{
						continue;
					}
					firstEnabled = selectables[i].gameObject;
					break;
				}
			}
			// If nothing qualifies, firstEnabled is still null and the selection is cleared.
			es.SetSelectedGameObject(firstEnabled);
		}
	}

	public virtual void NotifyAllDisablers()
	{
		var guiMain = GameObject.Find("GUIMain");
		if (!guiMain)
			Debug.Log("Error, can't find gui!");
		else
		{
			// The true argument includes inactive objects, so their disablers are refreshed too.
			var disablers = guiMain.GetComponentsInChildren(typeof(DisableButtonForController), true);
			for (int i = 0; i < disablers.Length; i++)
			{
				((DisableButtonForController)disablers[i]).EnableAppropriately();
			}
		}
	}
}

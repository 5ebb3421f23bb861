/*
 * Each frame, makes the assigned button non-interactable when controller mode begins and
 * interactable again when it ends.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class DisableButtonForController : MonoBehaviour
{
	public Selectable disableThisButton;
	bool _lastState;
	public DisableButtonForController()
	{
	}
	public virtual void OnEnable()
	{
		EnableAppropriately();
	}
	public virtual void Update()
	{
		EnableAppropriately();
	}
	public virtual void EnableAppropriately()
	{
		bool controller = true;
		if (InputSwitcher.UsingController && !_lastState)
		{
			if (disableThisButton)
			{
				disableThisButton.interactable = false;
			}
		}
		else if (!InputSwitcher.UsingController && _lastState == controller && disableThisButton)
		{
			disableThisButton.interactable = true;
		}
		// Remembering the last mode means only switches change the button, so other code can set
		// interactable between switches.
		_lastState = InputSwitcher.UsingController;
	}
}

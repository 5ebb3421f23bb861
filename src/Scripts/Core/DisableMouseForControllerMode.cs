/*
 * Each frame, copies controller mode onto the InControl input module on the same GameObject,
 * turning mouse input and hover focus off while a controller is used and back on otherwise.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class DisableMouseForControllerMode : MonoBehaviour
{
	InControl.InControlInputModule _input;
	public DisableMouseForControllerMode()
	{
	}
	public virtual void Awake()
	{
		_input = (InControl.InControlInputModule)GetComponent(typeof(InControl.InControlInputModule));
	}
	public virtual void Start()
	{
		CheckInput();
	}
	public virtual void Update()
	{
		CheckInput();
	}
	public virtual void CheckInput()
	{
		// If Awake found no module, nothing is changed.
		if (_input)
		{
			bool usingController = InputSwitcher.UsingController;
			if (usingController)
			{
				_input.allowMouseInput = false;
				_input.focusOnMouseHover = false;
			}
			else
			{
				_input.allowMouseInput = true;
				_input.focusOnMouseHover = true;
			}
		}
	}
}

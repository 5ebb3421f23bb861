/*
 * Shows one of two GameObjects depending on whether input comes from a controller or a keyboard,
 * checking on enable and every frame. A swap happens when the input mode has changed since the
 * last check, or when the object for the current mode is inactive. Switching to controller also
 * gives EventSystem focus to a chosen object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

[Serializable]
public class EnableChildOnControlType : MonoBehaviour 
{

	public GameObject EnableOnKeyboard = null;
	public GameObject EnableOnController = null;
	
	public GameObject FirstSelectedOnController = null;
	
	/// <summary>
	/// Input mode seen on the previous call, where true means controller. It is compared against
	/// the constant true in both branches.
	/// </summary>
	private bool	_lastState = false;
	
	// Use this for initialization
	public virtual void OnEnable () 
	{
		EnableAppropriately();
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		EnableAppropriately();
	}
	
	public virtual void	EnableAppropriately()
	{
		bool state = true;
		if(InputSwitcher.UsingController == true)
		{
			if((EnableOnController && !EnableOnController.activeSelf) || _lastState != state)
			{
				if(EnableOnKeyboard)
					EnableOnKeyboard.SetActive(false);
				if(EnableOnController)
					EnableOnController.SetActive(true);
				
				if(FirstSelectedOnController && EventSystem.current)
					EventSystem.current.SetSelectedGameObject(FirstSelectedOnController);
			}
		}
		else if(InputSwitcher.UsingController == false)
		{
			if((EnableOnKeyboard && EnableOnKeyboard.activeSelf==false) || _lastState == state)
			{
				if(EnableOnKeyboard)
					EnableOnKeyboard.SetActive(true);
				if(EnableOnController)
					EnableOnController.SetActive(false);
			}
		}
		
		_lastState = InputSwitcher.UsingController;
	}
	
	public virtual void Main(){}
}

using UnityEngine;
using System;
using UnityEngine.UI;
using InControl;

[System.Serializable]
public class RebindKey : MonoBehaviour {
  public string ActionName;
  public bool IsController; //Duplicate of checkbox, but this object needs to work without being passed a reference to an object
  public Text NameText;
  public Text Binding1Text;
  public Text Binding2Text;
  public Button BackButton;

  private PlayerAction _action;
  private BindingSource _binding1;
  private BindingSource _binding2;

  [NonSerialized]
  static Button _buttonWeAreUsing; //We only want one button at a time to become interactable

	public RebindKey () {
		ActionName = "Move Left";
	}

	public void Start () {
    SetupAction ();
  }

  public void SetupAction () {
    if (!ControlManager.instance) return;

    bool found = false;
    BlackIceCharacterActions actions = ControlManager.instance.actions;

    foreach (PlayerAction playerAction in actions.Actions)
    {
		if (playerAction.Name != ActionName) continue;

		_action = playerAction;
		found = true;
	}

    if (!found) Debug.Log ("Couldn't find binding for action " + ActionName + ", check your spelling.");
    else if (!NameText || !Binding1Text || !Binding2Text) Debug.Log ("Text not set!");
    else LabelBindings ();
  }

  public void OnEnable () {
    SetupAction ();
  }

  public void LabelBindings () {
    if (_action == null) return;
    NameText.text = ActionName;
    Binding1Text.text = string.Empty;
    Binding2Text.text = string.Empty;

    foreach (BindingSource binding in _action.Bindings) {
      if ((IsController && binding.DeviceName != "Keyboard" && binding.DeviceName != "Mouse") || (!IsController && (binding.DeviceName == "Keyboard" || binding.DeviceName == "Mouse")))
        if (string.IsNullOrEmpty (Binding1Text.text)) {
          _binding1 = binding;
          Binding1Text.text = binding.Name;
        } else if (string.IsNullOrEmpty (Binding2Text.text)) {
          _binding2 = binding;
          Binding2Text.text = binding.Name;
        }
    }
  }

  public void RebindBinding (int _bindingIndex) {
    if (_buttonWeAreUsing) return; //Another button is already being used

    if (_bindingIndex == 1) {
      if (_binding1 != null) {
        _action.RemoveBinding (_binding1);
        _binding1 = null;
        Binding1Text.text = string.Empty;
      }

      SetupCallback ();

      _buttonWeAreUsing = Binding1Text.transform.parent.GetComponent(typeof(Button)) as Button;
      _buttonWeAreUsing.interactable = false;
      BackButton.interactable = false;

      _action.ListenForBinding ();
    } else if (_bindingIndex == 2) {
      if (_binding2 != null) {
        _action.RemoveBinding (_binding2);
        _binding2 = null;
        Binding2Text.text = string.Empty;
      }

      SetupCallback ();

      _buttonWeAreUsing = Binding2Text.transform.parent.GetComponent(typeof(Button)) as Button;
      _buttonWeAreUsing.interactable = false;
      BackButton.interactable = false;

      _action.ListenForBinding ();
    } else Debug.Log ("Wrong bindingIndex: " + _bindingIndex);
  }

  public void SetupCallback () {
    BlackIceCharacterActions actions = ControlManager.instance.actions;

    if (IsController) ControlManager.instance.ListenForControllerBindings ();
    else ControlManager.instance.ListenForKeyboardAndMouseBindings();

    actions.ListenOptions.OnBindingFound = FoundBindingCallback;
    actions.ListenOptions.OnBindingAdded = BoundBindingCallback;
  }

  private bool FoundBindingCallback (PlayerAction action, BindingSource binding) { //It is safe to assume that this function will only run if it is for my object, so we don't need to check like the binding callback
    RestoreState ();

	  if (binding == new KeyBindingSource (Key.Escape) || binding == new DeviceBindingSource (InputControlType.Command)) {
      action.StopListeningForBinding ();
      return false;
    }

    return true;
  }

  private void BoundBindingCallback (PlayerAction action, BindingSource binding) {
    LabelBindings ();
    ControlManager.instance.SaveBindings ();
  }

  public void OnApplicationQuit () {
    ControlManager.instance.SaveBindings ();
  }

  private void RestoreState () {
    if (_buttonWeAreUsing) {
      _buttonWeAreUsing.interactable = true;
      _buttonWeAreUsing = null;
    }
    if (BackButton) BackButton.interactable = true;
  }

  public void OnDisable () {
    RestoreState ();
    if (_action != null) _action.StopListeningForBinding (); //If we were in the middle of binding something and the menu was closed, stop waiting for a binding on the current action.
    ControlManager.instance.SaveBindings (); //Save key bindings to file
  }

}

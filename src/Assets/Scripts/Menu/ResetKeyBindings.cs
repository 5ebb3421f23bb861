/*
 * Resets all bindings through ControlManager, and does nothing when there is no instance.
 */
using UnityEngine;

[System.Serializable]
public class ResetKeyBindings : MonoBehaviour {
  public void ResetAllBindings () {
    if (ControlManager.instance) ControlManager.instance.ResetAllBindings ();
  }
}

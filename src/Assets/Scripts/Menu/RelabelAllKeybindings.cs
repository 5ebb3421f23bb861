/*
 * Refreshes the labels of every listed RebindKey by calling LabelBindings on each.
 */
using UnityEngine;

[System.Serializable]
public class RelabelAllKeybindings : MonoBehaviour {
  public RebindKey[] keys;

  public void RelabelAllKeys () {
    foreach (RebindKey k in keys) k.LabelBindings ();
  }
}

/*
 * Fills the attached InputField with a numbered random server name, caching the field in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RandomizeServerNameText : MonoBehaviour {
  private InputField _inputField;

  public void Awake () {
    _inputField = GetComponent (typeof (InputField)) as InputField;
  }

  public void RandomizeServerName () {
    if (!_inputField) _inputField = GetComponent (typeof (InputField)) as InputField;
    // Integer Random.Range excludes its upper bound, so the number runs from 1 to 9999.
    string name = "Black Ice Public Game #" + Random.Range (1, 10000);
    _inputField.text = name;
  }

}

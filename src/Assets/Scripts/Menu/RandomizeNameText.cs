/*
 * Fills the attached InputField with a random handle from Randomizer when the randomize button
 * calls RandomizeName.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RandomizeNameText : MonoBehaviour {
  private InputField _inputField;

  public void Awake () {
    _inputField = GetComponent (typeof (InputField)) as InputField;
  }

  //For the character creation menu's randomize button
  public void RandomizeName () {
    // Re-fetches the field if Awake has not cached it yet.
    if (!_inputField) _inputField = GetComponent (typeof (InputField)) as InputField;
    _inputField.text = (string)(Randomizer.RandomHandle ());
  }

}

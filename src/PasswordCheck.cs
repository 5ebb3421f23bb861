using System;
using UnityEngine;
using UnityEngine.UI;

// The password popup of a private server: the typed password must match the room's before the player goes on to pick a character and join.
[Serializable]
public class PasswordCheck : MonoBehaviour
{
	public InputField PasswordInput;
	public Text ErrorText;
	private string _passwordToMatch = string.Empty;

	public virtual void SetPassword(string password)
	{
		_passwordToMatch = password;
		if (PasswordInput)
			PasswordInput.text = string.Empty;
		if (ErrorText)
			ErrorText.text = string.Empty;
	}

	// Bound to the popup's confirm button
	public virtual void Submit()
	{
		CheckPassword(PasswordInput.text);
	}

	// Bound to the input field's end of edit
	public virtual void CheckPassword(string typed)
	{
		if (typed != _passwordToMatch)
		{
			Debug.Log("Wrong password");
			if (ErrorText)
				ErrorText.text = "Wrong password";
			return;
		}
		PlayerPrefs.SetString("Password", typed);
		Debug.Log("Joining this server: " + PlayerPrefs.GetString("RoomToJoin", string.Empty));
		MainMenuGUISelector.instance.setstate_selectcharacter();
	}
}

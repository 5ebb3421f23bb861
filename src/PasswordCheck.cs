using System;
using UnityEngine;
using UnityEngine.UI;

// The password popup of a private server: the typed password's hash must match the one the room lists before the player goes on to pick a character and join.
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
		// PasswordInput has to be assigned, since unlike ErrorText it is not checked for null.
		CheckPassword(PasswordInput.text);
	}

	// Bound to the input field's end of edit
	public virtual void CheckPassword(string typed)
	{
		// The typed password is hashed with the room name from "RoomToJoin". This matches only if
		// the name is the same string the listed hash was made with.
		if (Hash(PlayerPrefs.GetString("RoomToJoin", string.Empty), typed) != _passwordToMatch)
		{
			Debug.Log("Wrong password");
			if (ErrorText)
				ErrorText.text = "Wrong password";
			return;
		}
		// The typed password is stored only after it matches.
		PlayerPrefs.SetString("Password", typed);
		Debug.Log("Joining this server: " + PlayerPrefs.GetString("RoomToJoin", string.Empty));
		MainMenuGUISelector.instance.setstate_selectcharacter();
	}

	// What a room lists in the lobby for its password: a hash salted with the room's name, so the list does not reveal it; empty for an open room.
	public static string Hash(string room, string password)
	{
		if (string.IsNullOrEmpty(password))
			return string.Empty;
		using (var sha = System.Security.Cryptography.SHA256.Create())
			return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(room + "\n" + password))).Replace("-", string.Empty);
	}
}

/*
 * Keeps the hosting room name and password in PlayerPrefs. Enabling sets a random public room name
 * and an empty password, and the update methods overwrite them from the UI and save.
 */
using System;
using UnityEngine;
using PlayerPrefs = UnityEngine.PlayerPrefs;

[Serializable]
public class CustomServerNameUGUI : MonoBehaviour
{
	public CustomServerNameUGUI()
	{
	}

	public virtual void OnEnable()
	{
		// The integer Range excludes its maximum, so the suffix runs from 1 to 9999.
		string roomName = "Black Ice Public Game #" + UnityEngine.Random.Range(1, 10000);
		PlayerPrefs.SetString("RoomToJoin", roomName);
		PlayerPrefs.SetString("Password", string.Empty);
	}

	public virtual void UpdateServerName(string serverName)
	{
		PlayerPrefs.SetString("RoomToJoin", serverName);
		PlayerPrefs.Save();
	}

	public virtual void UpdateServerPassword(string password)
	{
		PlayerPrefs.SetString("Password", password);
		PlayerPrefs.Save();
	}

	public virtual void Main()
	{
	}
}

/*
 * Starts a new game for the typed handle. It takes the first free save slot and asks the main menu
 * to load the main level with that slot and handle.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterCreatorUGUI : MonoBehaviour
{
	private string _handle;

	public CharacterCreatorUGUI()
	{
		_handle = String.Empty;
	}

	public virtual void UpdateHandle(string newHandle)
	{
		_handle = newHandle;
	}

	public virtual void CreateCharacter()
	{
		// A null or empty handle returns silently, and nothing is created.
		if (string.IsNullOrEmpty(_handle)) {
			return;
		}

		var saveName = SaveToFile.FirstEmptySlotAvailable();
		if (String.IsNullOrEmpty(saveName)) {
			Debug.Log("error, save slot not valid");
		} else {
			MainMenuUGUI.instance.LoadMainLevel(false, saveName, _handle);
		}
	}

	public virtual void Main()
	{
	}
}

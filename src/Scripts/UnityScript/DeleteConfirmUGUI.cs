/*
 * Confirms deleting a save. SetSaveToDelete must be called first: it stores the slot and shows its
 * character name, and DeleteSave deletes that stored slot.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class DeleteConfirmUGUI : MonoBehaviour
{
	public Text NameText;
	private string _saveToDelete;

	public DeleteConfirmUGUI()
	{
	}

	public virtual void SetSaveToDelete(string saveToDelete)
	{
		_saveToDelete = saveToDelete;
		var characterName = SaveToFile.GetCharacterName(_saveToDelete);
		NameText.text = characterName;
	}

	public virtual void DeleteSave()
	{
		SaveToFile.DeleteSave(_saveToDelete);
	}

	public virtual void Main()
	{
	}
}

/*
 * Rebuilds the save-slot list under this object: every child is destroyed, then one CharacterSlot
 * copy is made for each save and given that save's name. Setup runs on enable, then again each
 * frame from Update until it succeeds.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterSelectUGUI : MonoBehaviour
{
	private bool _haveRunSetup;
	public GameObject CharacterSlot;
	
	public CharacterSelectUGUI()
	{
	}

	public virtual void OnEnable()
	{
		Setup();
	}

	public virtual void Update()
	{
		if (!_haveRunSetup)
		{
			Setup();
		}
	}

	public virtual void OnDisable()
	{
		_haveRunSetup = false;
	}

	public virtual void Setup()
	{
		// Without the save manager, setup is skipped and the flag stays false, so Update retries
		// on the next frame.
		if (!PlayerSaveManager.instance) {
			return;
		}
		foreach (Transform current in transform) {
			Destroy(current.gameObject);
		}

		var saves = SaveToFile.GetSaves();

		for (var i = 0; i < saves.Count; i++)
		{
			var item = (GameObject) Instantiate(CharacterSlot, Vector3.zero, Quaternion.identity);
			// Passing false keeps the slot's local layout instead of its world position.
			item.transform.SetParent(transform, false);

			var saveSlot = (SaveSlotUGUI) item.GetComponent(typeof(SaveSlotUGUI));
			saveSlot.SaveName = saves[i];
		}

		_haveRunSetup = true;
	}

	public virtual void Main()
	{
	}
}

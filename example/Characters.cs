// The character creator and the list of saves on the select-character panel.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The save rows on the select-character panel, and the creator with its handle field,
	/// Randomize and Create.
	/// </summary>
	static partial void MenuCharacters()
	{
		var panel = Selector.SelectCharacter.transform;

		// one row a save: its name loads it, Delete asks first (a prefab, so wired to the copy's script)
		var slot = Obj("CharacterSlot", null, typeof(RectTransform));
		var row = Add<SaveSlotUGUI>(slot);
		var load = Button(slot.transform, "Load");
		// The Load button's own text is the row's name text, so the save's name is what the player
		// clicks to load it.
		row.NameText = (Text)load.GetComponentInChildren(typeof(Text));
		load.onClick.AddPersistentListener(row, "LoadSave");
		Button(slot.transform, "Delete").onClick.AddPersistentListener(row, "DeleteSave");
		Host.RegisterPrefab("CharacterSlot", slot);
		// The slot template has no parent, so it stays off the panel; the list copies it per save.
		Add<CharacterSelectUGUI>(Obj("Characters", panel, typeof(RectTransform))).CharacterSlot = slot;

		var creator = Add<CharacterCreatorUGUI>(Obj("CharacterCreator", panel, typeof(RectTransform)));
		Label(creator.transform, "Title", "New Character");
		var handle = Field(creator.transform, "Handle", null);
		handle.onValueChanged.AddListener(creator.UpdateHandle);
		// The randomizer sits on the handle field itself; the Randomize button only calls into it.
		var randomize = Add<RandomizeNameText>(handle.gameObject);
		Button(creator.transform, "Randomize", randomize.RandomizeName);
		Button(creator.transform, "Create", creator.CreateCharacter);
	}
}

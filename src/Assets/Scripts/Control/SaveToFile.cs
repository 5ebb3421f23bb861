using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

// Character saves: each slot ("Save0".."Save99") is a PlayerPrefs string holding a PlayerSaveProxy as JSON,
// so saves live where PlayerPrefs live. An empty string is an empty slot (hardcore game over blanks it).
// Items keep their concrete class through Newtonsoft's "$type".
public static class SaveToFile {
	public const int NUM_SAVE_SLOTS = 100;
	public const string SLOT_PREFIX = "Save";

	private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
		TypeNameHandling = TypeNameHandling.Auto,
		ObjectCreationHandling = ObjectCreationHandling.Replace
	};

	public static string CurrentSlot () {
		return PlayerPrefs.GetString("CurrentSave", string.Empty);
	}

	public static void SaveCharacter (PlayerSaveProxy save) {
		PlayerPrefs.SetString(CurrentSlot(), JsonConvert.SerializeObject(save, Settings));
		PlayerPrefs.Save();
	}

	public static PlayerSaveProxy LoadCharacter () {
		string json = PlayerPrefs.GetString(CurrentSlot(), string.Empty);
		if (string.IsNullOrEmpty(json))
			return null;
		return JsonConvert.DeserializeObject<PlayerSaveProxy>(json, Settings);
	}

	public static bool HasSave (string slot) {
		return !string.IsNullOrEmpty(slot) && !string.IsNullOrEmpty(PlayerPrefs.GetString(slot, string.Empty));
	}

	// The first slot holding no save, or "" when all are taken.
	public static string FirstEmptySlotAvailable () {
		for (int i = 0; i < NUM_SAVE_SLOTS; i++)
			if (!HasSave(SLOT_PREFIX + i))
				return SLOT_PREFIX + i;
		return string.Empty;
	}

	public static List<string> GetSaves () {
		List<string> saves = new List<string>();
		for (int i = 0; i < NUM_SAVE_SLOTS; i++)
			if (HasSave(SLOT_PREFIX + i))
				saves.Add(SLOT_PREFIX + i);
		return saves;
	}

	// The saved character's name, else the handle MainMenuUGUI.LoadMainLevel wrote for the slot.
	public static string GetCharacterName (string slot) {
		string name = null;
		if (HasSave(slot))
			name = (string)JObject.Parse(PlayerPrefs.GetString(slot, string.Empty))["Name"];
		return string.IsNullOrEmpty(name) ? PlayerPrefs.GetString(slot + "SaveName", string.Empty) : name;
	}

	public static void DeleteSave (string slot) {
		PlayerPrefs.SetString(slot, string.Empty);
		PlayerPrefs.SetString(slot + "SaveName", string.Empty);
		PlayerPrefs.Save();
	}

	public static string SerializeObject (object obj) {
		return JsonConvert.SerializeObject(obj, typeof(object), Settings);
	}

	public static object DeserializeObject (string json) {
		return JsonConvert.DeserializeObject(json, Settings);
	}
}

/*
 * Acts as one save slot button. On start it shows the character name stored for SaveName. Its
 * handlers either load that save with the name or hand SaveName to the main menu's delete
 * confirmation.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

[Serializable]
public class SaveSlotUGUI : MonoBehaviour
{
    public string SaveName;
    public UnityEngine.UI.Text NameText;
    public SaveSlotUGUI()
    {
    }

    public virtual void Start()
    {
        if (string.IsNullOrEmpty(SaveName))
            return;

        var name = SaveToFile.GetCharacterName(SaveName);
        if (NameText)
            NameText.text = name;
    }

    public virtual void LoadSave()
    {
        var name = SaveToFile.GetCharacterName(SaveName);
        MainMenuUGUI.instance.LoadMainLevel(true, SaveName, name);
    }

    public virtual void DeleteSave()
    {
        MainMenuGUISelector.instance.setstate_deleteconfirm(SaveName);
    }
}

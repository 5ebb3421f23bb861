/*
 * Keeps one save manager across scene loads and routes saving and loading to the player's
 * InventoryControl through GameStateMachine. The first Awake keeps its object alive across loads,
 * and later copies are destroyed at once. Loading is true only while LoadCharacter runs.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerSaveManager : MonoBehaviour
{
    private int _numSaveSlots = 100;
    [NonSerialized]
    public static PlayerSaveManager instance;
    [NonSerialized]
    public static bool Loading;

    public virtual void OnApplicationQuit()
    {
        instance = null;
        // Writes pending PlayerPrefs to disk on exit.
        PlayerPrefs.Save();
    }

    public virtual void Awake()
    {
        // makes sure that there is only one of these in the game at any given time (singleton "pattern"?)
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    public virtual void SaveGame()
    {
        var player = GameStateMachine.instance.GetInventory();
        player.SaveCharacter();
        // Camera options are applied again after every save.
        CameraOptions.instance.ApplyCameraOptions();
    }

    public virtual void SaveGameNoReset()
    {
        SaveGame();
    }

    public virtual void LoadGame()
    {
        Loading = true;
        GameStateMachine.instance.GetInventory().LoadCharacter();
        // Clears the Load flag once the character has been read back.
        PlayerPrefsX.SetBool("Load", false);
        Loading = false;
    }

    public virtual void Main()
    {
        instance = (PlayerSaveManager)FindObjectOfType(typeof(PlayerSaveManager));

        if (instance == null)
            Debug.Log("Could not locate a PlayerSaveManager object. \n" + "You must have exactly one PlayerSaveManager in the scene.");
    }
}

/*
 * Runs the main menu: it stores the chosen save slot, player handle and game mode in PlayerPrefs,
 * then loads the "main" scene. Awake publishes the static instance, which QuickStart calls
 * through. LoadMainLevel pauses Photon's message queue before the scene change. In single-player
 * it switches Photon to offline mode.
 */
using System;
using Photon;
using UnityEngine;

[Serializable]
public class MainMenuUGUI : Photon.MonoBehaviour
{
	public new void Awake()
	{
		// Set here and cleared on quit; QuickStart depends on Awake having run.
		instance = this;
		PlayerPrefs.SetString("Version", Version);
	}
	
	public new void OnApplicationQuit()
	{
		PlayerPrefs.Save();
		PhotonNetwork.Disconnect();
		instance = null;
	}
	
	public new void Quit()
	{
		PlayerPrefs.Save();
		PhotonNetwork.Disconnect();
		SoundManager.Play(MenuSound);
		Application.Quit();
	}
	
	public new void SetMultiplayer(bool isMultiplayer)
	{
		_isMultiplayerGame = isMultiplayer;
	}
	
	public new bool GetMultiplayer()
	{
		return _isMultiplayerGame;
	}
	
	public new void LoadMainLevel(bool loadCharacter, string slot, string handle)
	{
		SoundManager.Play(MenuSound);
		if (string.IsNullOrEmpty(slot))
		{
			Debug.Log("error, save slot not valid");
		}
		else
		{
			// Stops incoming network messages from being dispatched while the scene loads.
			PhotonNetwork.isMessageQueueRunning = false;
			if (MusicPlayer.instance)
				MusicPlayer.instance.PlayJackingInMusic();
			PlayerPrefsX.SetBool("Load", loadCharacter);
			PlayerPrefsX.SetBool("Demo", Demo);
			PlayerPrefs.SetString("CurrentSave", slot);
			PlayerPrefs.SetString(slot + "SaveName", handle);					
			// Clearing RoomToJoin drops any room stored earlier by QuickCreateMultiplayerGame.
			if (!_isMultiplayerGame)
			{
				PhotonNetwork.offlineMode = true;
				PlayerPrefs.SetString("RoomToJoin", string.Empty);
			}
			LoadLevel();
		}
	}
	
	public new void QuickStart()
	{
		var quickStartSlot = SaveToFile.FirstEmptySlotAvailable();
		// An empty result means no free slot, so quick start does nothing.
		if (string.IsNullOrEmpty(quickStartSlot))
			return;
		instance.LoadMainLevel(false, quickStartSlot, (string)Randomizer.RandomHandle());
	}
	
	public new void QuickCreateMultiplayerGame()
	{
		// The integer Random.Range excludes its maximum, so the suffix runs from 1 to 9999.
		var RandomRoom = "Black Ice Public Game #" + UnityEngine.Random.Range(1, 10000);
		PlayerPrefs.SetString("RoomToJoin", RandomRoom);								
		PlayerPrefs.SetInt("RoomSize", 5);
		PlayerPrefs.SetString("Password", string.Empty);
		PlayerPrefs.SetInt("HackDifficultyIncrease", 0);
		PlayerPrefsX.SetBool("PVP", false);
	}
	
	private new void LoadLevel()
	{
		Application.LoadLevel("main");
	}
	
	public AudioClip MenuSound;
	
	public AudioClip ErrorSound;
	
	public bool Demo;
	
	private bool _isMultiplayerGame;
	
	public string Version = "0.5.200";
	
	private bool _readyToLoad;
	
	[NonSerialized]
	public static MainMenuUGUI instance;
}

/*
 * Computes difficulty modifiers for a session: a hack difficulty increase, plus HP, loot and XP
 * bonuses that grow with the number of players. UpdateDifficulty recomputes these values on this
 * client and asks every other client to recompute its own. The getters return the values cached by
 * the last update.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

[System.Serializable]
public class DifficultyManager : Photon.MonoBehaviour
{
	[System.NonSerialized]
	public static DifficultyManager instance;
	int _hackDifficultyIncrease;
	float _hpScale;
	float _additionalLootFind;
	float _additionalXPPercentage;
	public DifficultyManager()
	{
		// HP scale starts at 1, so reads before the first update get a neutral multiplier, while
		// the other values start at 0.
		_hpScale = 1f;
	}
	static DifficultyManager()
	{
	}
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}
	void Awake()
	{
		instance = this;
		if (instance == null)
		{
			UnityEngine.Debug.Log("Could not locate a DifficultyManager object. \n" + "You must have exactly one DifficultyManager in the scene.");
		}
	}
	public virtual void UpdateDifficulty()
	{
		// Runs locally first, because PhotonTargets.Others does not include the sender.
		UpdateDifficultyRPC();
		photonView.RPC("UpdateDifficultyRPC", PhotonTargets.Others);
	}
	[UnityEngine.RPC]
	public virtual void UpdateDifficultyRPC()
	{
		if (!PhotonNetwork.offlineMode)
		{
			RoomInfo room = PhotonNetwork.room;
			ExitGames.Client.Photon.Hashtable customProperties = room.customProperties;
			// When online, the room property takes priority; prefs are used only if the room lacks
			// it or play is offline.
			if (customProperties.ContainsKey("HackDifficultyIncrease"))
			{
				_hackDifficultyIncrease = Convert.ToInt32(customProperties["HackDifficultyIncrease"]);
			}
			else
			{
				SetHDIfromPrefs();
			}
		}
		else
		{
			SetHDIfromPrefs();
		}
		int playerCount = PhotonNetwork.playerList.Length;
		// Each extra player adds 25% HP, 15 loot find and 30 XP percent; with 3 players this gives
		// 1.5, 30 and 60, and with one player 1, 0 and 0.
		_hpScale = 1 + (playerCount - 1) * 0.25f;
		_additionalLootFind = (playerCount - 1) * 15;
		_additionalXPPercentage = (playerCount - 1) * 30;
	}
	public virtual int GetHackDifficultyIncrease()
	{
		return _hackDifficultyIncrease;
	}
	public virtual float GetHPScale()
	{
		return _hpScale;
	}
	public virtual float GetAdditionalLootFind()
	{
		return _additionalLootFind;
	}
	public virtual float GetAdditionalXPPercentage()
	{
		return _additionalXPPercentage;
	}
	void SetHDIfromPrefs()
	{
		// Falls back to 0 when the prefs key was never saved.
		_hackDifficultyIncrease = PlayerPrefs.GetInt("HackDifficultyIncrease", 0);
	}
}

/*
 * Flips a saved LAN/Cloud preference and mirrors it in the UI. A set of objects is shown only in
 * LAN mode, and the button label names the current mode and offers the other one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CloudLANSwap : MonoBehaviour
{
	public Text ButtonText;
	public GameObject[] ObjectsToToggle;

	/// <summary>
	/// Refreshes on every enable, so the display matches a preference changed while this object was
	/// inactive.
	/// </summary>
	public virtual void OnEnable()
	{
		UpdateStuff();
	}

	public virtual void Swap()
	{
		bool currentSetting = false;
		// A missing key reads as Cloud, so the first Swap on a fresh install switches to LAN.
		if(PlayerPrefs.GetString("LAN", "Cloud") == "LAN")
			currentSetting = true;

		if(currentSetting)
		{
			PlayerPrefs.SetString("LAN", "Cloud");
		}
		else
		{
			PlayerPrefs.SetString("LAN", "LAN");
		}

		// Writes the preference to disk now instead of waiting for the application to exit.
		PlayerPrefs.Save();

		UpdateStuff();
	}

	public virtual void UpdateStuff()
	{
		bool currentSetting = false;
		if(PlayerPrefs.GetString("LAN", "Cloud") == "LAN")
			currentSetting = true;

		int i = 0;
		if(currentSetting)
		{
			for(i = 0; i < ObjectsToToggle.Length; i++)
				ObjectsToToggle[i].SetActive(true);
			ButtonText.text = "LAN Mode\nSwitch to Cloud?";
		}
		else
		{
			for(i = 0; i < ObjectsToToggle.Length; i++)
				ObjectsToToggle[i].SetActive(false);
			ButtonText.text = "Cloud Mode\nSwitch to LAN?";
		}
	}
}

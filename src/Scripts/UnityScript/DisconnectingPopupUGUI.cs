/*
 * Shows the Photon connection state each frame and switches the menu back to its main state once
 * it reaches Disconnected.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class DisconnectingPopupUGUI : MonoBehaviour
{
	public Text ConnectionText;
	
	public DisconnectingPopupUGUI()
	{
	}

	public virtual void Update()
	{
		var connectionState = PhotonNetwork.connectionState;
		// The displayed text is the enum value's name.
		ConnectionText.text = connectionState.ToString();

		if (connectionState == ConnectionState.Disconnected) {
			MainMenuGUISelector.instance.setstate_main();
		}
	}

	public virtual void Main()
	{
	}
}

/*
 * Enables the listed scripts in Awake, but only when this client owns the PhotonView.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon;

[Serializable]
public class EnableIfLocal : Photon.MonoBehaviour
{
	public MonoBehaviour[] ScriptsToEnable;
	
	public virtual void Awake()
	{
		if(photonView.isMine)
		{
			for(int i = 0; i < ScriptsToEnable.Length; i++)
				ScriptsToEnable[i].enabled = true;
		}
	}
}

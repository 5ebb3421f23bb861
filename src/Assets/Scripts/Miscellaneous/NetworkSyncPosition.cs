using UnityEngine;

[System.Serializable]
public class NetworkSyncPosition : Photon.MonoBehaviour
{
	// Moves the object on its owner, who then places every copy at once
	[RPC]
	public virtual void TeleportMaster(Vector3 position)
	{
		if (!photonView.isMine)
		{
			photonView.RPC("TeleportMaster", photonView.owner, position);
			return;
		}
		TeleportImmediately(position);
		photonView.RPC("TeleportImmediately", PhotonTargets.Others, position);
	}

	// Places this copy without smoothing
	[RPC]
	public virtual void TeleportImmediately(Vector3 position)
	{
		transform.position = position;
	}
}

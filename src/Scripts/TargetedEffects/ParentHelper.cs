using UnityEngine;

// Hangs a network-spawned object under another view's object on every client
[System.Serializable]
public class ParentHelper : Photon.MonoBehaviour
{
	public virtual void ParentToThis(int viewID)
	{
		ParentToThisLocal(viewID);
		photonView.RPC("ParentToThisLocal", PhotonTargets.Others, viewID);
	}

	[RPC]
	protected virtual void ParentToThisLocal(int viewID)
	{
		Transform parent = PhotonViewHelper.GetTransform(viewID);
		if (parent)
			transform.parent = parent;
	}
}

/// <summary>
/// Converts between Photon view IDs and the scene objects that carry them, with -1 meaning no
/// object in both directions. Lookups by ID go through PhotonView.Find and return null for -1 or
/// when no view matches, and the typed component lookups build on GetTransform. GetViewID goes the
/// other way and returns -1 for a missing transform or one with no PhotonView.
/// </summary>
public static class PhotonViewHelper
{
	public static UnityEngine.Transform GetPlayer(int playerViewID)
	{
		return (playerViewID != -1) ? GetTransform(playerViewID) : null;
	}

	public static UnityEngine.Component GetInventory(int playerViewID)
	{
		return (playerViewID != -1) ? GetComponentOnViewID(playerViewID, typeof(InventoryControl)) : null;
	}

	public static UnityEngine.Transform GetTransform(int transformViewID)
	{
		if (transformViewID == -1)
		{
			return null;
		}
		PhotonView view = PhotonView.Find(transformViewID);
		return (!view) ? null : view.transform;
	}

	public static UnityEngine.GameObject GetGameObject(int gameObjectViewID)
	{
		if (gameObjectViewID == -1)
		{
			return null;
		}
		PhotonView view = PhotonView.Find(gameObjectViewID);
		return (!view) ? null : view.gameObject;
	}

	public static UnityEngine.Component GetComponentOnViewID(int transformViewID, System.Type componentClass)
	{
		UnityEngine.Transform found = GetTransform(transformViewID);
		return (!found) ? null : found.GetComponent(componentClass);
	}

	public static int GetViewID(UnityEngine.Transform thing)
	{
		if (!thing)
		{
			return -1;
		}
		PhotonView photonV = (PhotonView)thing.GetComponent(typeof(PhotonView));
		return (!photonV) ? -1 : photonV.viewID;
	}

	public static UnityEngine.Component GetBuildingManager(int viewID)
	{
		return GetComponentOnViewID(viewID, typeof(BuildingManager));
	}
}

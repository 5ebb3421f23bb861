using UnityEngine;

// Who fights whom: players (and their minions) on one side, the buildings' enemies on the other; in PVP the players split into a red (1) and a blue (2) team
public class FactionManager
{
	public static FactionManager instance = new FactionManager();

	public bool PVP
	{
		get { return PhotonNetwork.room != null && true.Equals(PhotonNetwork.room.customProperties["PVP"]); }
	}

	public virtual void JoinAppropriateTeam(PhotonPlayer player, InventoryControl inventory)
	{
		int red = 0, blue = 0;
		foreach (PhotonPlayer other in PhotonNetwork.playerList)
		{
			if (other == player) continue;
			object team = other.customProperties["Team"];
			if (team != null && (int)team == 1) red++;
			else if (team != null) blue++;
		}
		int myTeam = red <= blue ? 1 : 2;
		ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
		hash["Team"] = myTeam;
		player.SetCustomProperties(hash);
		inventory.ChangeColorNetwork(myTeam == 1 ? Color.red : Color.blue);
	}

	public virtual int WhichTeamIsPlayerOn(Transform player)
	{
		InventoryControl inventory = player ? player.GetComponent(typeof(InventoryControl)) as InventoryControl : null;
		object team = inventory ? inventory.GetNetworkPlayer().customProperties["Team"] : null;
		return team == null ? 0 : (int)team;
	}

	public virtual bool ArePlayersFriendly(Transform a, Transform b)
	{
		return !PVP || WhichTeamIsPlayerOn(a) == WhichTeamIsPlayerOn(b);
	}

	// The side a thing fights for: a player, "players"/a team, "buildings", or the thing itself when it answers to nobody (colorized)
	protected virtual object Side(Transform t)
	{
		for (Transform p = t; p; p = p.parent)
		{
			if (p.GetComponent(typeof(InventoryControl)))
				return PVP ? (object)WhichTeamIsPlayerOn(p) : "players";
			EnemyAI enemy = p.GetComponent(typeof(EnemyAI)) as EnemyAI;
			if (enemy)
			{
				Transform originator = enemy.GetOriginator();
				return originator ? Side(originator) : enemy;
			}
			if (p.GetComponent(typeof(BuildingManager)))
				return "buildings";
		}
		return t;
	}

	public virtual bool isFriendly(Transform a, Transform b)
	{
		if (!a || !b)
			return false;
		return a == b || Side(a).Equals(Side(b));
	}

	public virtual bool isFriendly(Transform other, DamagePacket packet)
	{
		Transform source = PhotonViewHelper.GetTransform(packet.Originator);
		if (!source)
			source = PhotonViewHelper.GetTransform(packet.OwnerPlayer);
		if (!source && TileManager.instance)
			source = TileManager.instance.GetBuilding(packet.OwnerBuilding);
		return isFriendly(other, source);
	}
}

// Stand-in for PUN classic's RoomInfo, Room and PhotonPlayer (Photon, not shipped here): plain data kept by the in-process PhotonNetwork.
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomInfo
{
	internal string roomName;
	internal int count, max;
	internal bool isOpen = true, isVisible = true;
	internal Hashtable props = new Hashtable();

	public string name { get { return roomName; } }
	public virtual int playerCount { get { return count; } }
	public byte maxPlayers { get { return (byte)max; } }
	public bool open { get { return isOpen; } }
	public Hashtable customProperties { get { return props; } }
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal bool offline;
	internal string server;

	public override int playerCount { get { return players.Count; } }

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		props.Merge(propertiesToSet);
		if (!offline && PhotonNetwork.room == this)
			RoomStore.SetProperties(this);
	}
}

public class PhotonPlayer
{
	string playerName = "";
	readonly Hashtable props = new Hashtable();

	internal PhotonPlayer(bool isLocal, int id, string name)
	{
		this.isLocal = isLocal;
		ID = id;
		playerName = name ?? "";
	}

	public int ID { get; internal set; }
	public bool isLocal { get; private set; }
	public Hashtable customProperties { get { return props; } }

	public string name
	{
		get { return playerName; }
		set
		{
			playerName = value ?? "";
			if (isLocal && PhotonNetwork.room != null && !PhotonNetwork.room.offline)
				RoomStore.Rename(PhotonNetwork.room, this);
		}
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		// The merge stays in this object, while PUN also sends the change to the room's other
		// players.
		props.Merge(propertiesToSet);
	}

	internal void SetName(string name) { playerName = name ?? ""; }

	public override string ToString() { return "#" + ID.ToString("00") + " '" + playerName + "'"; }
}

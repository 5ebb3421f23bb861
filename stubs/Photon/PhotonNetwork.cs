// Stand-in for PUN classic's PhotonNetwork, ServerSettings and ConnectionState (Photon, not shipped here). No socket is opened and the
// addresses the scripts name are never called: offline mode keeps a local room; online, rooms live in RoomStore's file and the
// callbacks reach every MonoBehaviour by name, as PUN sends them: at once in offline mode, else on the next frame while the message queue runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

public class ServerSettings
{
	public enum HostingOption { NotSet, PhotonCloud, SelfHosted, OfflineMode }
	public HostingOption HostType = HostingOption.PhotonCloud;
	public string ServerAddress = "app-us.exitgamescloud.com";
	public int ServerPort = 5055;
	public string AppID = "";
}

public static class PhotonNetwork
{
	static readonly ServerSettings settings = new ServerSettings();
	static readonly PhotonPlayer local = new PhotonPlayer(true, -1, "");
	static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
	static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
	static ConnectionState state = ConnectionState.Disconnected;
	static bool offline, queueRunning = true;
	static string server, roomListSeen;
	static Room current;
	static Handler handler;
	static int frames;

	static PhotonNetwork()
	{
		AppDomain.CurrentDomain.ProcessExit += (s, e) => LeaveCurrentRoom();
	}

	public static ServerSettings PhotonServerSettings { get { return settings; } }
	public static ConnectionState connectionState { get { return offline ? ConnectionState.Connected : state; } }
	public static Room room { get { return current; } }
	public static PhotonPlayer player { get { return local; } }
	public static PhotonPlayer[] playerList { get { return current != null ? current.players.ToArray() : new[] { local }; } }
	public static bool isMasterClient { get { return offline || (current != null && masterClient == local); } }
	/// <summary>
	/// This stub returns the local Time.time, so clients do not share it; PUN gives the server's
	/// synchronised clock instead.
	/// </summary>
	public static double time { get { return Time.time; } }
	public static string playerName { get { return local.name; } set { local.name = value; } }

	public static PhotonPlayer masterClient
	{
		get
		{
			if (current == null) return offline ? local : null;
			PhotonPlayer master = null;
			foreach (var p in current.players) if (master == null || p.ID < master.ID) master = p;
			return master;
		}
	}

	public static bool isMessageQueueRunning
	{
		get { return queueRunning; }
		set { queueRunning = value; }
	}

	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			if (value && state != ConnectionState.Disconnected) { Debug.LogError("Can't start OFFLINE mode while connected!"); return; }
			LeaveCurrentRoom();
			offline = value;
			local.ID = value ? 1 : -1;
			if (value) Send("OnConnectedToMaster", null);
		}
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		var at = settings.HostType == ServerSettings.HostingOption.SelfHosted ? settings.ServerAddress + ":" + settings.ServerPort : "cloud:" + settings.AppID;
		return Connect(at, gameVersion);
	}

	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		return Connect(masterServerAddress + ":" + port, gameVersion);
	}

	static bool Connect(string at, string gameVersion)
	{
		if (offline) { Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline."); offlineMode = false; }
		if (state != ConnectionState.Disconnected) { Debug.LogWarning("Connect failed: can only connect while in state 'Disconnected'. Current state: " + state); return false; }
		server = at + "/" + gameVersion;
		state = ConnectionState.Connected;
		roomListSeen = RoomStore.Signature(server);
		Queue("OnConnectedToPhoton", null);
		Queue("OnJoinedLobby", null);
		Queue("OnReceivedRoomListUpdate", null);
		return true;
	}

	public static void Disconnect()
	{
		if (offline)
		{
			offline = false;
			current = null;
			local.ID = -1;
			Send("OnDisconnectedFromPhoton", null);
			return;
		}
		if (state == ConnectionState.Disconnected) return;
		bool wasInRoom = current != null;
		LeaveCurrentRoom();
		state = ConnectionState.Disconnected;
		pending.Clear();
		if (wasInRoom) Queue("OnLeftRoom", null);
		Queue("OnDisconnectedFromPhoton", null);
	}

	static bool InLobby(string operation)
	{
		if (state == ConnectionState.Connected && current == null) return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	public static RoomInfo[] GetRoomList()
	{
		if (offline || state != ConnectionState.Connected || current != null) return new RoomInfo[0];
		return RoomStore.List(server).ToArray();
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		var r = new Room { roomName = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, max = maxPlayers, isOpen = isOpen, isVisible = isVisible, offline = offline, server = server };
		r.props.Merge(customRoomProperties);
		if (offline)
		{
			if (current != null) { Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another."); return false; }
			r.players.Add(local);
			current = r;
			Send("OnCreatedRoom", null);
			Send("OnJoinedRoom", null);
			return true;
		}
		if (!InLobby("CreateRoom")) return false;
		var error = RoomStore.Create(r, server, propsToListInLobby, local);
		if (error != null) { Queue("OnPhotonCreateRoomFailed", new object[] { (short)32766, error }); return true; }
		current = r;
		Queue("OnCreatedRoom", null);
		Queue("OnJoinedRoom", null);
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (offline)
		{
			if (current != null) { Debug.LogError("JoinRoom failed. In offline mode you still have to leave a room to enter another."); return false; }
			current = new Room { roomName = roomName, offline = true };
			current.players.Add(local);
			Send("OnJoinedRoom", null);
			return true;
		}
		if (!InLobby("JoinRoom")) return false;
		var r = new Room { roomName = roomName, server = server };
		var error = RoomStore.Join(r, server, local);
		if (error != null) { Queue("OnPhotonJoinRoomFailed", new object[] { (short)32758, error }); return true; }
		current = r;
		Queue("OnJoinedRoom", null);
		return true;
	}

	static void LeaveCurrentRoom()
	{
		var r = current;
		current = null;
		if (r != null && !r.offline) RoomStore.Leave(r, local);
		if (!offline) local.ID = -1;
	}

	internal static PhotonPlayer FindPlayer(int id)
	{
		if (current == null) return id == local.ID ? local : null;
		return current.players.Find(p => p.ID == id);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		// group is ignored and the object appears only in this process; PUN also sends the
		// instantiation to the other clients in the room and uses group for interest groups.
		return Spawn(prefabName, position, rotation, null, local.ID);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!isMasterClient) { Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room."); return null; }
		// As with Instantiate, the object is created only here; PUN creates a scene object on
		// every client in the room.
		return Spawn(prefabName, position, rotation, data, 0);
	}

	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, int owner)
	{
		if (current == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionState: " + connectionState); return null; }
		GameObject prefab = Host.GetPrefab(prefabName);
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)"); return null; }
		var templates = prefab.GetComponentsInChildren(typeof(PhotonView), true);
		if (templates.Length == 0) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component."); return null; }
		// the clones' views take owner and data from the template and get their ids in Awake (PhotonView)
		foreach (PhotonView t in templates) { t.ownerId = owner; t.instantiationData = data; t.viewID = 0; }
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView v in go.GetComponentsInChildren(typeof(PhotonView), true))
		{
			v.instantiationData = data;
			if (v.viewID == 0 || PhotonView.Find(v.viewID) != v) v.viewID = PhotonView.AllocateViewID(owner);
		}
		return go;
	}

	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null) return;
		var view = (PhotonView)targetGo.GetComponent(typeof(PhotonView));
		if (view == null) { Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo.name); return; }
		if (!view.isMine && !isMasterClient) { Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + targetGo.name); return; }
		// Destroys only the local copy; PUN removes the object on every client and clears its
		// buffered instantiation.
		UnityEngine.Object.Destroy(targetGo);
	}

	// Stand-in only, for Host.Reset: out of any room, disconnected, nothing pending, view ids from the start.
	internal static void Reset()
	{
		LeaveCurrentRoom();
		offline = false;
		state = ConnectionState.Disconnected;
		local.ID = -1;
		local.SetName("");
		local.customProperties.Clear();
		pending.Clear();
		queueRunning = true;
		frames = 0;
		PhotonView.ResetIds();
	}

	// ---- callbacks ----

	static void Queue(string callback, object arg)
	{
		pending.Add(new KeyValuePair<int, Action>(UnityEngine.Time.frameCount, () => Send(callback, arg)));
		if (!handler)
		{
			var go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = (Handler)go.AddComponent(typeof(Handler));
		}
	}

	// PUN's SendMonoMessage: every MonoBehaviour with a method of that name gets it, with the argument if it takes one.
	static void Send(string callback, object arg)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
		{
			if (!o) continue;
			foreach (var m in MethodsOf(o.GetType(), callback))
			{
				var ps = m.GetParameters();
				if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) continue;
				Engine.Invoke(o, m, ps.Length == 0 ? null : new[] { arg });
				break;
			}
		}
	}

	static MethodInfo[] MethodsOf(Type type, string name)
	{
		MethodInfo[] found;
		var key = type.FullName + "." + name;
		if (methods.TryGetValue(key, out found)) return found;
		var list = new List<MethodInfo>();
		for (var t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
					list.Add(m);
		// one with the argument first, the most derived first among equals
		return methods[key] = list.FindAll(m => m.GetParameters().Length == 1).Concat(list.FindAll(m => m.GetParameters().Length == 0)).ToArray();
	}

	// Runs on the PhotonMono object each frame: delivers what came in and, about once a second, reads what other runs changed.
	static void Tick()
	{
		// what arrived before this frame; an answer to a request made now comes a frame later, as from a server
		while (queueRunning && pending.Count > 0 && pending[0].Key < UnityEngine.Time.frameCount)
		{
			var next = pending[0];
			pending.RemoveAt(0);
			next.Value();
		}
		if (++frames % 60 != 0 || offline || state != ConnectionState.Connected) return;
		if (current == null)
		{
			var seen = RoomStore.Signature(server);
			if (seen != roomListSeen) { roomListSeen = seen; Queue("OnReceivedRoomListUpdate", null); }
			return;
		}
		var before = new List<PhotonPlayer>(current.players);
		var master = masterClient;
		if (!RoomStore.Refresh(current, local)) current.players.RemoveAll(p => p != local);
		foreach (var p in current.players) if (!before.Contains(p)) Queue("OnPhotonPlayerConnected", p);
		foreach (var p in before) if (!current.players.Contains(p)) Queue("OnPhotonPlayerDisconnected", p);
		if (masterClient != master) Queue("OnMasterClientSwitched", masterClient);
	}

	public class Handler : UnityEngine.MonoBehaviour
	{
		void Update() { Tick(); }
	}
}

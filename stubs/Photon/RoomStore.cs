// Part of the Photon stand-in (no Photon server here): the rooms runs on this machine create, kept in a small JSON file beside the PlayerPrefs file
// ("photon-rooms.json", or the path in BLACKICE_ROOMS) so that another run lists and joins them. Only room data crosses runs, no game traffic.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading;
using Hashtable = ExitGames.Client.Photon.Hashtable;

internal static class RoomStore
{
	internal class PlayerRec { public int id, pid; public string name; }
	internal class RoomRec
	{
		public string name, server;
		public int max, next = 1, creator;
		public bool open, visible;
		public List<string> lobby = new List<string>();
		public Dictionary<string, string> props = new Dictionary<string, string>();
		public List<PlayerRec> players = new List<PlayerRec>();
	}
	class FileRec { public List<RoomRec> rooms = new List<RoomRec>(); }

	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
	static readonly int myPid = Environment.ProcessId;

	static string FilePath
	{
		get
		{
			var env = Environment.GetEnvironmentVariable("BLACKICE_ROOMS");
			if (!string.IsNullOrEmpty(env)) return env;
			var dir = Path.GetDirectoryName(Path.GetFullPath(UnityEngine.PlayerPrefs.FilePath));
			return Path.Combine(dir, "photon-rooms.json");
		}
	}

	// Locked read-modify-write of the file; players of ended processes and rooms whose creator is gone are dropped.
	static T Edit<T>(Func<List<RoomRec>, T> change)
	{
		var path = FilePath;
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		for (int attempt = 0; ; attempt++)
		{
			try
			{
				using (var fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
				{
					FileRec data = null;
					try { data = fs.Length > 0 ? JsonSerializer.Deserialize<FileRec>(fs, json) : null; } catch (JsonException) { }
					var rooms = data?.rooms ?? new List<RoomRec>();
					foreach (var r in rooms) r.players.RemoveAll(p => !Alive(p.pid));
					// A room disappears here once its creator's process has ended, while a Photon
					// room lives on with another master client as long as players stay.
					rooms.RemoveAll(r => !r.players.Exists(p => p.id == r.creator));
					T result = change(rooms);
					fs.SetLength(0);
					JsonSerializer.Serialize(fs, new FileRec { rooms = rooms }, json);
					return result;
				}
			}
			catch (IOException) when (attempt < 300) { Thread.Sleep(10); }
		}
	}

	static bool Alive(int pid)
	{
		if (pid == myPid) return true;
		try { using (var p = Process.GetProcessById(pid)) return !p.HasExited; }
		catch (Exception) { return false; }
	}

	static RoomRec Find(List<RoomRec> rooms, string name, string server)
	{
		return rooms.Find(r => r.name == name && r.server == server);
	}

	internal static List<RoomInfo> List(string server)
	{
		return Edit(rooms =>
		{
			var list = new List<RoomInfo>();
			foreach (var r in rooms)
			{
				if (r.server != server || !r.visible) continue;
				var info = new RoomInfo { roomName = r.name, count = r.players.Count, max = r.max, isOpen = r.open, isVisible = r.visible };
				foreach (var kv in r.props)
					if (r.lobby.Contains(kv.Key)) info.props[kv.Key] = Decode(kv.Value);
				list.Add(info);
			}
			return list;
		});
	}

	internal static string Signature(string server)
	{
		var sb = new System.Text.StringBuilder();
		foreach (var r in List(server))
		{
			sb.Append(r.name).Append('|').Append(r.playerCount).Append('|').Append(r.maxPlayers).Append('|').Append(r.open);
			foreach (var kv in r.customProperties) sb.Append('|').Append(kv.Key).Append('=').Append(kv.Value);
			sb.Append('\n');
		}
		return sb.ToString();
	}

	// null on success, else the server's error text
	internal static string Create(Room room, string server, string[] lobby, PhotonPlayer me)
	{
		return Edit(rooms =>
		{
			if (Find(rooms, room.name, server) != null) return "A game with the specified id already exist.";
			var r = new RoomRec { name = room.name, server = server, max = room.max, open = room.isOpen, visible = room.isVisible, creator = 1, next = 2 };
			if (lobby != null) r.lobby.AddRange(lobby);
			Store(r, room.props);
			r.players.Add(new PlayerRec { id = 1, pid = myPid, name = me.name });
			rooms.Add(r);
			me.ID = 1;
			room.players.Add(me);
			return null;
		});
	}

	internal static string Join(Room room, string server, PhotonPlayer me)
	{
		return Edit(rooms =>
		{
			var r = Find(rooms, room.name, server);
			if (r == null) return "Game does not exist";
			if (!r.open) return "Game closed";
			if (r.max > 0 && r.players.Count >= r.max) return "Game full";
			me.ID = r.next++;
			r.players.Add(new PlayerRec { id = me.ID, pid = myPid, name = me.name });
			Load(r, room, me);
			return null;
		});
	}

	internal static void Leave(Room room, PhotonPlayer me)
	{
		Edit(rooms =>
		{
			var r = Find(rooms, room.name, room.server);
			if (r == null) return 0;
			// When the creator leaves, the whole room is removed for everyone here, while Photon
			// keeps the room and hands the master client role on.
			if (r.creator == me.ID) rooms.Remove(r);
			else r.players.RemoveAll(p => p.id == me.ID && p.pid == myPid);
			return 0;
		});
	}

	internal static void SetProperties(Room room)
	{
		Edit(rooms => { var r = Find(rooms, room.name, room.server); if (r != null) { r.props.Clear(); Store(r, room.props); } return 0; });
	}

	internal static void Rename(Room room, PhotonPlayer me)
	{
		Edit(rooms =>
		{
			var r = Find(rooms, room.name, room.server);
			var p = r?.players.Find(x => x.id == me.ID);
			if (p != null) p.name = me.name;
			return 0;
		});
	}

	// Brings the room's players and properties up to date; false when the room is gone.
	internal static bool Refresh(Room room, PhotonPlayer me)
	{
		return Edit(rooms =>
		{
			var r = Find(rooms, room.name, room.server);
			if (r != null) Load(r, room, me);
			return r != null;
		});
	}

	static void Load(RoomRec r, Room room, PhotonPlayer me)
	{
		room.max = r.max; room.isOpen = r.open; room.isVisible = r.visible;
		room.props.Clear();
		foreach (var kv in r.props) room.props[kv.Key] = Decode(kv.Value);
		var kept = new List<PhotonPlayer>();
		foreach (var p in r.players)
		{
			var known = p.id == me.ID ? me : room.players.Find(x => x.ID == p.id);
			if (known == null) known = new PhotonPlayer(false, p.id, p.name);
			else if (known != me) known.SetName(p.name);
			kept.Add(known);
		}
		room.players.Clear();
		room.players.AddRange(kept);
	}

	static void Store(RoomRec r, Hashtable props)
	{
		foreach (var kv in props) if (kv.Value != null) r.props[kv.Key.ToString()] = Encode(kv.Value);
	}

	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	static string Encode(object v)
	{
		switch (v)
		{
			case bool b: return "b:" + (b ? "true" : "false");
			case int i: return "i:" + i.ToString(inv);
			case float f: return "f:" + f.ToString("R", inv);
			case double d: return "d:" + d.ToString("R", inv);
			case long l: return "l:" + l.ToString(inv);
			case byte y: return "y:" + y.ToString(inv);
			// Any other type, such as a short or an array, is stored as text and read back as a
			// string, while Photon keeps such types.
			default: return "s:" + Convert.ToString(v, inv);
		}
	}

	static object Decode(string s)
	{
		var v = s.Length > 1 ? s.Substring(2) : "";
		switch (s.Length > 0 ? s[0] : 's')
		{
			case 'b': return v == "true";
			case 'i': return int.Parse(v, inv);
			case 'f': return float.Parse(v, inv);
			case 'd': return double.Parse(v, inv);
			case 'l': return long.Parse(v, inv);
			case 'y': return byte.Parse(v, inv);
			default: return v;
		}
	}
}

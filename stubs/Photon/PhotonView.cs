// Stand-in for PUN classic's Photon.MonoBehaviour, PhotonView, PhotonMessageInfo and PhotonTargets (Photon, not shipped here):
// views register their ids; RPCs run in-process on the [RPC] methods of the view's GameObject (other clients live in other processes and get nothing).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return (PhotonView)GetComponent(typeof(PhotonView)); } }
	}
}

public enum PhotonTargets { All, Others }

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static readonly Dictionary<int, int> lastIds = new Dictionary<int, int>();

	int id;
	// 0: a scene object, owned by whoever is master client (PUN's rule); else the creating player's ID
	public int ownerId;
	public object[] instantiationData { get; internal set; }

	public int viewID
	{
		get { return id; }
		set
		{
			PhotonView old;
			if (id != 0 && views.TryGetValue(id, out old) && old == this) views.Remove(id);
			id = value;
			if (id != 0) views[id] = this;
		}
	}

	public PhotonPlayer owner { get { return ownerId == 0 ? PhotonNetwork.masterClient : PhotonNetwork.FindPlayer(ownerId); } }
	public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }

	public static PhotonView Find(int viewID)
	{
		PhotonView v;
		return views.TryGetValue(viewID, out v) && v ? v : null;
	}

	// PUN's id ranges: scene views 1..999, player N's views N*1000+1...
	internal static int AllocateViewID(int owner)
	{
		if (owner < 0) owner = 0;
		int last;
		lastIds.TryGetValue(owner, out last);
		do last++; while (Find(owner * 1000 + last) != null);
		lastIds[owner] = last;
		return owner * 1000 + last;
	}

	internal static void ResetIds() { views.Clear(); lastIds.Clear(); }

	void Awake()
	{
		PhotonView other;
		if (id == 0 || (views.TryGetValue(id, out other) && other != this && other))
			viewID = AllocateViewID(ownerId);
		else
			viewID = id;
	}

	void OnDestroy()
	{
		PhotonView v;
		if (views.TryGetValue(id, out v) && v == this) views.Remove(id);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!CanSend(methodName)) return;
		// PhotonTargets.All runs the method in this process only, and Others runs nothing here,
		// while PUN also sends the call to the room's other clients.
		if (target == PhotonTargets.All) Execute(methodName, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (!CanSend(methodName)) return;
		// The call runs only when the target is the local player and is otherwise dropped, while
		// PUN sends it to that player's client.
		if (targetPlayer == PhotonNetwork.player) Execute(methodName, parameters);
	}

	bool CanSend(string methodName)
	{
		if (PhotonNetwork.room != null) return true;
		UnityEngine.Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped: " + methodName);
		return false;
	}

	void Execute(string methodName, object[] args)
	{
		args = args ?? new object[0];
		var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
		int found = 0, called = 0;
		foreach (Component c in GetComponents(typeof(UnityEngine.MonoBehaviour)))
		{
			if (!c) continue;
			for (var t = c.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				bool done = false;
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !IsRpc(m)) continue;
					found++;
					var call = Fit(m.GetParameters(), args, info);
					if (call == null) continue;
					Engine.Invoke(c, m, call);
					called++; done = true;
					break;
				}
				if (done) break;
			}
		}
		if (called == 0)
			UnityEngine.Debug.LogError(found == 0
				? "PhotonView with ID " + id + " has no method \"" + methodName + "\" marked with the [RPC] property! Args: " + args.Length
				: "PhotonView with ID " + id + " has no method \"" + methodName + "\" that takes " + args.Length + " argument(s)");
	}

	static bool IsRpc(MethodInfo m)
	{
		foreach (var a in m.GetCustomAttributes(true))
		{
			var n = a.GetType().Name;
			if (n == "RPC" || n == "RPCAttribute" || n == "PunRPC") return true;
		}
		return false;
	}

	// The arguments as the method takes them, with PUN's trailing PhotonMessageInfo; null when they don't fit.
	static object[] Fit(ParameterInfo[] ps, object[] args, PhotonMessageInfo info)
	{
		bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != args.Length && !withInfo) return null;
		var call = new object[ps.Length];
		for (int i = 0; i < args.Length; i++)
		{
			var pt = ps[i].ParameterType;
			var a = args[i];
			if (a == null ? pt.IsValueType : !pt.IsInstanceOfType(a))
			{
				if (a == null || !pt.IsPrimitive || !(a is IConvertible)) return null;
				try { a = Convert.ChangeType(a, pt); } catch (Exception) { return null; }
			}
			call[i] = a;
		}
		if (withInfo) call[args.Length] = info;
		return call;
	}
}

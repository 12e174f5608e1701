// Stand-in for Photon PUN classic's PhotonNetwork: offline mode, a Photon cloud played inside this process, RPCs, network Instantiate/Destroy and the callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Offline mode as PUN has it: JoinRandomRoom/JoinRoom/CreateRoom make a local room at once, the player (ID 1) is master.
/// Online, the cloud lives in this process: ConnectUsingSettings, JoinLobby, CreateRoom, JoinRoom, JoinRandomRoom,
/// LeaveRoom and Disconnect answer on a following frame, as the server would; only this process's player is ever in a room.
/// The cloud lists the rooms this process created while they are open (and, once closed, while someone is in them).
/// Callbacks (OnJoinedLobby, OnJoinedRoom, ...) reach every MonoBehaviour of the scene on a following frame, from the
/// Update of a hidden object "PhotonMono" made on demand (and made again after a level load that destroyed it).
/// RPCs that reach this player run at once, as PUN runs them locally (the *ViaServer targets on a following frame).
/// Tests: PhotonNetwork.Reset() puts everything back as at start; PhotonNetwork.CloudAvailable = false makes connecting fail.
/// </summary>
public static class PhotonNetwork
{

	/// <summary>Stand-in only: when false, ConnectUsingSettings fails (OnFailedToConnectToPhoton).</summary>
	public static bool CloudAvailable = true;

	public static bool autoJoinLobby = true;
	public static AuthenticationValues AuthValues;

	private static bool offline;
	private static Room offlineRoom;
	private static ConnectionState state = ConnectionState.Disconnected;
	private static bool busy;          // an operation is on its way to the cloud
	private static bool lobby;
	private static Room current;       // the cloud room this player is in
	private static PhotonPlayer local = new PhotonPlayer(true, -1, string.Empty);
	private static readonly List<Room> cloud = new List<Room>();
	private static int nextViewID = 1001;
	private static int nextSceneViewID;

	// ---------------------------------------------------------------- state

	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			if (value && (state == ConnectionState.Connected || state == ConnectionState.Connecting))
			{
				Debug.LogError("PhotonNetwork: can't start offline mode while connected.");
				return;
			}
			offline = value;
			offlineRoom = null;
			lobby = false;
			local.mID = value ? 1 : -1;
			if (value) Later(() => Engine.Broadcast("OnConnectedToMaster"));
		}
	}

	public static bool connected { get { return offline || state == ConnectionState.Connected; } }
	public static bool connectedAndReady { get { return offline || (state == ConnectionState.Connected && !busy); } }
	public static ConnectionState connectionState { get { return offline ? ConnectionState.Connected : state; } }
	public static Room room { get { return offline ? offlineRoom : current; } }
	public static bool inRoom { get { return room != null && (offline || !busy); } }
	public static PhotonPlayer player { get { return local; } }
	public static double time { get { return Time.time; } }

	public static PhotonPlayer masterClient
	{
		get
		{
			if (offline) return local;
			if (current != null && current.masterID == local.ID) return local;
			return null;
		}
	}

	public static bool isMasterClient { get { return offline || (current != null && current.masterID == local.ID); } }

	/// <summary>Only this process's player is ever in a room.</summary>
	public static PhotonPlayer[] otherPlayers { get { return new PhotonPlayer[0]; } }
	public static PhotonPlayer[] playerList { get { return new PhotonPlayer[] { local }; } }

	/// <summary>The rooms the lobby lists (visible ones of the cloud); empty outside the lobby.</summary>
	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> l = new List<RoomInfo>();
		if (lobby && !offline)
			foreach (Room r in cloud) if (r.mVisible) l.Add(RoomInfo.Listing(r));
		return l.ToArray();
	}

	/// <summary>Stand-in only: back to the state at start (disconnected, online mode, no rooms in the cloud, no pending callbacks).</summary>
	public static void Reset()
	{
		CloudAvailable = true;
		autoJoinLobby = true;
		AuthValues = null;
		offline = false;
		offlineRoom = null;
		state = ConnectionState.Disconnected;
		busy = false;
		lobby = false;
		current = null;
		local = new PhotonPlayer(true, -1, string.Empty);
		cloud.Clear();
		nextViewID = 1001;
		nextSceneViewID = 0;
		queue.Clear();
	}

	// ---------------------------------------------------------------- connection

	public static bool ConnectUsingSettings(string version)
	{
		if (state != ConnectionState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed: can only connect while disconnected (now " + state + ").");
			return false;
		}
		if (offline)
		{
			Debug.LogWarning("ConnectUsingSettings() disabled the offline mode.");
			offlineMode = false;
		}
		state = ConnectionState.Connecting;
		busy = true;
		Later(() =>
		{
			if (state != ConnectionState.Connecting) return;
			busy = false;
			if (!CloudAvailable)
			{
				state = ConnectionState.Disconnected;
				Engine.Broadcast("OnFailedToConnectToPhoton");
				return;
			}
			state = ConnectionState.Connected;
			Engine.Broadcast("OnConnectedToPhoton");
			OnMaster();
		});
		return true;
	}

	// Back on the master server: into the lobby when autoJoinLobby, else OnConnectedToMaster.
	private static void OnMaster()
	{
		busy = false;
		if (autoJoinLobby) EnterLobby();
		else Engine.Broadcast("OnConnectedToMaster");
	}

	private static void EnterLobby()
	{
		busy = false;
		lobby = true;
		Engine.Broadcast("OnJoinedLobby");
		Engine.Broadcast("OnReceivedRoomListUpdate");
	}

	public static bool JoinLobby()
	{
		if (offline)
		{
			lobby = true;
			Later(() => Engine.Broadcast("OnJoinedLobby"));
			return true;
		}
		if (!connectedAndReady || current != null)
		{
			Debug.LogWarning("JoinLobby() failed: not connected to the master server.");
			return false;
		}
		busy = true;
		Later(() => { if (state == ConnectionState.Connected) EnterLobby(); });
		return true;
	}

	public static void Disconnect()
	{
		if (offline)
		{
			offline = false;
			offlineRoom = null;
			lobby = false;
			local.mID = -1;
			Later(() => Engine.Broadcast("OnDisconnectedFromPhoton"));
			return;
		}
		if (state == ConnectionState.Disconnected || state == ConnectionState.Disconnecting) return;
		if (current != null) Exit(current);
		lobby = false;
		busy = false;
		state = ConnectionState.Disconnecting;
		Later(() =>
		{
			if (state != ConnectionState.Disconnecting) return;
			state = ConnectionState.Disconnected;
			Engine.Broadcast("OnDisconnectedFromPhoton");
		});
	}

	// ---------------------------------------------------------------- rooms

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (offline)
		{
			if (!EnterOfflineRoom("CreateRoom", roomName, roomOptions)) return false;
			Later(() => { Engine.Broadcast("OnCreatedRoom"); Engine.Broadcast("OnJoinedRoom"); });
			return true;
		}
		if (!ReadyForRoom("CreateRoom")) return false;
		busy = true;
		Later(() =>
		{
			if (state != ConnectionState.Connected) return;
			busy = false;
			if (roomName != null && FindRoom(roomName) != null)
			{
				Engine.Broadcast("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A room named '" + roomName + "' already exists." });
				return;
			}
			Room r = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions);
			cloud.Add(r);
			Enter(r);
			Engine.Broadcast("OnCreatedRoom");
			Engine.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (offline)
		{
			if (!EnterOfflineRoom("JoinRoom", roomName, null)) return false;
			Later(() => Engine.Broadcast("OnJoinedRoom"));
			return true;
		}
		if (!ReadyForRoom("JoinRoom")) return false;
		if (string.IsNullOrEmpty(roomName))
		{
			Debug.LogError("JoinRoom() failed: a room name is needed.");
			return false;
		}
		busy = true;
		Later(() =>
		{
			if (state != ConnectionState.Connected) return;
			busy = false;
			Room r = FindRoom(roomName);
			object[] error = null;
			if (r == null) error = new object[] { (short)32758, "Room '" + roomName + "' does not exist." };
			else if (!r.mOpen) error = new object[] { (short)32764, "Room '" + roomName + "' is closed." };
			else if (Full(r)) error = new object[] { (short)32765, "Room '" + roomName + "' is full." };
			if (error != null)
			{
				Engine.Broadcast("OnPhotonJoinRoomFailed", (object)error);
				return;
			}
			Enter(r);
			Engine.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (offline)
		{
			if (!EnterOfflineRoom("JoinRandomRoom", null, null)) return false;
			Later(() => Engine.Broadcast("OnJoinedRoom"));
			return true;
		}
		if (!ReadyForRoom("JoinRandomRoom")) return false;
		busy = true;
		Later(() =>
		{
			if (state != ConnectionState.Connected) return;
			busy = false;
			Room found = null;
			foreach (Room r in cloud)
				if (r.mOpen && r.mVisible && !Full(r)) { found = r; break; }
			if (found == null)
			{
				Engine.Broadcast("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No open room matches." });
				return;
			}
			Enter(found);
			Engine.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (offline)
		{
			offlineRoom = null;
			Later(() => Engine.Broadcast("OnLeftRoom"));
			return true;
		}
		if (current == null || busy)
		{
			Debug.LogWarning("LeaveRoom() failed: not in a room.");
			return false;
		}
		busy = true;
		Later(() =>
		{
			if (current == null) return;
			Exit(current);
			busy = false;
			Engine.Broadcast("OnLeftRoom");
			if (state != ConnectionState.Connected) return;
			// back to the master server (a game that disconnects in OnLeftRoom never gets there)
			busy = true;
			Later(() => { if (state == ConnectionState.Connected && current == null) OnMaster(); });
		});
		return true;
	}

	private static bool EnterOfflineRoom(string what, string roomName, RoomOptions options)
	{
		if (offlineRoom != null)
		{
			Debug.LogError(what + "() failed: in offline mode the room must be left before entering another.");
			return false;
		}
		offlineRoom = new Room(roomName ?? "offline room", options);
		offlineRoom.players.Add(local);
		offlineRoom.lastActor = 1;
		offlineRoom.masterID = 1;
		local.mID = 1;
		lobby = false;
		return true;
	}

	private static bool ReadyForRoom(string what)
	{
		if (connectedAndReady && current == null) return true;
		Debug.LogError(what + "() failed: the client is not on the master server or not yet ready (wait for OnJoinedLobby or OnConnectedToMaster).");
		return false;
	}

	private static Room FindRoom(string roomName)
	{
		foreach (Room r in cloud) if (r.mName == roomName) return r;
		return null;
	}

	private static bool Full(Room r) { return r.mMaxPlayers > 0 && r.players.Count >= r.mMaxPlayers; }

	private static void Enter(Room r)
	{
		r.players.Add(local);
		local.mID = ++r.lastActor;
		if (r.players.Count == 1) r.masterID = local.ID;
		current = r;
		lobby = false;
	}

	// The player leaves; a room stays listed while it is open, a closed one goes when its last player leaves.
	private static void Exit(Room r)
	{
		r.players.Remove(local);
		if (r.players.Count == 0) r.masterID = -1;
		if (r.players.Count == 0 && !r.mOpen) cloud.Remove(r);
		local.mID = -1;
		current = null;
	}

	// ---------------------------------------------------------------- RPCs

	public static void RPC(PhotonView view, string methodName, PhotonTargets target, bool encrypt, params object[] parameters)
	{
		if (view == null)
		{
			Debug.LogError("RPC \"" + methodName + "\" not sent: the PhotonView is null.");
			return;
		}
		if (!connected)
		{
			Debug.LogError("RPC \"" + methodName + "\" not sent: not connected (connect to Photon or use offline mode).");
			return;
		}
		if (room == null)
		{
			Debug.LogWarning("RPC \"" + methodName + "\" not sent: RPCs can only be sent in rooms.");
			return;
		}
		object[] args = parameters ?? new object[0];
		switch (target)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				ExecuteRpc(view, methodName, args);
				break;
			case PhotonTargets.MasterClient:
				if (isMasterClient) ExecuteRpc(view, methodName, args);
				break;
			case PhotonTargets.AllViaServer:
			case PhotonTargets.AllBufferedViaServer:
				Later(() => { if (view != null) ExecuteRpc(view, methodName, args); });
				break;
			default:    // Others, OthersBuffered: nobody else is in the room
				break;
		}
	}

	private static readonly Dictionary<string, List<MethodInfo>> rpcMethods = new Dictionary<string, List<MethodInfo>>();

	private static List<MethodInfo> RpcMethods(Type type, string name)
	{
		string key = type.AssemblyQualifiedName + "." + name;
		List<MethodInfo> l;
		if (rpcMethods.TryGetValue(key, out l)) return l;
		l = new List<MethodInfo>();
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.IsDefined(typeof(PunRPC), true)) l.Add(m);
		rpcMethods[key] = l;
		return l;
	}

	// The arguments for m, with a trailing PhotonMessageInfo when m asks for one; null when they do not fit.
	private static object[] Fit(MethodInfo m, object[] args, PhotonMessageInfo info)
	{
		ParameterInfo[] ps = m.GetParameters();
		bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != args.Length && !withInfo) return null;
		for (int i = 0; i < args.Length; i++)
		{
			Type pt = ps[i].ParameterType;
			if (args[i] == null ? pt.IsValueType && Nullable.GetUnderlyingType(pt) == null : !pt.IsInstanceOfType(args[i])) return null;
		}
		if (!withInfo) return args;
		object[] all = new object[args.Length + 1];
		args.CopyTo(all, 0);
		all[args.Length] = info;
		return all;
	}

	/// <summary>Runs the [PunRPC] method of that name on every script of the view's object, as a received RPC does.</summary>
	private static void ExecuteRpc(PhotonView view, string methodName, object[] args)
	{
		GameObject go = view.gameObject;
		PhotonMessageInfo info = new PhotonMessageInfo(local, time, view);
		bool named = false, ran = false;
		foreach (Component c in Engine.ComponentsOf(go))
		{
			UnityEngine.MonoBehaviour mb = c as UnityEngine.MonoBehaviour;
			if (mb == null) continue;
			foreach (MethodInfo m in RpcMethods(mb.GetType(), methodName))
			{
				named = true;
				object[] callArgs = Fit(m, args, info);
				if (callArgs == null) continue;
				ran = true;
				object result;
				try { result = m.Invoke(mb, callArgs.Length == 0 ? null : callArgs); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
				if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
				break;
			}
		}
		if (ran) return;
		string types = string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.GetType().Name));
		if (!named) Debug.LogError(view + " has no method \"" + methodName + "\" marked [PunRPC]. Args: " + types);
		else Debug.LogError(view + " has no [PunRPC] method \"" + methodName + "\" that takes " + args.Length + " argument(s): " + types);
	}

	// ---------------------------------------------------------------- Instantiate / Destroy

	internal static int AllocateSceneViewID() { return ++nextSceneViewID; }

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	/// <summary>Loads the prefab from Resources, clones it, and makes its PhotonViews this player's, with the data.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!connected || room == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". The client should be in a room.");
			return null;
		}
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It is not in a Resources folder.");
			return null;
		}
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It has no PhotonView.");
			return null;
		}
		// the views' ids, owner and data go on the prefab just for the cloning, so the clone has them in its Awake
		foreach (PhotonView v in views) v.Prepare(nextViewID++, local, data);
		GameObject go;
		try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally { foreach (PhotonView v in views) v.Unprepare(); }
		PhotonView first = null;
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
		{
			if (!v.instantiated) v.Prepare(nextViewID++, local, data);
			if (first == null) first = v;
		}
		Engine.Send(go, "OnPhotonInstantiate", new PhotonMessageInfo(local, time, first));
		return go;
	}

	/// <summary>Destroys a networked object (its owner or the master client may).</summary>
	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null)
		{
			Debug.LogError("Failed to network-destroy a GameObject: it is null.");
			return;
		}
		if (!connected || room == null)
		{
			Debug.LogError("Failed to network-destroy " + targetGo.name + ": not in a room.");
			return;
		}
		PhotonView[] views = targetGo.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0)
		{
			Debug.LogError("Failed to network-destroy " + targetGo.name + ": it has no PhotonView.");
			return;
		}
		if (!views[0].isMine && !isMasterClient)
		{
			Debug.LogError("Failed to network-destroy " + targetGo.name + ": this client is neither its owner nor the master client.");
			return;
		}
		UnityEngine.Object.Destroy(targetGo);
	}

	// ---------------------------------------------------------------- callbacks, on a following frame

	private struct Pending
	{
		public int due;
		public Action run;
	}

	private static readonly List<Pending> queue = new List<Pending>();

	/// <summary>Runs the action (a cloud answer, a callback) in the network step of the next frame.</summary>
	private static void Later(Action run)
	{
		if (!hooked) { Engine.Updating += Dispatch; hooked = true; }
		queue.Add(new Pending { due = Time.frameCount + (Engine.InFrame ? 1 : 0), run = run });
	}
	private static bool hooked;

	internal static void Dispatch()
	{
		int now = Time.frameCount;
		for (int i = 0; i < queue.Count;)
		{
			if (queue[i].due > now) { i++; continue; }
			Action run = queue[i].run;
			queue.RemoveAt(i);
			try { run(); }
			catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		}
	}
}


// Stand-in for Photon PUN classic's PhotonNetwork: offline mode, the client of the Photon cloud's stand-in (stubs/PhotonCloud), RPCs, network Instantiate/Destroy, serialized views and the callbacks.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Offline mode as PUN has it: JoinRandomRoom/JoinRoom/CreateRoom make a local room at once, the player (ID 1) is master.
/// Online, it talks to the Photon cloud's stand-in at the address in the environment variable CAMALEONTE_PHOTON
/// (host:port, default 127.0.0.1:5055); nothing there: OnFailedToConnectToPhoton. What the cloud sends (answers, other
/// players' RPCs, Instantiate, Destroy, serialized views) is handled in the network step of a frame (Engine.Updating),
/// in order, and the callbacks (OnJoinedLobby, OnJoinedRoom, OnPhotonPlayerConnected, ...) reach every MonoBehaviour then.
/// RPCs that reach this player run at once, as PUN runs them locally (the *ViaServer ones when they come back).
/// Every 5 frames the views this player owns whose synchronization is not Off send what OnPhotonSerializeView writes.
/// The host (a new run): PhotonNetwork.Reset() puts everything back as at start.
/// </summary>
public static class PhotonNetwork
{
	public static bool autoJoinLobby = true;
	public static AuthenticationValues AuthValues;

	private static bool offline;
	private static Room offlineRoom;
	private static ConnectionState state = ConnectionState.Disconnected;
	private static bool busy;          // an operation is on its way to the cloud
	private static bool lobby;
	private static Room current;       // the cloud room this player is in
	private static PhotonPlayer local = new PhotonPlayer(-1, string.Empty);
	private static RoomInfo[] roomList = new RoomInfo[0];
	private static Connection cloud;
	private static int nextViewID;
	private static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	private const int SerializeEvery = 5;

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

	public static PhotonPlayer masterClient
	{
		get
		{
			if (offline) return local;
			return current == null ? null : current.players.Find(p => p.ID == current.masterID);
		}
	}

	public static bool isMasterClient { get { return offline || (current != null && current.masterID == local.ID); } }

	public static PhotonPlayer[] otherPlayers
	{
		get { return room == null ? new PhotonPlayer[0] : room.players.FindAll(p => p != local).ToArray(); }
	}

	public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[] { local } : room.players.ToArray(); } }

	/// <summary>The rooms the lobby lists (visible ones, with the properties listed in the lobby); empty outside the lobby.</summary>
	public static RoomInfo[] GetRoomList() { return lobby && !offline ? roomList : new RoomInfo[0]; }

	/// <summary>Stand-in only: back to the state at start (disconnected, online mode, no pending callbacks).</summary>
	public static void Reset()
	{
		Drop();
		autoJoinLobby = true;
		AuthValues = null;
		offline = false;
		offlineRoom = null;
		local = new PhotonPlayer(-1, string.Empty);
		nextViewID = 0;
		views.Clear();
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
		// The version argument is not used, unlike PUN, which keeps clients of different versions
		// apart; every game reaches the same cloud at this address.
		try { cloud = new Connection(Environment.GetEnvironmentVariable("CAMALEONTE_PHOTON") ?? "127.0.0.1:5055"); }
		catch (SocketException) { cloud = null; }
		Later(() =>
		{
			if (state != ConnectionState.Connecting) return;
			busy = false;
			if (cloud == null)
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

	// On the master server: into the lobby when autoJoinLobby, else OnConnectedToMaster.
	private static void OnMaster()
	{
		busy = autoJoinLobby;
		if (autoJoinLobby) cloud.Send(new JsonObject { ["op"] = "lobby" });
		else Engine.Broadcast("OnConnectedToMaster");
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
		cloud.Send(new JsonObject { ["op"] = "lobby" });
		return true;
	}

	/// <summary>Leaves the cloud (or the offline mode); OnDisconnectedFromPhoton comes at once.</summary>
	public static void Disconnect()
	{
		if (offline)
		{
			offline = false;
			offlineRoom = null;
		}
		else if (state == ConnectionState.Disconnected) return;
		Drop();
		Engine.Broadcast("OnDisconnectedFromPhoton");
	}

	private static void Drop()
	{
		if (cloud != null) cloud.Close();
		cloud = null;
		state = ConnectionState.Disconnected;
		busy = false;
		lobby = false;
		current = null;
		roomList = new RoomInfo[0];
		local.mID = -1;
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
		RoomOptions o = roomOptions ?? new RoomOptions();
		JsonArray lobbyprops = new JsonArray();
		foreach (string key in o.customRoomPropertiesForLobby ?? new string[0]) lobbyprops.Add(key);
		return Operation(new JsonObject { ["op"] = "create", ["room"] = roomName ?? Guid.NewGuid().ToString(), ["max"] = o.maxPlayers,
			["props"] = Props(o.customRoomProperties), ["lobbyprops"] = lobbyprops });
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
		return Operation(new JsonObject { ["op"] = "join", ["room"] = roomName });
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
		return Operation(new JsonObject { ["op"] = "random" });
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
		return Operation(new JsonObject { ["op"] = "leave" });
	}

	// A room operation on its way to the cloud: the player enters with its name.
	private static bool Operation(JsonObject m)
	{
		busy = true;
		m["name"] = local.name;
		cloud.Send(m);
		return true;
	}

	/// <summary>The room's open/visible flags changed: the cloud is told (the lobby lists it accordingly).</summary>
	internal static void RoomChanged(Room r)
	{
		if (!offline && r == current && cloud != null)
			cloud.Send(new JsonObject { ["op"] = "set", ["open"] = r.mOpen, ["visible"] = r.mVisible });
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

	// ---------------------------------------------------------------- what the cloud sends

	private static void Receive(JsonObject m)
	{
		switch ((string)m["op"])
		{
			case "lobby":
				busy = false;
				lobby = true;
				roomList = Rooms(m["rooms"].AsArray());
				Engine.Broadcast("OnJoinedLobby");
				Engine.Broadcast("OnReceivedRoomListUpdate");
				break;
			case "rooms":
				roomList = Rooms(m["rooms"].AsArray());
				if (lobby) Engine.Broadcast("OnReceivedRoomListUpdate");
				break;
			case "joined":
				busy = false;
				lobby = false;
				local.mID = (int)m["actor"];
				current = (Room)Listed(new Room((string)m["room"]["name"], null), m["room"].AsObject());
				foreach (JsonNode p in m["players"].AsArray())
					current.players.Add((int)p["actor"] == local.ID ? local : new PhotonPlayer((int)p["actor"], (string)p["name"]));
				current.masterID = (int)m["master"];
				if ((bool)m["created"]) Engine.Broadcast("OnCreatedRoom");
				Engine.Broadcast("OnJoinedRoom");
				break;
			case "error":
				busy = false;
				string on = (string)m["on"];
				Engine.Broadcast(on == "create" ? "OnPhotonCreateRoomFailed" : on == "join" ? "OnPhotonJoinRoomFailed" : "OnPhotonRandomJoinFailed",
					(object)new object[] { (short)(int)m["code"], (string)m["msg"] });
				break;
			case "left":
				busy = false;
				current = null;
				local.mID = -1;
				Engine.Broadcast("OnLeftRoom");
				if (state == ConnectionState.Connected) OnMaster();
				break;
			case "player+":
				PhotonPlayer joined = new PhotonPlayer((int)m["actor"], (string)m["name"]);
				current.players.Add(joined);
				Engine.Broadcast("OnPhotonPlayerConnected", joined);
				break;
			case "player-":
				PhotonPlayer gone = Player((int)m["actor"]);
				current.players.Remove(gone);
				Engine.Broadcast("OnPhotonPlayerDisconnected", gone);
				break;
			case "master":
				current.masterID = (int)m["actor"];
				Engine.Broadcast("OnMasterClientSwitched", masterClient);
				break;
			case "rpc":
				PhotonView target = Find((int)m["view"]);
				if (target == null) Debug.LogWarning("Received RPC \"" + m["method"] + "\" for view " + m["view"] + ", which does not exist here.");
				else ExecuteRpc(target, (string)m["method"], (object[])Decode(m["args"]));
				break;
			case "inst":
				Spawn(Resources.Load<GameObject>((string)m["prefab"]), Ints(m["ids"]), Player((int)m["sender"]), (object[])Decode(m["data"]), (Vector3)Decode(m["pos"]), (Quaternion)Decode(m["rot"]));
				break;
			case "destroy":
				PhotonView doomed = Find((int)m["view"]);
				if (doomed != null) UnityEngine.Object.Destroy(doomed.gameObject);
				break;
			case "ser":
				PhotonView observed = Find((int)m["view"]);
				if (observed != null && !observed.isMine)
					Engine.Send(observed.gameObject, "OnPhotonSerializeView", new PhotonStream(false, (object[])Decode(m["data"])), new PhotonMessageInfo());
				break;
			case "closed":
				Drop();
				Engine.Broadcast("OnDisconnectedFromPhoton");
				break;
		}
	}

	private static RoomInfo[] Rooms(JsonArray list)
	{
		List<RoomInfo> l = new List<RoomInfo>();
		foreach (JsonNode r in list)
		{
			RoomInfo info = Listed(new RoomInfo((string)r["name"]), r.AsObject());
			info.mListedPlayers = (int)r["count"];
			l.Add(info);
		}
		return l.ToArray();
	}

	private static RoomInfo Listed(RoomInfo info, JsonObject r)
	{
		info.mMaxPlayers = (int)r["max"];
		info.mOpen = (bool)r["open"];
		info.mVisible = (bool)r["visible"];
		foreach (KeyValuePair<string, JsonNode> kv in r["props"].AsObject()) info.mProperties[kv.Key] = Decode(kv.Value);
		return info;
	}

	private static PhotonPlayer Player(int actor)
	{
		PhotonPlayer p = room == null ? null : room.players.Find(x => x.ID == actor);
		return p ?? new PhotonPlayer(actor, string.Empty);
	}

	private static int[] Ints(JsonNode a)
	{
		List<int> l = new List<int>();
		foreach (JsonNode n in a.AsArray()) l.Add((int)n);
		return l.ToArray();
	}

	// What goes through the cloud: each value as [type, value...].
	private static JsonNode Encode(object v)
	{
		if (v == null) return null;
		if (v is int) return new JsonArray("i", (int)v);
		if (v is long) return new JsonArray("l", (long)v);
		if (v is float) return new JsonArray("f", (float)v);
		if (v is bool) return new JsonArray("b", (bool)v);
		if (v is string) return new JsonArray("s", (string)v);
		if (v is Vector3) { Vector3 p = (Vector3)v; return new JsonArray("v", p.x, p.y, p.z); }
		if (v is Quaternion) { Quaternion q = (Quaternion)v; return new JsonArray("q", q.x, q.y, q.z, q.w); }
		if (v is object[])
		{
			JsonArray a = new JsonArray("a");
			foreach (object e in (object[])v) a.Add(Encode(e));
			return a;
		}
		// Only the types above can be sent; PUN also sends others, such as byte, double, Vector2,
		// Hashtable and PhotonPlayer, which throw ArgumentException here.
		throw new ArgumentException("PhotonNetwork can't send a " + v.GetType().Name);
	}

	// A room's custom properties: each value encoded, by key.
	private static JsonObject Props(Hashtable properties)
	{
		JsonObject o = new JsonObject();
		if (properties != null)
			foreach (KeyValuePair<object, object> kv in properties) o[kv.Key.ToString()] = Encode(kv.Value);
		return o;
	}

	private static object Decode(JsonNode n)
	{
		if (n == null) return null;
		JsonArray a = n.AsArray();
		switch ((string)a[0])
		{
			case "i": return (int)a[1];
			case "l": return (long)a[1];
			case "f": return (float)a[1];
			case "b": return (bool)a[1];
			case "s": return (string)a[1];
			case "v": return new Vector3((float)a[1], (float)a[2], (float)a[3]);
			case "q": return new Quaternion((float)a[1], (float)a[2], (float)a[3], (float)a[4]);
			default:    // "a"
				object[] o = new object[a.Count - 1];
				for (int i = 0; i < o.Length; i++) o[i] = Decode(a[i + 1]);
				return o;
		}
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
		// The encrypt argument is not used in this stub; PUN encrypts the RPC when it is true.
		object[] args = parameters ?? new object[0];
		bool buffered = target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer;
		switch (target)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				SendRpc(view, methodName, "others", buffered, args);
				ExecuteRpc(view, methodName, args);
				break;
			case PhotonTargets.MasterClient:
				if (isMasterClient) ExecuteRpc(view, methodName, args);
				else SendRpc(view, methodName, "master", false, args);
				break;
			case PhotonTargets.AllViaServer:
			case PhotonTargets.AllBufferedViaServer:
				if (offline) Later(() => { if (view != null) ExecuteRpc(view, methodName, args); });
				else SendRpc(view, methodName, "all", buffered, args);
				break;
			default:    // Others, OthersBuffered
				SendRpc(view, methodName, "others", buffered, args);
				break;
		}
	}

	private static void SendRpc(PhotonView view, string methodName, string target, bool buffered, object[] args)
	{
		if (offline) return;
		cloud.Send(new JsonObject { ["op"] = "rpc", ["view"] = view.viewID, ["method"] = methodName, ["target"] = target, ["buffered"] = buffered, ["args"] = Encode(args) });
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

	// Whether the arguments fit m's parameters.
	private static bool Fit(MethodInfo m, object[] args)
	{
		ParameterInfo[] ps = m.GetParameters();
		if (ps.Length != args.Length) return false;
		for (int i = 0; i < args.Length; i++)
		{
			Type pt = ps[i].ParameterType;
			if (args[i] == null ? pt.IsValueType && Nullable.GetUnderlyingType(pt) == null : !pt.IsInstanceOfType(args[i])) return false;
		}
		return true;
	}

	/// <summary>Runs the [PunRPC] method of that name on every script of the view's object, as a received RPC does.</summary>
	private static void ExecuteRpc(PhotonView view, string methodName, object[] args)
	{
		GameObject go = view.gameObject;
		bool named = false, ran = false;
		foreach (Component c in Engine.ComponentsOf(go))
		{
			UnityEngine.MonoBehaviour mb = c as UnityEngine.MonoBehaviour;
			if (mb == null) continue;
			foreach (MethodInfo m in RpcMethods(mb.GetType(), methodName))
			{
				named = true;
				if (!Fit(m, args)) continue;
				ran = true;
				object result;
				try { result = m.Invoke(mb, args.Length == 0 ? null : args); }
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

	// ---------------------------------------------------------------- views, Instantiate / Destroy

	/// <summary>A scene view's id: the next after the scene's views already there (the scene is built in the same order in every game).</summary>
	internal static int AllocateSceneViewID()
	{
		// PUN gives scene views the ids set in the editor. Here the id is one past the highest
		// scene view id registered, and destroyed views are dropped from the table along the way.
		// For example, with scene views 1, 2 and 3 registered, the next scene view gets 4.
		int max = 0;
		foreach (KeyValuePair<int, PhotonView> kv in new List<KeyValuePair<int, PhotonView>>(views))
		{
			if (kv.Value == null) views.Remove(kv.Key);
			else if (kv.Value.isSceneView && kv.Key > max) max = kv.Key;
		}
		return max + 1;
	}

	internal static void Register(PhotonView view) { views[view.viewID] = view; }

	private static PhotonView Find(int id)
	{
		PhotonView v;
		return views.TryGetValue(id, out v) && v != null ? v : null;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		// The group argument is not used in this stub, unlike PUN, which sends the instantiation
		// in that interest group.
		return Instantiate(prefabName, position, rotation, group, null);
	}

	/// <summary>Loads the prefab from Resources, clones it with its PhotonViews this player's (ids of this player's), with the data; the others of the room make it too.</summary>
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
		int n = prefab.GetComponentsInChildren<PhotonView>(true).Length;
		if (n == 0)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It has no PhotonView.");
			return null;
		}
		int[] ids = new int[n];
		JsonArray sent = new JsonArray();
		// Ids are the actor number times 100000 plus a counter. For example, actor 2's third view
		// is 200003. PUN uses the actor number times 1000. The counter goes back to zero only in
		// Reset.
		for (int i = 0; i < n; i++) sent.Add(ids[i] = local.ID * 100000 + ++nextViewID);
		if (!offline)
			cloud.Send(new JsonObject { ["op"] = "inst", ["prefab"] = prefabName, ["ids"] = sent, ["data"] = Encode(data), ["pos"] = Encode(position), ["rot"] = Encode(rotation) });
		return Spawn(prefab, ids, local, data, position, rotation);
	}

	private static GameObject Spawn(GameObject prefab, int[] ids, PhotonPlayer owner, object[] data, Vector3 position, Quaternion rotation)
	{
		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
		// the views' ids, owner and data go on the prefab just for the cloning, so the clone has them in its Awake
		for (int i = 0; i < prefabViews.Length; i++) prefabViews[i].Prepare(ids[i], owner, data);
		try { return (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally { foreach (PhotonView v in prefabViews) v.Unprepare(); }
	}

	/// <summary>Destroys a networked object (its owner or the master client may), here and in the others' games.</summary>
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
		PhotonView[] targetViews = targetGo.GetComponentsInChildren<PhotonView>(true);
		if (targetViews.Length == 0)
		{
			Debug.LogError("Failed to network-destroy " + targetGo.name + ": it has no PhotonView.");
			return;
		}
		if (!targetViews[0].isMine && !isMasterClient)
		{
			Debug.LogError("Failed to network-destroy " + targetGo.name + ": this client is neither its owner nor the master client.");
			return;
		}
		if (!offline) cloud.Send(new JsonObject { ["op"] = "destroy", ["view"] = targetViews[0].viewID });
		UnityEngine.Object.Destroy(targetGo);
	}

	// The views this player owns whose synchronization is not Off send what OnPhotonSerializeView writes.
	private static void Serialize()
	{
		foreach (PhotonView v in new List<PhotonView>(views.Values))
		{
			// Every view that is not Off sends all it writes each time. PUN sends only changes for
			// UnreliableOnChange and sends deltas for ReliableDeltaCompressed.
			if (v == null || v.synchronization == ViewSynchronization.Off || !v.isMine || !v.gameObject.activeInHierarchy) continue;
			PhotonStream stream = new PhotonStream(true, null);
			Engine.Send(v.gameObject, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
			if (stream.Count > 0) cloud.Send(new JsonObject { ["op"] = "ser", ["view"] = v.viewID, ["data"] = Encode(stream.ToArray()) });
		}
	}

	// ---------------------------------------------------------------- the network step

	private struct Pending
	{
		public int due;
		public Action run;
	}

	private static readonly List<Pending> queue = new List<Pending>();

	/// <summary>Runs the action (a callback of the offline mode, a connection's outcome) in the network step of the next frame.</summary>
	private static void Later(Action run)
	{
		Hook();
		queue.Add(new Pending { due = Time.frameCount + (Engine.InFrame ? 1 : 0), run = run });
	}

	private static bool hooked;
	private static void Hook()
	{
		if (!hooked) { Engine.Updating += Dispatch; hooked = true; }
	}

	internal static void Dispatch()
	{
		int now = Time.frameCount;
		for (int i = 0; i < queue.Count;)
		{
			if (queue[i].due > now) { i++; continue; }
			Action run = queue[i].run;
			queue.RemoveAt(i);
			Step(run);
		}
		JsonObject m;
		while (cloud != null && cloud.incoming.TryDequeue(out m)) Step(() => Receive(m));
		// Serialization follows the frame count, every fifth frame. PUN follows time instead, with
		// sendRateOnSerialize, which is ten times a second by default. Offline nothing is sent,
		// because cloud is null.
		if (cloud != null && current != null && now % SerializeEvery == 0) Step(Serialize);
	}

	private static void Step(Action run)
	{
		try { run(); }
		catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	/// <summary>The line to the cloud: one JSON object a line each way; a thread reads what comes, the network step handles it.</summary>
	private class Connection
	{
		public readonly ConcurrentQueue<JsonObject> incoming = new ConcurrentQueue<JsonObject>();
		private readonly TcpClient tcp = new TcpClient();
		private readonly StreamWriter writer;

		public Connection(string address)
		{
			string[] hostPort = address.Split(':');
			tcp.NoDelay = true;
			tcp.Connect(hostPort[0], hostPort.Length > 1 ? int.Parse(hostPort[1]) : 5055);
			writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
			new Thread(Read) { IsBackground = true }.Start();
			Hook();
		}

		private void Read()
		{
			try
			{
				StreamReader reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
				for (string line; (line = reader.ReadLine()) != null;) incoming.Enqueue(JsonNode.Parse(line).AsObject());
			}
			catch (Exception) { }
			incoming.Enqueue(new JsonObject { ["op"] = "closed" });
		}

		public void Send(JsonObject m)
		{
			try { writer.WriteLine(m.ToJsonString()); } catch (Exception) { }
		}

		public void Close() { tcp.Close(); }
	}
}

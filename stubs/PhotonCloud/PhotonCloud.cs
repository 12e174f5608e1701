// Stand-in for the Photon cloud: a small server on 127.0.0.1 that several running games join, each game one player.
// It keeps the lobby's room list, the rooms (name, max players, open/visible, custom properties and those listed in the
// lobby), their players with actor numbers in join order and the master client, and relays what a game sends to the
// others of its room: RPCs by their targets (buffered ones kept for players who join later), Instantiate, Destroy and the
// serialized views. It does no game logic: what it relays it does not read.
// Protocol: one JSON object a line each way, {"op": ...}; PhotonNetwork (stubs/Plugins/Photon) is its client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class PhotonCloud : IDisposable
{
	public const int DefaultPort = 5055;

	private class Client
	{
		public StreamWriter writer;
		public string name = string.Empty;
		public int actor;
		public bool lobby;
		public Room room;
	}

	private class Room
	{
		public string name;
		public int max, lastActor;
		public bool open = true, visible = true;
		public JsonObject props = new JsonObject();
		public JsonArray lobbyprops = new JsonArray();
		public readonly List<Client> players = new List<Client>();
		public Client master;
		public readonly List<JsonObject> buffer = new List<JsonObject>();
	}

	public readonly int Port;
	private readonly TcpListener listener;
	private readonly List<Client> clients = new List<Client>();
	private readonly List<Room> rooms = new List<Room>();

	public PhotonCloud(int port = 0)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(Accept) { IsBackground = true }.Start();
	}

	public static void Main(string[] args)
	{
		PhotonCloud c = new PhotonCloud(args.Length > 0 ? int.Parse(args[0]) : DefaultPort);
		Console.WriteLine("Photon cloud stand-in on 127.0.0.1:" + c.Port + " (Ctrl+C stops it)");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Dispose() { listener.Stop(); }

	private void Accept()
	{
		while (true)
		{
			TcpClient tcp;
			try { tcp = listener.AcceptTcpClient(); } catch (Exception) { return; }
			tcp.NoDelay = true;
			new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
		}
	}

	// One game: its lines in order until it disconnects, which leaves its room.
	private void Serve(TcpClient tcp)
	{
		Client c = new Client { writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true } };
		lock (this) clients.Add(c);
		try
		{
			StreamReader reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
			for (string line; (line = reader.ReadLine()) != null;)
				lock (this) Handle(c, JsonNode.Parse(line).AsObject());
		}
		catch (IOException) { }
		lock (this)
		{
			Leave(c);
			clients.Remove(c);
		}
		tcp.Close();
	}

	private void Handle(Client c, JsonObject m)
	{
		string op = (string)m["op"];
		switch (op)
		{
			case "lobby":
				c.lobby = true;
				Send(c, new JsonObject { ["op"] = "lobby", ["rooms"] = RoomList() });
				break;
			case "create":
			case "join":
			case "random":
				c.name = (string)m["name"] ?? string.Empty;
				Room r = op == "random" ? rooms.Find(x => x.open && x.visible && !Full(x)) : rooms.Find(x => x.name == (string)m["room"]);
				string error = null;
				int code = 0;
				if (op == "create" && r != null) { code = 32766; error = "A game with the specified id already exist."; }
				else if (op == "random" && r == null) { code = 32760; error = "No match found"; }
				else if (op == "join" && r == null) { code = 32758; error = "Game does not exist"; }
				else if (op == "join" && !r.open) { code = 32764; error = "Game closed"; }
				else if (op == "join" && Full(r)) { code = 32765; error = "Game full"; }
				if (error != null)
				{
					Send(c, new JsonObject { ["op"] = "error", ["on"] = op, ["code"] = code, ["msg"] = error });
					break;
				}
				if (op == "create")
				{
					r = new Room { name = (string)m["room"], max = (int)m["max"] };
					r.props = m["props"].DeepClone().AsObject();
					r.lobbyprops = m["lobbyprops"].DeepClone().AsArray();
					rooms.Add(r);
				}
				Enter(c, r, op == "create");
				break;
			case "leave":
				Leave(c);
				Send(c, new JsonObject { ["op"] = "left" });
				break;
			case "set":
				if (c.room == null) break;
				c.room.open = (bool)m["open"];
				c.room.visible = (bool)m["visible"];
				RoomsChanged();
				break;
			default:    // rpc, inst, destroy, ser: to the others of the room (rpc by its target)
				if (c.room == null) break;
				m["sender"] = c.actor;
				string target = (string)m["target"] ?? "others";
				if (m["buffered"] != null && (bool)m["buffered"]) c.room.buffer.Add(m);
				foreach (Client p in c.room.players.ToArray())
					if (target == "all" || (target == "master" ? p == c.room.master : p != c)) Send(p, m);
				break;
		}
	}

	private void Enter(Client c, Room r, bool created)
	{
		c.lobby = false;
		c.room = r;
		c.actor = ++r.lastActor;
		r.players.Add(c);
		if (r.master == null) r.master = c;
		JsonArray players = new JsonArray();
		foreach (Client p in r.players) players.Add(new JsonObject { ["actor"] = p.actor, ["name"] = p.name });
		JsonObject room = new JsonObject { ["name"] = r.name, ["max"] = r.max, ["open"] = r.open, ["visible"] = r.visible,
			["props"] = r.props.DeepClone(), ["lobbyprops"] = r.lobbyprops.DeepClone() };
		Send(c, new JsonObject { ["op"] = "joined", ["created"] = created, ["room"] = room, ["actor"] = c.actor, ["master"] = r.master.actor, ["players"] = players });
		foreach (Client p in r.players)
			if (p != c) Send(p, new JsonObject { ["op"] = "player+", ["actor"] = c.actor, ["name"] = c.name });
		foreach (JsonObject m in r.buffer) Send(c, m);
		RoomsChanged();
	}

	// The player leaves its room; the next one becomes master; an empty room goes.
	private void Leave(Client c)
	{
		Room r = c.room;
		if (r == null) return;
		c.room = null;
		r.players.Remove(c);
		if (r.players.Count == 0) rooms.Remove(r);
		foreach (Client p in r.players) Send(p, new JsonObject { ["op"] = "player-", ["actor"] = c.actor });
		if (r.master == c && r.players.Count > 0)
		{
			r.master = r.players[0];
			foreach (Client p in r.players) Send(p, new JsonObject { ["op"] = "master", ["actor"] = r.master.actor });
		}
		RoomsChanged();
	}

	private static bool Full(Room r) { return r.max > 0 && r.players.Count >= r.max; }

	// The lobby's list: visible rooms with the properties listed in the lobby.
	private JsonArray RoomList()
	{
		JsonArray list = new JsonArray();
		foreach (Room r in rooms)
		{
			if (!r.visible) continue;
			JsonObject props = new JsonObject();
			foreach (JsonNode key in r.lobbyprops)
				if (r.props.ContainsKey((string)key)) props[(string)key] = r.props[(string)key].DeepClone();
			list.Add(new JsonObject { ["name"] = r.name, ["max"] = r.max, ["open"] = r.open, ["visible"] = r.visible, ["count"] = r.players.Count, ["props"] = props });
		}
		return list;
	}

	private void RoomsChanged()
	{
		foreach (Client c in clients)
			if (c.lobby) Send(c, new JsonObject { ["op"] = "rooms", ["rooms"] = RoomList() });
	}

	private static void Send(Client c, JsonObject m)
	{
		try { c.writer.WriteLine(m.ToJsonString()); } catch (IOException) { } catch (ObjectDisposedException) { }
	}
}

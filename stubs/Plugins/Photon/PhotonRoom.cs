// Stand-in for Photon PUN classic's room and player types: Hashtable, PhotonPlayer, RoomInfo, Room, RoomOptions, TypedLobby, AuthenticationValues.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's property table: a missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }
		public Hashtable(int size) : base(size) { }

		public new object this[object key]
		{
			get { object v; return key != null && TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

public enum CustomAuthenticationType : byte { Custom = 0, None = byte.MaxValue }

/// <summary>What the client shows the cloud when it connects. The stand-in cloud accepts everyone.</summary>
public class AuthenticationValues
{
	public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
	public string AuthGetParameters = string.Empty;

	public void AddAuthParameter(string key, string value)
	{
		string pair = System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value ?? string.Empty);
		AuthGetParameters = string.IsNullOrEmpty(AuthGetParameters) ? pair : AuthGetParameters + "&" + pair;
	}
}

/// <summary>A player. This process's own player is PhotonNetwork.player; its ID is its number in the room (-1 outside one).</summary>
public class PhotonPlayer
{
	private string mName = string.Empty;
	internal int mID = -1;

	internal PhotonPlayer(int actorID, string name)
	{
		mID = actorID;
		mName = name ?? string.Empty;
	}

	public int ID { get { return mID; } }
	public string name { get { return mName; } set { mName = value ?? string.Empty; } }

	public override string ToString() { return "#" + mID.ToString("00") + " '" + mName + "'"; }
}

/// <summary>What a room tells the lobby: the room list's entries.</summary>
public class RoomInfo
{
	internal string mName;
	internal int mMaxPlayers;
	internal bool mOpen = true;
	internal bool mVisible = true;
	internal Hashtable mProperties = new Hashtable();
	internal int mListedPlayers;

	internal RoomInfo(string roomName) { mName = roomName; }

	public string name { get { return mName; } }
	public virtual int playerCount { get { return mListedPlayers; } }
	public bool open { get { return mOpen; } }
	public Hashtable customProperties { get { return mProperties; } }

	public override string ToString()
	{
		return "Room: '" + mName + "' " + (mVisible ? "visible" : "hidden") + "," + (mOpen ? "open" : "closed") + " " + playerCount + "/" + mMaxPlayers;
	}
}

/// <summary>The room PhotonNetwork.room gives while in it: the cloud's (its players as the cloud tells them) or the offline room.</summary>
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterID = -1;

	internal Room(string roomName, RoomOptions options) : base(roomName)
	{
		if (options == null) return;
		mMaxPlayers = options.maxPlayers;
		if (options.customRoomProperties != null)
			foreach (KeyValuePair<object, object> kv in options.customRoomProperties) mProperties[kv.Key] = kv.Value;
	}

	public override int playerCount { get { return players.Count; } }
	public new bool open { get { return mOpen; } set { mOpen = value; PhotonNetwork.RoomChanged(this); } }
}

/// <summary>How a new room is made.</summary>
public class RoomOptions
{
	public int maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby = new string[0];
}

/// <summary>A lobby of the cloud; the stand-in has only the default one.</summary>
public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

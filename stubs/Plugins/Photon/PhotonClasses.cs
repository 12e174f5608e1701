// Stand-in for Photon PUN classic's small types: PunRPC, PhotonTargets, ViewSynchronization, ConnectionState, Photon.MonoBehaviour, PhotonMessageInfo, PhotonStream, the GetActive extension.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

/// <summary>Who runs an RPC: the players of the room it reaches (the *ViaServer ones run here too when the cloud sends them back).</summary>
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }

public enum ConnectionState { Disconnected, Connecting, Connected }

namespace Photon
{
	/// <summary>A MonoBehaviour that knows its object's PhotonView.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

/// <summary>What comes with a serialization (OnPhotonSerializeView's second parameter); nothing reads it here.</summary>
public struct PhotonMessageInfo { }

/// <summary>The values a view writes in OnPhotonSerializeView and the same view in the other games reads back in order: a plain queue.</summary>
public class PhotonStream
{
	private readonly bool mWriting;
	private readonly List<object> mData;
	private int mRead;

	public PhotonStream(bool write, object[] incomingData)
	{
		mWriting = write;
		mData = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get { return mWriting; } }
	public int Count { get { return mData.Count; } }

	public void SendNext(object obj)
	{
		if (!mWriting) { Debug.LogError("PhotonStream: SendNext on a reading stream."); return; }
		mData.Add(obj);
	}

	public object ReceiveNext()
	{
		if (mWriting) { Debug.LogError("PhotonStream: ReceiveNext on a writing stream."); return null; }
		if (mRead >= mData.Count) { Debug.LogError("PhotonStream: nothing left to read."); return null; }
		return mData[mRead++];
	}

	public object[] ToArray() { return mData.ToArray(); }
}

/// <summary>PUN's old-style active check on GameObject.</summary>
public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target) { return target.activeInHierarchy; }
}

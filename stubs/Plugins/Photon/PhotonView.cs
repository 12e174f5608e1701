// Stand-in for Photon PUN classic's PhotonView: a networked object's id, owner, instantiation data and RPCs.
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	public ViewSynchronization synchronization;

	// Set on the prefab just before PhotonNetwork.Instantiate clones it, so that the clone has them before its Awake.
	[SerializeField] private int mViewID;
	[SerializeField] private bool mInstantiated;
	[SerializeField] private object[] mInstantiationData;
	[SerializeField] private PhotonPlayer mOwner;

	/// <summary>The view's network id, the same in every game of the room: a scene view's is given in the order the scene
	/// is built (1, 2, ...), an instantiated one's by the player who instantiated it (its actor number * 100000 + n).</summary>
	public int viewID
	{
		get
		{
			if (mViewID == 0 && !mInstantiated) Awake();
			return mViewID;
		}
	}

	private void Awake()
	{
		if (mViewID == 0 && !mInstantiated) mViewID = PhotonNetwork.AllocateSceneViewID();
		PhotonNetwork.Register(this);
	}

	/// <summary>A view made by PhotonNetwork.Instantiate is its owner's; scene views belong to the master client.</summary>
	public bool isMine { get { return mInstantiated ? mOwner == PhotonNetwork.player : PhotonNetwork.isMasterClient; } }

	/// <summary>The player who instantiated it (null for a scene view).</summary>
	public PhotonPlayer owner { get { return mInstantiated ? mOwner : null; } }

	internal bool isSceneView { get { return !mInstantiated; } }

	/// <summary>The data given to PhotonNetwork.Instantiate (null for a scene view).</summary>
	public object[] instantiationData { get { return mInstantiationData; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, false, parameters);
	}

	internal bool instantiated { get { return mInstantiated; } }

	internal void Prepare(int id, PhotonPlayer player, object[] data)
	{
		mViewID = id;
		mInstantiated = true;
		mOwner = player;
		mInstantiationData = data;
	}

	internal void Unprepare()
	{
		mViewID = 0;
		mInstantiated = false;
		mOwner = null;
		mInstantiationData = null;
	}

	public override string ToString()
	{
		return string.Format("View ({0}) {1}{2}", mViewID, gameObject != null ? gameObject.name : "GO==null", isSceneView ? " (scene)" : "");
	}
}

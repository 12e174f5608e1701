/*
 * Marks checkpoint areas. When something enters the trigger, the master client makes this loader
 * active and records its Area in the shared game info. It also switches off the other loaders in
 * the game controller's Areas list and moves the player spawn here on all clients via RPC. Each
 * loader's active state shows or hides its "luce" child renderer and reaches other clients through
 * the SetFlag RPC. Offline, an entry also saves the game.
 */
using UnityEngine;

public class AreaInfo
{
	public AreaInfo( string piAreaId, float piDist, Vector3 piPosition )
	{
		AreaId = piAreaId;
		Dist = piDist;
		Position = piPosition;
	}

	public string AreaId;
	public float Dist;
	public Vector3 Position = Vector3.zero;
}


public class AreaLoaderController : MonoBehaviour {
	private PhotonView ph;
	public int Area;
	private MeshRenderer Luce;
	private bool mIsActive = false;
	public bool IsActive {
		get { return mIsActive;}
		set { mIsActive = value;
			// Components are looked up on demand because other loaders can set this property
			// before their own Start has run.
			if (Luce == null) ImpostaComponenti();
			Luce.enabled = value;}
	}

	public bool CanSave = true;
	private AudioSource TriggerSound;

	void DeActiveOtherLoaders ()
	{
		NetworkGameController.CurrentGameInfo.currentarealoader = Area;
		for (int i = 0; i < NetworkGameController.CurrentGameController.Areas.Count; i++) {
						AreaLoaderController al = NetworkGameController.CurrentGameController.Areas [i].GObject.GetComponent<AreaLoaderController> ();
						// Loaders sharing this Area number are skipped, so they keep their current
						// state.
						if (al.Area != this.Area) {
								al.IsActive = false; 
								al.SetOtherFlag();
						}
				}
	}

	[PunRPC]
	public void MoveSpawnPosition() {
			NetworkGameController.CurrentGameController.SetPlayerSpawnVector (transform.position);
	}

	void ImpostaComponenti () {
		Luce = transform.FindChild ("luce").GetComponent<MeshRenderer> ();
		ph = GetComponent<PhotonView> ();
		CanSave = true;
		TriggerSound = this.GetComponent<AudioSource> ();
	}

	// Use this for initialization
	void Start () {
		ImpostaComponenti ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other) {
		TriggerSound.Play ();
		if (PhotonNetwork.isMasterClient) {
						if (!IsActive) {
								IsActive = true;		
								NetworkGameController.CurrentGameInfo.currentarealoader = Area;
								DeActiveOtherLoaders ();
								// PhotonTargets.All makes MoveSpawnPosition run on this client
								// too.
								ph.RPC ("MoveSpawnPosition", PhotonTargets.All);
						}
						SetOtherFlag();	
						if (PhotonNetwork.offlineMode && CanSave) {
							NetworkGameController.CurrentGameController.ShowSave();
							NetworkGameController.CurrentGameController.SaveSlot("a");
						}
					}
	}

	public void SetOtherFlag () {
		if (ph==null) ImpostaComponenti();
			ph.RPC ("SetFlag", PhotonTargets.Others, IsActive);
	}

	[PunRPC]
	public void SetFlag (bool piIsActive) {
		IsActive = piIsActive;
	}

}

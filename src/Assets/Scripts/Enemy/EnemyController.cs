/*
 * Drives a networked enemy: it walks a waypoint route, chases a player chosen by the master
 * client, shoots and shows alerts, gets trapped in a bubble, and when it explodes it drops fruit
 * and destroys itself. Most decisions are made on the master client and sent to all peers with
 * Photon RPCs. Each peer keeps its own copy of flags such as IsImblubbato and IsAlive. Update runs
 * this behaviour only while the enemy is awake, alive, not shut down and has a waypoint.
 * ImpostaComponenti caches components and is re-run lazily by RPC handlers that can arrive before
 * Start. EnemyInfo and EnemyInfoColl keep a registry of enemies by id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(ProximityController))]
public class EnemyController : MonoBehaviour 
{
	/// <summary>
	/// Time values below are seconds compared against Time.time, and distances are world units.
	/// </summary>
	public const float SEEKTIMEINTERVAL = 0.5f;
	public const float DROPFRUITTIMEINTERVAL = 0.3f;
	public const float FRUITHEIGHT = 10.0f;
	public const int BIGFRUITCHANCE = 60;
	/// <summary>
	/// Multiplied by the player count in Inblubbato: with 2 players, the 20th extra hit on an
	/// already bubbled enemy adds BUBBLE_CHEAT_EXTRATIME.
	/// </summary>
	public const int BUBBLE_CHEAT = 10;
	public const float BUBBLE_CHEAT_EXTRATIME = 1.5f;
	public const float APPROACH_DISTANCE = 0.2f;
	public const float ROTATION_TIME = 0.3f;
	public const float RELAX_TIME = 5.0f;
	public const float BUBBLE_GROUND_DISTANCE = 0.4f;
	public const float BUBBLE_FLOATING = 0.5f;
	public const float BUBBLE_FLOATING_TIME = 4.0f;
	public const float K_COOLDOWN_ESCLAMATIVO = 3.0f;

	[HideInInspector]
	public string EnemyId = string.Empty;
	public Color IncazzatoColor;
	private Animator anim;
	private PhotonView ph;
	private NavMeshAgent nav;
	public float NormalSpeed = 1.3f;
	public float FastSpeed = 2.1f;
	
	[HideInInspector]
	public float lasttimeseek = -10.0f;
	private float lasttimefire = -10.0f;
	public float CooldownEnemy = 4.0f;
	public Vector3[] Waypoints;
	[HideInInspector]
	public int CurrentWayPoint = -1;
	private int CurrentStatus = 0;
	private bool FlagIncazzato = false;
	private float DistanceToTarget = 0.0f;
	public int NavigationMode = 0;
	private Vector3 CurrentTarget;
	private float StartRotationTime = -1.0f;
	private bool IsRotating = false;
	private Quaternion OldRotation;
	private Quaternion NewRotation;
	public bool IsImblubbato = false;
	private Vector3 PositionBeforeInblubbato = Vector3.zero;
	private float CurrentRelaxTime = -10.0f;
	
	public bool IsAlive = true;
	private bool HitPlayer = false;
	public Transform TrackingPlayer = null;
	private BollaController CurrentBollaController = null;
	/// <summary>
	/// Start of the current bubble. The bubble lasts BUBBLE_FLOATING_TIME from here, and Inblubbato
	/// moves it forward to lengthen the stay.
	/// </summary>
	private float LastTimeBeforeInblubbato = -10.0f;
	private float defaultwalkspeed = 1.4f;
	private int defaultwalkstatus = 0;
	public string[] MaterialsToChange = null;
	private int CheatBubbleCounter = 0;
	private RaycastHit Hit;
	private Ray FruitRay;
	public int MonsterColor = 0;
	private MeshRenderer BollaMeshRender = null;
	public Texture RedBubble;
	public Texture BlueBubble;
	public Texture YellowBubble;
	private ParticleSystem fireemitter = null;
	private Transform tfireemitter = null;
	public bool CanFire = false;
	private Vector3 FireGlobalPosition = Vector3.zero;
	private Quaternion FireGlobalRotation = Quaternion.identity;
	private bool IsSleeping = false;
	private ProximityController proximity;
	public AudioSource ImblubboSound;
	public AudioSource[] SblubboSound;
	
	private bool EndGame;
	public AudioSource SchivataSound;
	
	private ParticleSystem esclamativoemitter = null;
	/// <summary>
	/// Last time the alert was emitted; starting at -5 lets the first Esclamativo call emit.
	/// </summary>
	private float CoolDownEscalamativo = -5.0f;
	private Transform tnulloanimabile = null;
	
	public Vector3 FixInsideBubblePosition = Vector3.zero;
	
	#region INITIALIZATION
	//------------ INITIALIZATION -------------
	
	private void NextWayPoint()
	{
		// Only mode 0 advances, wrapping from the last waypoint to the first (with 3 waypoints,
		// index 2 goes to 0); any other NavigationMode leaves the index unchanged.
		if (NavigationMode == 0)		// Ciclico
		{
			CurrentWayPoint++;		
			if (CurrentWayPoint >= this.Waypoints.Length) CurrentWayPoint = 0;
		}
		
	}
	
	/// <summary>
	/// Silences this enemy by setting the sound controller's Sleep flag, which its play methods
	/// check; the EnemySoundController component must be present.
	/// </summary>
	public void StopSound()
	{
		EnemySoundController esco = this.GetComponent<EnemySoundController>();
		esco.Sleep = true;
	}
	
	/// <summary>
	/// Caches the Animator, PhotonView, NavMeshAgent and ProximityController and looks up children
	/// by name. The animated node is "nulloanimabile" or, failing that, "cactus", and the bubble
	/// controller sits at "bolla" or "scalebolla/bolla". The children "flagbolla" and "esclamativo"
	/// must exist. Firing is set up only when a "sparonemico" child exists, and CanFire then comes
	/// from the game controller; otherwise CanFire keeps its value.
	/// </summary>
	private void ImpostaComponenti()
	{
		this.anim = GetComponent<Animator>();
		this.anim.enabled = true;
		this.ph = GetComponent<PhotonView>();
		this.nav = GetComponent<NavMeshAgent>();
		proximity = this.GetComponent<ProximityController>();
		
		tnulloanimabile = transform.FindChild("nulloanimabile");
		if (tnulloanimabile == null) tnulloanimabile = transform.FindChild("cactus");
		
		BollaMeshRender = transform.FindChild("flagbolla").GetComponent<MeshRenderer>();
		if (transform.FindChild("bolla") != null)
		{
			CurrentBollaController = transform.FindChild("bolla").GetComponent<BollaController>();
		}
		else
		{
			CurrentBollaController = transform.FindChild("scalebolla/bolla").GetComponent<BollaController>();
		}
		
		
		// Only the downward direction matters here; DropFruits sets the origin before each cast.
		FruitRay = new Ray(transform.position,Vector3.down);
		if (transform.FindChild("sparonemico") != null) 
		{
			fireemitter = transform.FindChild("sparonemico").GetComponent<ParticleSystem>();
			tfireemitter = transform.FindChild("sparonemico");
			CanFire = NetworkGameController.CurrentGameController.CanFireEnemy;
		}
		
		esclamativoemitter = transform.FindChild("esclamativo").GetComponent<ParticleSystem>();
	}
	
	
	/// <summary>
	/// Resets the walk to normal speed, points the target at the current waypoint, hides the bubble
	/// and puts the enemy to sleep, so it stays idle until WakeUp is called.
	/// </summary>
	private void Start () 
	{
		this.ImpostaComponenti();
		
		// Resetto tutto
		defaultwalkstatus = 0;
		defaultwalkspeed = NormalSpeed;
		this.nav.speed = NormalSpeed;
		this.CurrentTarget = Waypoints[this.CurrentWayPoint];
		this.IsRotating = false;
		this.IsImblubbato = false;
		this.HitPlayer = false;
		this.IsAlive = true;
		this.CheatBubbleCounter = 0;
		this.CurrentBollaController.SetBollaRender(false);
		
		if (anim.enabled) this.anim.SetInteger("status",CurrentStatus);
		this.Sleep();
	}
	
	//------------------------------------
	#endregion 
	
	#region INNER LOGIC
	//------------------ INNER LOGIC ---------------------------------------------
	
	public void ShutDown()
	{
		// Unlike Sleep, setting EndGame stops Update for good; no method in this class clears it.
		if (ph != null) ph.synchronization = ViewSynchronization.Off;
		if (nav != null) nav.enabled = false;
		if (anim != null) anim.enabled = false;
		EndGame = true;
	}
	
	/// <summary>
	/// Turns off navigation, animation and network sync. The IsSleeping guard makes repeated calls
	/// do nothing, and WakeUp restores sync as UnreliableOnChange. Both rely on the components
	/// cached by ImpostaComponenti.
	/// </summary>
	public void Sleep()
	{
		if (!this.IsSleeping)
		{
			this.IsSleeping = true;
			this.nav.enabled = false;
			this.anim.enabled = false;
			this.ph.synchronization = ViewSynchronization.Off;
		}
	}
	
	public void WakeUp()
	{
		if (this.IsSleeping)
		{
			this.IsSleeping = false;
			this.nav.enabled = true;
			this.anim.enabled = true;
			this.ph.synchronization = ViewSynchronization.UnreliableOnChange;
		}
	}
	
	#region Spara
	/// <summary>
	/// The shooter calls this with piLocal true to emit and record the emitter's world pose, then
	/// sends that pose to the other peers. They move their emitter onto it before emitting, so
	/// every copy fires from the shooter's position and angle.
	/// </summary>
	[PunRPC]
	public void Spara(bool piLocal, Vector3 piPosition, Quaternion piRotation)
	{
		if (fireemitter == null) this.ImpostaComponenti();
		if (piLocal)
		{
			FireGlobalPosition = tfireemitter.position;
			FireGlobalRotation = tfireemitter.rotation;
		}
		else
		{
			tfireemitter.position = piPosition;
			tfireemitter.rotation = piRotation;
		}
		
		this.fireemitter.Emit(1);
	}
	#endregion
	
	#region Esclamativo
	/// <summary>
	/// Emits at most once per K_COOLDOWN_ESCLAMATIVO: calls at 10 s and 12 s emit once, and a call
	/// at 13.5 s emits again.
	/// </summary>
	[PunRPC]
	private void Esclamativo()
	{
		if (esclamativoemitter == null) esclamativoemitter = transform.FindChild("esclamativo").GetComponent<ParticleSystem>();
			
		if (Time.time - CoolDownEscalamativo > K_COOLDOWN_ESCLAMATIVO)
		{
			this.esclamativoemitter.Emit(1);
			CoolDownEscalamativo = Time.time;
		}
		
	}
	#endregion
	
	/// <summary>
	/// Drops the chased player and the hit state and returns to the default walk toward the current
	/// waypoint. That default is the fast walk after an earlier hit pause or bubble escape.
	/// </summary>
	public void Evade()
	{
		this.nav.speed = this.defaultwalkspeed;
		anim.enabled = true;
		this.anim.SetInteger("status",defaultwalkstatus);
		TrackingPlayer = null;
		HitPlayer = false;
		this.CurrentTarget = this.Waypoints[this.CurrentWayPoint];
	}
	
	private void Update () 
	{
		// If the enemy is sleeping, shut down, dead or has no waypoint, it does nothing this
		// frame.
		if (!IsSleeping && !EndGame && CurrentWayPoint != -1 && IsAlive)
		{
			// Tutto questo viene fatto solo localmente (per il momento)
			if (!IsImblubbato)
			{
				#region ENEMY TRACKING (NOT IMBLUBBATO)
				if (!HitPlayer)
				{
					// mi metto sulle traccie del player
					if (this.TrackingPlayer != null)
					{						
						// Shoots at most once per CooldownEnemy. TrackPlayer resets lasttimefire,
						// so the first shot comes a full cooldown after the chase starts.
						if (CanFire && Time.time - lasttimefire > CooldownEnemy)
						{
							this.Spara(true,Vector3.zero,Quaternion.identity);
							this.ph.RPC("Spara",PhotonTargets.Others,false,FireGlobalPosition,FireGlobalRotation);
							lasttimefire = Time.time;
						}
					
						// The target follows the player every frame, but the path is recomputed
						// only every SEEKTIMEINTERVAL.
						this.CurrentTarget = TrackingPlayer.transform.position;
						if (Time.time - lasttimeseek > SEEKTIMEINTERVAL)
						{
							if (!nav.enabled) nav.enabled = true;
							nav.SetDestination(this.CurrentTarget);
							lasttimeseek = Time.time;
						}
					}
				}	// non HitPlayer
				else
				{
					// After a hit the enemy ignores the player for RELAX_TIME. When the pause ends
					// it shows the alert on all peers and makes the fast walk (status 1,
					// FastSpeed) its default; no method here sets the default back.
					if (Time.time - CurrentRelaxTime > RELAX_TIME)
					{
						this.ph.RPC("Esclamativo",PhotonTargets.All);
						
						HitPlayer = false;
						defaultwalkstatus = 1;
						defaultwalkspeed = FastSpeed;
						nav.speed = defaultwalkspeed;
						this.anim.SetInteger("status",defaultwalkstatus);
					}
				}
				
				
				// Calcoli distanza dal target (sia esso waypoint o player)
				this.DistanceToTarget = (this.transform.position - this.CurrentTarget).sqrMagnitude;
				// Squared distances avoid a square root: the target counts as reached within 0.2
				// units, that is, at a squared distance of 0.04 or less.
				if (DistanceToTarget > APPROACH_DISTANCE * APPROACH_DISTANCE)
				{
					if (Time.time - lasttimeseek > SEEKTIMEINTERVAL)
					{
						if (!nav.enabled) nav.enabled = true;
							
						CurrentStatus = 0;
						nav.SetDestination(this.CurrentTarget);	
						lasttimeseek = Time.time;
					}
				}
				else
				{
					// On arrival the enemy stops navigating, advances to the next waypoint and
					// stores its start and goal rotations; later frames blend between them.
					if (!IsRotating)
					{
						IsRotating = true;
						CurrentStatus = 1;
						StartRotationTime = Time.time;
		
						this.nav.enabled = false;
						NextWayPoint();
						OldRotation = transform.rotation;
						Vector3 relativePos = Waypoints[CurrentWayPoint] - transform.position;
						NewRotation = Quaternion.LookRotation(relativePos);
					}
					else
					{
						if (Time.time - StartRotationTime < ROTATION_TIME)
						{
							// Fraction of ROTATION_TIME elapsed: 0.15 s into the turn gives 0.15 /
							// 0.3 = 0.5, halfway between the two rotations.
							float lerpMultiplier = (Time.time-StartRotationTime) / ROTATION_TIME;
							transform.rotation = Quaternion.Lerp(OldRotation,NewRotation,lerpMultiplier);
						}
						else
						{
							// After the turn, LookAt snaps to the exact heading and navigation
							// resumes toward the new waypoint.
							CurrentTarget = Waypoints[CurrentWayPoint];
							this.transform.LookAt(CurrentTarget);
							this.IsRotating = false;
							this.nav.enabled = true;
							this.nav.SetDestination(CurrentTarget);
						}			
					}
				}
				#endregion
			}
			else
			{
				#region ENEMY IS IMBLUBBATO
				// While the bubble lasts, the enemy hovers over the spot where it was caught. Its
				// height, 0.4 + sin(Time.time) × 0.5, moves between -0.1 and 0.9 units, and the
				// animated child is held at FixInsideBubblePosition.
				if (Time.time - LastTimeBeforeInblubbato < BUBBLE_FLOATING_TIME)		// sono dentro la bolla
				{	
					float yfloating = BUBBLE_GROUND_DISTANCE +  Mathf.Sin(Time.time) * BUBBLE_FLOATING;
					transform.position = PositionBeforeInblubbato + new Vector3(0.0f,yfloating,0.0f);
					this.tnulloanimabile.localPosition = FixInsideBubblePosition;
				}
				else 
				{
					// When the bubble time runs out, the enemy switches to the fast walk and tells
					// every peer to recolor it and clear the bubbled flag.
					if (IsImblubbato)
					{
						// Il nemico deve aver smesso di essere inbblubbato (come master gestisco anche il viceversa)
						defaultwalkstatus = 1;
						defaultwalkspeed = FastSpeed;
						this.nav.speed = defaultwalkspeed;
						this.anim.SetInteger("status",defaultwalkstatus);
						PhotonNetwork.RPC(ph,"SblubboIncazzoso",PhotonTargets.All,false,null);
						ph.RPC("SetImblubbato",PhotonTargets.All,false);
					}
				}
				#endregion
			}
		}	// !IsSleeping
	}
	
	#region INBLUBBATO
	/// <summary>
	/// Runs on every peer when the bubble ends. It plays the sound, hides the bubble and tints
	/// every material of each child named in MaterialsToChange with IncazzatoColor. Each name must
	/// match a child, because the lookup result is used directly.
	/// </summary>
	[PunRPC]
	public void SblubboIncazzoso()
	{
		if (CurrentBollaController == null) ImpostaComponenti();
		this.ImblubboSound.Play();
		this.CurrentBollaController.SetBollaRender(false);
		foreach(string tChildMesh in MaterialsToChange)
		{
			SkinnedMeshRenderer tskin = transform.FindChild(tChildMesh).GetComponent<SkinnedMeshRenderer>();
			if (tskin != null)
			{
				for (int i = 0; i < tskin.materials.Length; i++) tskin.materials[i].color = IncazzatoColor;
			}
			
			MeshRenderer tmesh = transform.FindChild(tChildMesh).GetComponent<MeshRenderer>();
			if (tmesh != null)
			{
				for (int i = 0; i < tmesh.materials.Length; i++) tmesh.materials[i].color = IncazzatoColor;
			}
		}
	}
	
	/// <summary>
	/// Bubble hits go to the master client, which decides in Inblubbato whether a hit starts a
	/// bubble or counts as an extra hit.
	/// </summary>
	public void SendInblubbatoToMaster()
	{
		if (ph == null) ImpostaComponenti();
		this.ph.RPC("Inblubbato",PhotonTargets.MasterClient);
	}
	
	public void PlayBollaSchivata()
	{
		this.SchivataSound.Play();
	}
	
	/// <summary>
	/// On the first hit, all peers mark the enemy bubbled, the hit time and position are stored,
	/// navigation stops and animation status 2 plays; the master shows the standard bubble
	/// everywhere. Later hits while bubbled increase a counter. Exactly when it reaches
	/// BUBBLE_CHEAT × players (10 × 3 = 30), the stay grows by 1.5 s and a non-standard bubble is
	/// shown once. Further hits skip the equality check and change nothing more.
	/// </summary>
	[PunRPC]
	public void Inblubbato()
	{
		if (!IsImblubbato)
		{
			this.ph.RPC("SetImblubbato",PhotonTargets.All,true);
			LastTimeBeforeInblubbato = Time.time;
			this.PositionBeforeInblubbato = transform.position;
			if (this.nav.enabled) this.nav.Stop();
			this.nav.enabled = false;
			this.anim.SetInteger("status",2);
			CheatBubbleCounter = 0;
			ImblubboSound.Play();
			if (PhotonNetwork.isMasterClient)
			{
				this.ph.RPC("ShowBolla",PhotonTargets.All,true);
			}
		}
		else
		{
			CheatBubbleCounter++;
			if (CheatBubbleCounter == BUBBLE_CHEAT * NetworkGameController.CurrentGameController.Players.Count)
			{
				LastTimeBeforeInblubbato += BUBBLE_CHEAT_EXTRATIME;
				if (PhotonNetwork.isMasterClient)
				{
					this.ph.RPC("ShowBolla",PhotonTargets.All,false);
				}
			}
		}
	}
	
	/// <summary>
	/// A non-standard bubble, as sent by Inblubbato for repeated hits, also unlocks the ACH_TRICK
	/// achievement on each peer that receives it.
	/// </summary>
	[PunRPC]
	public void ShowBolla(bool piStandard)
	{
		if (!piStandard) AchievementController.AchievementBool("ACH_TRICK",ref AchievementController.STATUS_ACH_TRICK);
		
		if (CurrentBollaController == null) ImpostaComponenti();
		this.CurrentBollaController.SetBollaRender(true,piStandard);
	}
	#endregion
	
	/// <summary>
	/// Reports a sighted player by name: the master decides whether to chase it, and every peer
	/// shows the alert, which Esclamativo rate-limits.
	/// </summary>
	public void AvvistatoPlayer(string piPlayerName)
	{
		this.ph.RPC("TrackPlayer",PhotonTargets.MasterClient,piPlayerName);
		this.ph.RPC("Esclamativo",PhotonTargets.All);
	}
	/// <summary>
	/// Runs on the master. A newly sighted player replaces the chased one only if it is at least as
	/// close: with the current player 3 units away and the new one 5 units away, the enemy keeps
	/// the current one. The name must be a key in Players.
	/// </summary>
	[PunRPC]
	private void TrackPlayer(string piPlayerName)
	{
		Transform TrackingPlInMaster = NetworkGameController.CurrentGameController.Players[piPlayerName].TPlayer;
		
		// Verifico se posso effettivamente piglinarlo, quindi per il momento controllo semplicemente
		// se è piu' vicino a me il nemico che tracko ora o quel'altro che sto tracciando ora
		
		bool flag_tracking = true;
		if (TrackingPlayer != null)
		{
			if (Vector3.Distance(TrackingPlayer.transform.position,transform.position) < Vector3.Distance(TrackingPlInMaster.position,transform.position))
				flag_tracking = false;
		}
		
		if (flag_tracking)
		{		
			TrackingPlayer = TrackingPlInMaster;
			nav.speed = FastSpeed;
			this.anim.SetInteger("status",1);
		
			// Flag di sparo disattivato
			this.lasttimefire = Time.time;
		}
	}
	
	// Ha toccato il player con le mani
	public void SendToccatoPlayer(string piPlayerName)
	{
		// Touch handling happens on the master client.
		this.ph.RPC("ToccatoPlayer",PhotonTargets.MasterClient,piPlayerName);
	}	
	/// <summary>
	/// Notifies the touched player's controller, then sends TolgoVitaPlayer to the master client,
	/// which ends in PlayerColpito.
	/// </summary>
	[PunRPC]
	public void ToccatoPlayer(string piPlayerName)
	{
		CamaleontePlayerController tController = NetworkGameController.CurrentGameController.Players[piPlayerName].Controller;
		tController.SendTouchEnemy(false);
		this.ph.RPC("TolgoVitaPlayer",PhotonTargets.MasterClient);
	}
	[PunRPC]
	public void TolgoVitaPlayer()
	{
		PlayerColpito();
	}
	
	/// <summary>
	/// Puts the enemy back on its default walk toward the current waypoint, cancels any turn and
	/// clears the bubbled flag on all peers, then starts the RELAX_TIME pause checked in Update.
	/// TrackingPlayer is kept, so the chase resumes after the pause unless Evade clears it.
	/// </summary>
	public void PlayerColpito()
	{
		nav.speed = defaultwalkspeed;
		anim.SetInteger("status",defaultwalkstatus);
		CurrentTarget = Waypoints[CurrentWayPoint];
		nav.enabled = true;
		IsRotating = false;
		
		ph.RPC("SetImblubbato",PhotonTargets.All,false);
		
		// Tempo di relax
		HitPlayer = true;
		CurrentRelaxTime = Time.time;
	}
	
	[PunRPC]
	public void SetImblubbato(bool piFlag)
	{
		IsImblubbato = piFlag;
	}
	[PunRPC]
	public void SetIsAlive(bool piFlag)
	{
		IsAlive = piFlag;
	}
	

	/// <summary>
	/// Hides the enemy and stops it colliding by disabling each MeshRenderer, SkinnedMeshRenderer
	/// and BoxCollider found on it and its active children.
	/// </summary>
	public void HideEnemyBeforeExplode()
	{
		int i = 0;
		MeshRenderer[] tmeshes = GetComponentsInChildren<MeshRenderer>();
		for (i = 0; i < tmeshes.Length; i++)
		{
			tmeshes[i].enabled = false;
		}
		SkinnedMeshRenderer[] tskins = GetComponentsInChildren<SkinnedMeshRenderer>();
		for (i = 0; i < tskins.Length; i++)
		{
			tskins[i].enabled = false;
		}
		BoxCollider[] tboxes = GetComponentsInChildren<BoxCollider>();
		for (i = 0; i < tboxes.Length; i++)
		{
			tboxes[i].enabled = false;
		}
		
	}
	
	#region Sistema scoppio enemy
	public void SendFXExplosion (string piExplosionType, Vector3 piPosition, Quaternion piQuaternion)
	{
		this.ph.RPC ("FXExplosion",PhotonTargets.All,piExplosionType,piPosition,piQuaternion);
	}
	
	/// <summary>
	/// On every peer, plays one random pop sound and spawns an active copy of the Specials entry
	/// named piExplosionType at the given pose, then enables its AutoDestroy component, which that
	/// object must carry.
	/// </summary>
	[PunRPC]
	public void FXExplosion(string piExplosionType, Vector3 piPosition, Quaternion piQuaternion)
	{
		SblubboSound[Random.Range(0,SblubboSound.Length)].Play();
		GameObject NewExplosion = (GameObject) Object.Instantiate (NetworkGameController.CurrentGameController.Specials [piExplosionType].GObject, piPosition, piQuaternion);
		NewExplosion.SetActive(true);
		AutoDestroy tdestroy = NewExplosion.GetComponent<AutoDestroy>();
		tdestroy.enabled = true;
	}
	
	/// <summary>
	/// ExplodeEnemy runs on the master client only.
	/// </summary>
	public void SendExplodeToMaster (bool piSuperBubble, int piExtraDrops)
	{
		this.ph.RPC ("ExplodeEnemy",PhotonTargets.MasterClient,piSuperBubble,piExtraDrops);
	}
	
	/// <summary>
	/// Copies the master's alive count on every peer and refreshes the HUD; when the count reaches
	/// 0, it calls UnlockRegalo.
	/// </summary>
	[PunRPC]
	public void RefreshEnemyCounter(int piEnemyCounter)
	{
		NetworkGameController.CurrentGameController.EnemyAlive = piEnemyCounter;
		NetworkGameController.CurrentGameController.DisplayHUDInformation();
		if (NetworkGameController.CurrentGameController.EnemyAlive == 0) NetworkGameController.CurrentGameController.VespasianoController.UnlockRegalo();
	}
	
	
	/// <summary>
	/// The enemy id is the second item of the Photon instantiation data. Recording it in
	/// nemiciuccisi makes repeated explode requests count only once. The first request decrements
	/// EnemyAlive, marks the enemy dead on all peers, broadcasts the new count and starts the fruit
	/// drop.
	/// </summary>
	[PunRPC]
	public void ExplodeEnemy(bool piSuperBubble, int piExtraDrops)
	{
		object[] tData = ph.instantiationData;
		string tIdEnemy = (string) tData[1];
		
		// verifico di non averlo gia' fatto
		if (NetworkGameController.CurrentGameInfo.nemiciuccisi.IndexOf(tIdEnemy) == -1)
		{	
			NetworkGameController.CurrentGameInfo.nemiciuccisi.Add(tIdEnemy);
			NetworkGameController.CurrentGameController.EnemyAlive--;
			this.ph.RPC ("SetIsAlive", PhotonTargets.All, false);
			this.ph.RPC ("RefreshEnemyCounter", PhotonTargets.All, NetworkGameController.CurrentGameController.EnemyAlive);
			
			StartCoroutine(DropFruits(piSuperBubble,piExtraDrops));			
		}
	}
	
	/// <summary>
	/// Runs on the master. Drop spots are the world positions of the children of the shared
	/// "fruittarget" object, moved onto the enemy with a random yaw, so piExtraDrops + 1 must not
	/// exceed its child count. Each spot casts a ray down from 10 units above it with a 20-unit
	/// reach, so it finds ground up to 10 units below the spot. A spot with no hit drops nothing.
	/// Afterwards the enemy leaves every peer's registry and is destroyed on the network.
	/// </summary>
	private IEnumerator DropFruits(bool piSuperBubble, int piExtraDrops)
	{
		{
			yield return new WaitForSeconds(0.5f);
			Transform t = NetworkGameController.CurrentGameController.Specials["fruittarget"].TObject;
			t.transform.position = transform.position;
			t.eulerAngles = new Vector3(0.0f,UnityEngine.Random.Range(0.0f,360.0f),0.0f);
			List<Vector3> posizioni = new List<Vector3>();
			posizioni.Clear();
			int countchild = t.childCount;
			for (int i = 0; i < t.childCount; i++)
			{
				posizioni.Add(t.GetChild(i).position);
			}
			
			int contafrutta = 0;
			bool result = false;
			int x = 0;
			int z = 0;
			int size = 1;
			long multiply = 1;
			LayerMask mask = 2;
			
			// Controllo filtro frutta
			int filtrofrutta = FruitManager.FILTERFRUIT_NOFILTER;
			bool poisoned = false;
			long extramultiply = 1;
			// Rain allows only weakening items; snow allows only fruit but makes its points
			// negative and marks it poisoned.
			if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_RAIN) filtrofrutta = FruitManager.FILTERFRUIT_ONLYDEPOTENZIAMENTO;
			if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_SNOW) 
			{
				filtrofrutta = FruitManager.FILTERFRUIT_ONLYFRUIT;
				extramultiply = -1;
				poisoned = true;
			}
			
			while (contafrutta < piExtraDrops + 1)
			{
				FruitRay.origin = posizioni[contafrutta] + Vector3.up * FRUITHEIGHT;
				result = Physics.Raycast(FruitRay,out Hit,20);

				if (result)
				{
					int fruitindex = FruitManager.CurrentFruitManager.DropFruit(filtrofrutta);
					string fruttaname = FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitName;
					long points = FruitManager.CurrentFruitManager.Fruits[fruitindex].Points;
					size = 1;
					multiply = 1;
					// A big drop is size 2 and worth ×10. It happens on the first drop of a super
					// bubble, on any drop while the horseshoe luck is active, or else on a 1-in-60
					// roll: Random.Range(0, 60) returns 0 to 59 and only 59 wins.
					if (contafrutta == 0 && piSuperBubble)
					{
						size = 2;
						multiply = 10;
					}
					else if (NetworkGameController.CurrentGameInfo.luckyferrodicavallo)
					{
						size = 2;
						multiply = 10;
					}
					else
					{
						if (Random.Range(0,BIGFRUITCHANCE) == BIGFRUITCHANCE - 1)
						{
							size = 2;
							multiply = 10;
						}
					}
					

					// An item whose FruitType is not 0 always drops at normal size and value.
					if (FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitType != 0) 
					{
						size = 1;
						multiply = 1;
					}

					
					yield return new WaitForSeconds(DROPFRUITTIMEINTERVAL);
					// Points combine all factors: a 50-point fruit dropped big during snow sends
					// 50 × 10 × -1 = -500.
					NetworkGameController.CurrentGameController.CurrentFruitStore.SendDropFruit(fruttaname,Hit.point,transform.rotation,points * multiply * extramultiply,size,poisoned);
				}
				
				contafrutta++;
			}
			
			// The local registry entry is removed here, and the other peers are told by RPC before
			// the network object is destroyed.
			string tEnemyId = EnemyId;
			NetworkGameController.CurrentGameController.EnemyControllers.RemoveByEnemyId(tEnemyId);
			this.ph.RPC("RemoveEnemyController",PhotonTargets.Others,tEnemyId );
			PhotonNetwork.Destroy(gameObject);
		}
	}
	
	[PunRPC]
	public void RemoveEnemyController(string piEnemyId)
	{
		NetworkGameController.CurrentGameController.EnemyControllers.RemoveByEnemyId(piEnemyId);
	}
	#endregion
	
	#endregion
	
	#region EXTERNAL SWITCH METHOD
	//---------------- EXTERNAL SWITCH METHOD -------------------
	public void SetMonsterColor(int piColor, string piEnemyId)
	{
		// Stores the color and id and sets the colored flag bubble: white hides it, red, blue and
		// yellow show it with the matching texture, and any other value leaves the renderer as it
		// was.
		MonsterColor = piColor;
		EnemyId = piEnemyId;
		if (BollaMeshRender == null) ImpostaComponenti();
		switch (piColor)
		{
			case NetworkGameController.COLOR_WHITE: BollaMeshRender.enabled = false; break;
			case NetworkGameController.COLOR_RED: BollaMeshRender.enabled = true; BollaMeshRender.material.mainTexture = RedBubble; break;
			case NetworkGameController.COLOR_BLUE: BollaMeshRender.enabled = true; BollaMeshRender.material.mainTexture = BlueBubble; break;
			case NetworkGameController.COLOR_YELLOW: BollaMeshRender.enabled = true; BollaMeshRender.material.mainTexture = YellowBubble; break;
		}
	}
	#endregion
}

/// <summary>
/// Registry entry linking an enemy id to its controller and its ShutDownEnemyController.
/// </summary>
public class EnemyInfo
{
	public string EnemyId;
	public EnemyController Controller = null;
	public ShutDownEnemyController ShutDown = null;
	
	public EnemyInfo(){}
	public EnemyInfo (string piEnemyId, EnemyController piController, ShutDownEnemyController piShutDown)
	{
		EnemyId = piEnemyId;
		Controller = piController;
		ShutDown = piShutDown;
	}
	
	
}

/// <summary>
/// List of enemies, searched by EnemyId with a linear scan.
/// </summary>
public class EnemyInfoColl : List<EnemyInfo>
{
	public EnemyInfoColl() : base(){}
	
	public void RemoveByEnemyId (string	piId)
	{
		int tindex = GetIndex(piId);
		if (tindex == - 1) return;
		RemoveAt(tindex);
	}
	
	/// <summary>
	/// Returns the index of the first entry whose EnemyId equals piId, or -1 if none matches. With
	/// duplicate ids only the first is found, so RemoveByEnemyId removes one entry per call and
	/// does nothing for an unknown id.
	/// </summary>
	public int GetIndex(string piId)
	{
		int tindex = -1;
		int i = 0;
		while (i < Count && tindex == -1)
		{
			if (this[i].EnemyId == piId) tindex = i;
			else i++;
		}
		return tindex;
	}
	
	/// <summary>
	/// Returns null instead of throwing when no entry has this name.
	/// </summary>
	public EnemyInfo this [string piName]
	{
		get
		{
			int tindex = GetIndex(piName);
			if (tindex == -1) return null;
			return this[tindex];
		}
	}
}

/*
 * Drives one networked player character each frame. It reads movement, fire and jump input from an
 * on-screen touch overlay, a joypad or Unity's input axes, and moves a CharacterController with a
 * sine-shaped jump arc and a constant downward push. It also keeps a follow camera and an audio
 * listener placed relative to the character. Shots, size changes, particle weather and bubble
 * colour are applied locally and mirrored to other clients through Photon RPCs, while lives,
 * power-up, score and the active depotenziamento are read and written on NetworkGameController's
 * shared CurrentGameInfo. ImpostaComponenti must run before most members work, so several entry
 * points call it again when a cached reference is still null. Timed states such as shield,
 * depotenziamento, camera zoom, jump and long idle are measured as Time.time minus a stored start
 * time.
 */
using System;
using UnityEngine;

/// <summary>
/// MonoBehaviour for a GameObject that also carries a CharacterController, Animator, PhotonView and
/// BlinkController. It needs children named "sparo", "sbuffocaduta", "sgommata", "minimize",
/// "pioggia", "neve" and "area", which ImpostaComponenti looks up by name.
/// </summary>
public class CamaleontePlayerController : MonoBehaviour
{
    #region SOUND
    /// <summary>
    /// Sound selectors read by Spara's switch; any other value, such as the -1 used for extra shots
    /// in a spread, matches no case and plays nothing.
    /// </summary>
    private const int BUBBLE_SOUND = 0;
    private const int FART_SOUND = 1;
    private const int RUTTO_SOUND = 2;
    #endregion
    #region SPARO
    /// <summary>
    /// Values written to the shot emitter's startSpeed by SetFireRangeEmitter for the short and the
    /// long range.
    /// </summary>
    private const float SHORT_FIRE_RANGE = 70f;
    private const float LONG_FIRE_RANGE = 105f;
    #endregion

    #region ANIMAZIONI
    /// <summary>
    /// Points per bubble, multiplied by CurrentGameInfo.bubblepointmultiplier; the DONUT and
    /// CIUCCIO shots subtract it instead of adding it.
    /// </summary>
    private const long BUBBLESHOTPOINTS = 1;
    #region MINIMIZE DEPATO
    /// <summary>
    /// Sizes sent through SetCamaleonteSize, whose x component also becomes JumpMultiplicator, so
    /// SmallSize cuts the jump peak from 9 to 3.6 units.
    /// </summary>
    private Vector3 NormalSize = Vector3.one;
    private Vector3 SmallSize = new Vector3(0.4f, 0.4f, 0.4f);
    #endregion
    #region SPARO
    /// <summary>
    /// Local positions for the "sparo" emitter: NORMALSHOTPOSITION is above and in front of the
    /// origin, while FARTSHOTPOSITION sits one unit behind it.
    /// </summary>
    private Vector3 NORMALSHOTPOSITION = new Vector3(0f, 1.357606f, 0.6139164f);
    private Vector3 FARTSHOTPOSITION = new Vector3(0f, 1f, -1f);
    /// <summary>
    /// World pose of the emitter captured by a local Spara call, which the caller then sends in the
    /// RPC so remote copies emit from the same point and angle.
    /// </summary>
    Vector3 FireGlobalPosition = Vector3.zero;
    Quaternion FireGlobalRotation = Quaternion.identity;
    #endregion
    #region TIMERS
    /// <summary>
    /// Shield timeline measured from TimeShield: the damage animation ends after 0.8 s, controls
    /// return after 1.167 s, and the shield drops after 5 s.
    /// </summary>
    private const float SHIELDMAXTIME = 5f;
    public float TimeShield = -1f;
    private const float DAMAGETIME = 0.8f;
    private const float RECOVERYTIME = 1.167f;
    #endregion
    #region CAMERA
    /// <summary>
    /// Length in seconds of an uninterrupted camera transition between the short and long views.
    /// </summary>
    public const float ZOOMOUT_CAMERA_TIME = 3.5f;
    #endregion
    #region FISICA
    /// <summary>
    /// Height above the character's origin where the upward head ray starts.
    /// </summary>
    private const float CAMALEONTEHEIGTH = 2f;
    #endregion
    #region DEPOTENZIAMENTO
    /// <summary>
    /// Velocity added to every CharacterController.Move after scaling by deltaTime, including while
    /// controls are disabled; nothing in this class sets it.
    /// </summary>
    public Vector3 ExternalForce = Vector3.zero;
    #endregion
    #endregion
    #region MOVIMENTO
    /// <summary>
    /// -1 means no heading has been recorded yet, so the first frame reports a turn difference of
    /// zero.
    /// </summary>
    private float OldAngolo = -1f;
    /// <summary>
    /// Stick magnitudes below this are zeroed. After ExternalSpeedForce is applied, the same value
    /// is the threshold above which the character turns toward the input.
    /// </summary>
    private const float LOCOMOTION_LIMIT = 0.2f;
    /// <summary>
    /// World units per second at full stick deflection.
    /// </summary>
    private float MaxSpeed = 12f;
    public float AnimationSpeedLimit = 1f;
    private Quaternion OldRotation = Quaternion.identity;
    private Vector3 MoveDirection = Vector3.zero;
    private Vector3 VerticalForce = Vector3.zero;
    /// <summary>
    /// Seconds without movement, fire, jump or damage before the "longidle" animator flag is
    /// raised.
    /// </summary>
    private const float IDLE_LONG_TIME = 10f;
    private float LastMove = -1f;
    /// <summary>
    /// Minimum seconds between shots; Damage resets it to DEFAULT_COOLDOWN.
    /// </summary>
    public float CoolDown = DEFAULT_COOLDOWN;
    public const float DEFAULT_COOLDOWN = 0.2f;
    public const float FAST_COOLDOWN = 0.1f;
    private float LastCoolDown = -1f;
    /// <summary>
    /// StartJumpTime marks the jump start; over JUMPTIME seconds the jump phase in Update runs from
    /// 0 to 180 degrees.
    /// </summary>
    private float StartJumpTime = -1f;
    private const float JUMPTIME = 1.133f;
    /// <summary>
    /// Applied as GForce * deltaTime of displacement every frame, so the fall speed stays constant
    /// at 10 units per second rather than accelerating.
    /// </summary>
    private const float GForce = 10f;
    /// <summary>
    /// Peak height of the sine jump before JumpMultiplicator scaling.
    /// </summary>
    private float JumpHeight = 9f;
    private float JumpMultiplicator = 1f;
    /// <summary>
    /// Maximum reach of the downward ray that places the landing indicator.
    /// </summary>
    private float JumpIndicatorRayHeight = 15f;
    /// <summary>
    /// Length of the ground and head rays. From a ground-ray origin 0.6 above the feet, this
    /// detects ground up to about 0.1 below the character's origin.
    /// </summary>
    private float RayGroundHeight = 0.70000005f;
    /// <summary>
    /// Speed multiplier set by SetDepotenziamento: 0.5 for SLOWDOWNPLAYER and 1 otherwise.
    /// </summary>
    public float ExternalSpeedForce = 1f;
    /// <summary>
    /// When false, Update only applies the downward push and external force, then returns before
    /// any steering, shooting or jumping.
    /// </summary>
    public bool ControlEnable = true;
    #endregion

    #region PUBLIC
    /// <summary>
    /// While set, Damage takes no life and Update runs the shield timeline instead of damage-area
    /// checks.
    /// </summary>
    public bool ShieldActive = false;
    #endregion
    #region CLASS CONSTANTS
    /// <summary>
    /// Nine ground-ray origins: the centre plus eight points 0.6 units out on the X/Z axes and
    /// diagonals, all raised 0.6, so the character can stand on an edge that only part of its
    /// footprint covers.
    /// </summary>
    private Vector3[] DeltaLandingRay = new Vector3[] {
        new Vector3(0,0.6f,0),
        new Vector3(0,0.6f,-0.6f),
        new Vector3(0,0.6f,0.6f),
        new Vector3(0.6f,0.6f,0),
        new Vector3(-0.6f,0.6f,0),
        new Vector3(-0.6f,0.6f,-0.6f),
        new Vector3(-0.6f,0.6f,0.6f),
        new Vector3(0.6f,0.6f,-0.6f),
        new Vector3(0.6f,0.6f,0.6f)
    };
    #endregion
    /// <summary>
    /// Rotation toward the last stick direction; it is reapplied as the world rotation while
    /// parented to a platform.
    /// </summary>
    private Quaternion OldLookRotation = Quaternion.identity;


    #region CAMERA
    /// <summary>
    /// Assigned externally. Update writes CurrentCamera and CurrentListener positions every frame,
    /// so both must be set before the first Update.
    /// </summary>
    public Transform CurrentCamera;
    public Transform CurrentListener;
    public float CameraX;
    /// <summary>
    /// CameraY and CameraZ are the live offsets, overwritten by ImpostaComponenti and the camera
    /// transition in Update; CameraX is only ever read.
    /// </summary>
    public float CameraY = 7f;
    public float CameraZ = -11f;
    /// <summary>
    /// Start time of the current camera transition; -20 makes the elapsed time large enough that no
    /// transition runs at first.
    /// </summary>
    public float CameraAnimationTimer = -20f;
    public const int SHORT_VIEW_MODE = 0;
    public const int LONG_VIEW_MODE = 1;
    /// <summary>
    /// Update compares CameraMode with OldCameraMode to detect a switch, and copies CameraMode into
    /// OldCameraMode at the end of every frame.
    /// </summary>
    public int CameraMode;
    public int OldCameraMode;
    public bool IsAnimatingCamera;
    /// <summary>
    /// Target offsets for the two view modes; the listener always uses the short-view offsets.
    /// </summary>
    public float ShortViewCameraY = 9.2f;
    public float ShortViewCameraZ = -9.8f;
    public float LongViewCameraY = 16.1f;
    public float LongViewCameraZ = -15.6f;
    /// <summary>
    /// Offsets at the moment the current transition began, used as its lerp start.
    /// </summary>
    public float CurrentViewCameraY = 16.1f;
    public float CurrentViewCameraZ = -15.6f;
    /// <summary>
    /// Duration of the current transition; it can be shorter than ZOOMOUT_CAMERA_TIME when a
    /// transition is reversed midway.
    /// </summary>
    public float CurrentCameraAnimationTimer = -20f;

    #endregion
    #region JUMPINDICATOR
    /// <summary>
    /// Child "area", moved straight down each frame to where the ground ray hits.
    /// </summary>
    public Transform JumpIndicator = null;
    #endregion

    #region COMPONENTI DELL'OGGETTO
    private CharacterController cc;
    private Animator anim;
    private PhotonView ph;
    private SparoController firecontroller;
    private ParticleSystem fireemitter;
    private ParticleSystem groundemitter;
    private ParticleSystem sgommataemitter;
    private ParticleSystem minimizeemitter;
    private ParticleSystem pioggiaemitter;
    private ParticleSystem neveemitter;
    private Transform tfireemitter;
    private BlinkController blinker = null;
    #endregion
    #region LIVELLO
    /// <summary>
    /// Stick input in -1..1 from either the touch stick or the input axes; Update rewrites it every
    /// frame.
    /// </summary>
    private float v;
    private float h;
    private float hfix;
    private float vfix;
    /// <summary>
    /// Input heading in degrees from GetAngle, where 0 is +h and 90 is +v.
    /// </summary>
    private float Angolo;
    private float DiffAngolo;
    private bool FlagLongIdle = false;
    private bool IsJumping = false;
    /// <summary>
    /// Jump height is computed absolutely from the phase, and JumpForce is its change since the
    /// last frame, with LastJumpPosition holding the previous height.
    /// </summary>
    private float JumpForce;
    private float LastJumpPosition;
    /// <summary>
    /// Set once the jump phase, plus any head-hit skip, passes 90 degrees; from then on, ground
    /// contact ends the jump early.
    /// </summary>
    private bool FlagFallingDown = false;
    private RaycastHit HitJumpIndicator;
    private RaycastHit Hit;
    private Ray LandingRay;
    private Ray HeadRay;
    private Ray JumpIndicatorRay;
    private float tjumptimeincastro;
    /// <summary>
    /// FlagCraniata records that the head ray hit something while rising, and SkipCraniata is the
    /// number of degrees added to the jump phase to move it onto the descent.
    /// </summary>
    private bool FlagCraniata = false;
    private float SkipCraniata = 0f;
    /// <summary>
    /// Airborne without an active jump, for example after walking off a ledge or after a jump that
    /// ends in the air.
    /// </summary>
    private bool IsFlying = false;
    /// <summary>
    /// Set by TouchEnemy. While it is true and no shield is active, Update disables controls and
    /// calls Damage every frame.
    /// </summary>
    public bool InsideDamageArea = false;
    #endregion
    #region TOUCH
    /// <summary>
    /// Textures swapped in by ChangeBubbleColor, one bubble texture and one body texture for each
    /// colour.
    /// </summary>
    public Texture WhiteBubble;
    public Texture RedBubble;
    public Texture BlueBubble;
    public Texture YellowBubble;
    public Texture RainbowBubble;
    public Texture WhiteCamaleonte;
    public Texture RedCamaleonte;
    public Texture BlueCamaleonte;
    public Texture YellowCamaleonte;
    public Texture RainbowCamaleonte;
    /// <summary>
    /// On-screen overlay parts. Each button has an "up" and a "down" widget at the same spot, and
    /// only one of the pair is enabled to show its pressed state.
    /// </summary>
    private Transform tjbase;
    private Transform tjknob;
    private Transform tjfiredown;
    private Transform tjfireup;
    private Transform tjjumpdown;
    private Transform tjjumpup;
    private UIWidget jbase;
    private UIWidget jknob;
    private UIWidget jjumpdown;
    private UIWidget jfireup;
    private UIWidget jfiredown;
    private UIWidget jjumpup;
    /// <summary>
    /// Position of the current touch converted to NGUI coordinates.
    /// </summary>
    private Vector2 temptouchpos;
    /// <summary>
    /// touchfireflag is true while the finger that pressed fire rests on it. touchleavefire arms a
    /// single shot per press and is cleared on the first Update that reads it; the jump pair works
    /// the same way.
    /// </summary>
    private bool touchfireflag = false;
    private bool touchjumpflag = false;
    /// <summary>
    /// Where the stick touch began. Stick deflection is measured from this point, and the base
    /// widget is drawn there.
    /// </summary>
    private Vector3 startknobpos;
    private Vector3 startknobpost;
    private int dxtouch;
    private int dytouch;
    private float touchangolo;
    private float touchdiagonale;
    private bool jumpbuttondown = false;
    private bool sparo = false;
    /// <summary>
    /// Finger ids that own fire, jump and the stick; -1 means free, so each control follows only
    /// one finger.
    /// </summary>
    private int touchindexfire = -1;
    private int touchindexjump = -1;
    private int touchindexknob = -1;
    private bool touchleavefire = true;
    private bool touchleavejump = true;
    #endregion
    #region VARIABILI CONTROLLO SPARO
    /// <summary>
    /// Passed to Spara and Rutto as the animation selector: 0 on the ground, 1 during a jump, and 2
    /// near the apex, between 75 and 105 degrees of phase. Only even values trigger the "shoot"
    /// animation.
    /// </summary>
    private int canfireduringjump = 0;
    /// <summary>
    /// Yaw sets in degrees with the same values as the rows of FireDirections.
    /// </summary>
    private float[] sparo0 = new float[] {
        0f
    };
    private float[] sparo1 = new float[]{
        -90f,
        0f,
        90f
    };
    private float[] sparo2 = new float[]{
        -45f,
        0f,
        45f
    };
    private float[] sparo3 = new float[]{
        -90f,
        -45f,
        0f,
        45f,
        90f
    };
    /// <summary>
    /// Yaw angles within 25 degrees of straight back; Update picks one at random for each DONUT
    /// shot.
    /// </summary>
    private float[] fartdirection = new float[]{
        -155f,
        -165f,
        155f,
        165f
    };
    /// <summary>
    /// Yaw spread per power-up level, indexed by CurrentGameInfo.powerup, which must therefore be 0
    /// to 3: one shot, a three-way cross, a 45-degree fan, or five shots.
    /// </summary>
    private float[][] FireDirections = new float[][] {
        new float[] {
            0f
        },
        new float[]{
            -90f,
            0f,
            90f
        },
        new float[]{
            -45f,
            0f,
            45f
        },
        new float[]{
            -90f,
            -45f,
            0f,
            45f,
            90f
        }
    };
    #endregion
    #region AUDIO
    /// <summary>
    /// Arrays of interchangeable clips; one entry is chosen at random each time a sound plays.
    /// </summary>
    public AudioSource[] SparoSound;
    public AudioSource SaltoSound;
    public AudioSource[] ScoreggiaSound;
    public AudioSource[] RuttoSound;
    public AudioSource FineSchemaSound;
    public AudioSource DamageSound;
    public AudioSource DeathSound;
    public AudioSource PuntiFinaleSound;
    public AudioSource ScrittaCompletaSound;
    public AudioSource SaltoImbutoSound;
    public AudioSource[] bgmusic;
    #endregion
    #region VARIABILI DEPOTENZIAMENTO
    /// <summary>
    /// Active depotenziamento id. Update reverts it to DISABLE once its time runs out.
    /// </summary>
    public int CurrentDepotenziamento = NetworkGameController.DEPOTENZIAMENTO_DISABLE;
    /// <summary>
    /// Time.time when the current depotenziamento began; the expiry check in Update compares
    /// against it.
    /// </summary>
    private float LastTimeDepotenziamento = -30f;
    /// <summary>
    /// A jump needs both flags true. SetDepotenziamento clears LocalCanJump only for COLLA and sets
    /// it for every other case.
    /// </summary>
    public bool GlobalCanJump = true;
    public bool LocalCanJump = true;
    public bool IsDead = false;
    #endregion
    #region VARIABILI PER GESTIONE PIATTAFFORME
    /// <summary>
    /// Id of the platform the character is parented to, or empty when not mounted. IsOnTheGround
    /// reparents only when this id changes.
    /// </summary>
    public string LastMountedPlatformId = string.Empty;
    private string TempPlatformId = string.Empty;
    #endregion
    #region FUNZIONI
    #region SEND
    /// <summary>
    /// True on mobile when a joystick is connected. The touch overlay is then hidden and axis and
    /// button input is used instead.
    /// </summary>
    private bool MobileJoypad = false;
    /// <summary>
    /// While true, touch input is not processed at all.
    /// </summary>
    private bool adinprogress = false;
    /// <summary>
    /// Input button names for fire and jump; ImpostaComponenti swaps them when the joypad setting
    /// invertbuttons is 1.
    /// </summary>
    private string K_FIRE = "Fire1";
    private string K_JUMP = "Jump";
    /// <summary>
    /// Applies the range locally, then sends it to the other clients, so every copy of this
    /// character shoots at the same speed.
    /// </summary>
    public void SendSetFireRange(bool piLongRange) {
        SetFireRangeEmitter(piLongRange);
        if (ph == null) {
            ph = GetComponent<PhotonView>();
        }
        ph.RPC("SetFireRangeEmitter",PhotonTargets.Others,piLongRange);
    }
    /// <summary>
    /// RPC target. It finds the "sparo" emitter on first use and sets its particle start speed to
    /// 105 for long range or 70 for short range.
    /// </summary>
    [PunRPC]
    public void SetFireRangeEmitter(bool piLongRange) {
        if ((fireemitter == null)) {
            fireemitter = gameObject.transform.FindChild("sparo").gameObject.GetComponent<ParticleSystem>();
        }
        if (piLongRange) {
            fireemitter.startSpeed = LONG_FIRE_RANGE;
        }
        else {
            fireemitter.startSpeed = SHORT_FIRE_RANGE;
        }
    }
    public void PlayScrittaCompleta() {
        ScrittaCompletaSound.Play();
    }
    /// <summary>
    /// Stops every background track before the end-of-level sound.
    /// </summary>
    public void PlayFineSchema() {
        for (int i = 0; i < bgmusic.Length; i++) {
            bgmusic[i].Stop();
        }
        FineSchemaSound.Play();
    }
    public void PlayDamage() {
        DamageSound.Play();
    }
    /// <summary>
    /// Flags the character dead, silences the background music and plays the death clip.
    /// </summary>
    public void PlayDeath() {
        IsDead = true;
        for (int i = 0; i < bgmusic.Length; i++) {
            bgmusic[i].Stop();
        }
        DeathSound.Play();
    }
    public void PlayPuntiFinale() {
        PuntiFinaleSound.Play();
    }
    /// <summary>
    /// Shows or hides this object by toggling every SkinnedMeshRenderer and MeshRenderer found on
    /// it and its active children.
    /// </summary>
    public void SetVisible(bool piFlag) {
        SkinnedMeshRenderer[] smr = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer tsmr in smr) {
            tsmr.enabled = piFlag;
        }
        MeshRenderer[] tsmr2 = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer tsmr in tsmr2) {
            tsmr.enabled = piFlag;
        }
    }
    /// <summary>
    /// RPC target. Sets the scale and reuses scale.x as the jump multiplier, which changes jump
    /// height, the jump sound choice and the indicator distance.
    /// </summary>
    [PunRPC]
    public void SetCamaleonteSize(Vector3 piSize) {
        transform.localScale = piSize;
        JumpMultiplicator = piSize.x;
    }
    /// <summary>
    /// RPC target. It ignores this object and applies the depotenziamento to the receiving client's
    /// own player through NetworkGameController.
    /// </summary>
    [PunRPC]
    public void SetOtherDepotenziamento(int piDepotenziamento,float piTimeLength) {
        NetworkGameController.CurrentGameController.CurrentPlayerController.SetDepotenziamento(piDepotenziamento, piTimeLength);
    }
    /// <summary>
    /// Asks every other client to apply the depotenziamento to its own player, using the same
    /// piTimeLength.
    /// </summary>
    public void SendSetOtherDepotenziamento(int piDepotenziamento,float piTimeLength) {
        if ((ph == null)||(pioggiaemitter==null)) {
            ImpostaComponenti();
        }
        ph.RPC("SetOtherDepotenziamento", PhotonTargets.Others, piDepotenziamento, piTimeLength);
    }
    /// <summary>
    /// Switches the local player to a depotenziamento and starts its timer, both on this object and
    /// in CurrentGameInfo. If IMBUTO was active, it plays the minimize burst when leaving it. Every
    /// case first restores the defaults (speed 1, rain and snow off, enemy range 1, normal size,
    /// jumping allowed, light on at night) and then applies its own effect. Update calls this with
    /// DISABLE when time runs out.
    /// </summary>
    public void SetDepotenziamento(int piDepotenziamento,float piTimeLength) {
        if ((ph == null) || (pioggiaemitter == null)) {
            ImpostaComponenti();
        }
        if(CurrentDepotenziamento==NetworkGameController.DEPOTENZIAMENTO_IMBUTO){
            Minimize();
        }
        CurrentDepotenziamento = piDepotenziamento;
        NetworkGameController.CurrentGameInfo.currentdepotenziamentotimelenght = piTimeLength;
        NetworkGameController.CurrentGameInfo.currentdepotenziamento = piDepotenziamento;
        LastTimeDepotenziamento = Time.time;
        NetworkGameController.CurrentGameInfo.lasttimedepotenziamento = LastTimeDepotenziamento;
        int k = 0;
        switch (piDepotenziamento) {
            case NetworkGameController.DEPOTENZIAMENTO_DISABLE:
                ExternalSpeedForce = 1f;
                // PhotonTargets.All also runs the RPC on this client, so the particle change
                // appears locally and remotely.
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                // Sent only to the master client, whose ProximityController.CurrentWatchRange sets
                // how far enemies watch.
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                LocalCanJump = true;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                break;
            case NetworkGameController.DEPOTENZIAMENTO_SLOWDOWNPLAYER:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                LocalCanJump = true;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                // This overrides the 1 set at the start of the case, so the character moves at
                // half speed.
                ExternalSpeedForce = 0.5f;
                break;
            case NetworkGameController.DEPOTENZIAMENTO_CIUCCIO:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                LocalCanJump = true;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                break;
            case NetworkGameController.DEPOTENZIAMENTO_DONUT:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                LocalCanJump = true;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                break;
            case NetworkGameController.DEPOTENZIAMENTO_RAIN:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, true);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                LocalCanJump = true;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                break;
            case NetworkGameController.DEPOTENZIAMENTO_SNOW:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, true);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                LocalCanJump = true;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                break;
            // Besides the defaults, it spawns DEPOTENZIAMENTO_FUNGO_MACCHIE_COUNT overlay objects
            // under "GUIGame", each with its own AutoDestroy, animation and alpha fade.
            case NetworkGameController.DEPOTENZIAMENTO_FUNGO:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                LocalCanJump = true;
                for (k = 0; k < NetworkGameController.DEPOTENZIAMENTO_FUNGO_MACCHIE_COUNT; k++) {
                    GameObject tgo;
                    // Prefab key "macchia" plus 1 to 4 plus "a"; the integer Random.Range excludes
                    // its upper bound of 5.
                    tgo = (GameObject)Instantiate(NetworkGameController.CurrentGameController.Specials["macchia"+UnityEngine.Random.Range(1,5).ToString()+"a"].GObject, Vector3.zero, Quaternion.identity);
                    tgo.transform.parent = GameObject.Find("GUIGame").transform;
                    // The scatter range grows with k. With k = 0 the object sits at the centre;
                    // with k = 2 on a 1000-pixel-wide screen, x falls anywhere in ±400.
                    tgo.transform.localPosition = new Vector3(UnityEngine.Random.Range(-UnityEngine.Screen.width * k * 0.2f, UnityEngine.Screen.width * k * 0.2f), UnityEngine.Random.Range(-UnityEngine.Screen.height * k * 0.2f, UnityEngine.Screen.height * k * 0.2f), 0);
                    tgo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    AutoDestroy td = tgo.GetComponent<AutoDestroy>();
                    td.enabled = true;
                    UITexture tut = tgo.GetComponent<UITexture>();
                    tut.enabled = true;
                    // The overlay is square, with a random width that is a fraction of the screen
                    // width.
                    tut.width=(int)(UnityEngine.Screen.width *UnityEngine.Random.Range(0.7f,0.4f));
                    tut.height = tut.width;
                    Animator ta = tgo.GetComponent<Animator>();
                    ta.enabled = true;
                    // Chooses animation variant 1, 2 or 3.
                    ta.SetInteger("fxtype", UnityEngine.Random.Range(1, 4));
                    AnimatedAlpha taa = tgo.GetComponent<AnimatedAlpha>();
                    // Alpha starts at 0 so that the enabled AnimatedAlpha controls how it appears.
                    taa.alpha = 0;
                    taa.enabled = true;
                    tgo.SetActive(true);
                }
                break;
            case NetworkGameController.DEPOTENZIAMENTO_POLIPO:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                LocalCanJump = true;
                // Same overlay spawning as FUNGO, with the "b" prefab variants and the POLIPO
                // count.
                for (k = 0; k < NetworkGameController.DEPOTENZIAMENTO_POLIPO_MACCHIE_COUNT; k++) {
                    GameObject tgo;
                    tgo = (GameObject)Instantiate(NetworkGameController.CurrentGameController.Specials["macchia"+UnityEngine.Random.Range(1,5).ToString()+"b"].GObject, Vector3.zero, Quaternion.identity);
                    tgo.transform.parent = GameObject.Find("GUIGame").transform;
                    tgo.transform.localPosition = new Vector3(UnityEngine.Random.Range(-UnityEngine.Screen.width * k * 0.2f, UnityEngine.Screen.width * k * 0.2f), UnityEngine.Random.Range(-UnityEngine.Screen.height * k * 0.2f, UnityEngine.Screen.height * k * 0.2f), 0);
                    tgo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    AutoDestroy td = tgo.GetComponent<AutoDestroy>();
                    td.enabled = true;
                    UITexture tut = tgo.GetComponent<UITexture>();
                    tut.enabled = true;
                    tut.width = (int)(UnityEngine.Screen.width * UnityEngine.Random.Range(0.7f, 0.4f));
                    tut.height = tut.width;
                    Animator ta = tgo.GetComponent<Animator>();
                    ta.enabled = true;
                    ta.SetInteger("fxtype", UnityEngine.Random.Range(1, 4));
                    AnimatedAlpha taa = tgo.GetComponent<AnimatedAlpha>();
                    taa.alpha = 0;
                    taa.enabled = true;
                    tgo.SetActive(true);
                }
                break;
            case NetworkGameController.DEPOTENZIAMENTO_PEPERONCINO:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                // Sends a watch range of 5 to the master instead of 1.
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 5f);
                LocalCanJump = true;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                break;
            case NetworkGameController.DEPOTENZIAMENTO_COLLA:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                // Only COLLA clears LocalCanJump, so jump presses are ignored until another
                // depotenziamento or the timeout restores it.
                LocalCanJump = false;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                break;
            case NetworkGameController.DEPOTENZIAMENTO_LUNA:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, NormalSize);
                LocalCanJump = true;
                // Turns the light off whether or not it is day; the other cases only turn it on,
                // and only at night.
                NetworkGameController.CurrentGameController.SetLight(false);
                break;
            case NetworkGameController.DEPOTENZIAMENTO_IMBUTO:
                ExternalSpeedForce = 1f;
                ph.RPC("SetPioggia", PhotonTargets.All, false);
                ph.RPC("SetNeve", PhotonTargets.All, false);
                ph.RPC("SetEnemyRange", PhotonTargets.MasterClient, 1f);
                LocalCanJump = true;
                if (!NetworkGameController.CurrentGameController.IsDay) {
                    NetworkGameController.CurrentGameController.SetLight(true);
                }
                // The minimize particle burst plays locally before the scale shrinks on all
                // clients.
                Minimize();
                ph.RPC("SetCamaleonteSize", PhotonTargets.All, SmallSize);
                break;
        }
    }
    /// <summary>
    /// RPC target run on the master client; it writes the watch range ProximityController reads
    /// through its type.
    /// </summary>
    [PunRPC]
    void SetEnemyRange(float piMultiplyRange) {
        ProximityController.CurrentWatchRange = piMultiplyRange;
    }
    /// <summary>
    /// RPC target. It starts or stops the "pioggia" particle system, resolving components first if
    /// needed.
    /// </summary>
    [PunRPC]
    public void SetPioggia(bool piFlag) {
        if ((pioggiaemitter == null)) {
            ImpostaComponenti();
        }
        if (piFlag) {
            pioggiaemitter.Play();
        }
        else {
            pioggiaemitter.Stop();
        }
    }
    /// <summary>
    /// RPC target. It starts or stops the "neve" particle system, resolving components first if
    /// needed.
    /// </summary>
    [PunRPC]
    public void SetNeve(bool piFlag) {
        if ((neveemitter == null)) {
            ImpostaComponenti();
        }
        if (piFlag) {
            neveemitter.Play();
        }
        else {
            neveemitter.Stop();
        }
    }
    #endregion
    #region ALTRO
    /// <summary>
    /// Only records the mode; Update sees that it differs from OldCameraMode and starts the
    /// transition.
    /// </summary>
    public void ChangeCameraMode(int piNewMode) {
        CameraMode = piNewMode;
    }
    #endregion

    /// <summary>
    /// Caches components, child emitters and the NGUI overlay widgets found by fixed scene paths,
    /// then chooses touch or button input. It also resets the camera to the short view and clears
    /// IsDead. Start calls it, and other methods call it again when a reference is null, which
    /// repeats the camera and input setup.
    /// </summary>
    private void ImpostaComponenti() {
        #region ASSEGNAMENTO COMPONENTI
        cc = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        ph = GetComponent<PhotonView>();
        firecontroller = gameObject.transform.FindChild("sparo").gameObject.GetComponent<SparoController>();
        fireemitter = gameObject.transform.FindChild("sparo").gameObject.GetComponent<ParticleSystem>();
        tfireemitter = gameObject.transform.FindChild("sparo").transform;
        groundemitter = gameObject.transform.FindChild("sbuffocaduta").gameObject.GetComponent<ParticleSystem>();
        sgommataemitter = gameObject.transform.FindChild("sgommata").gameObject.GetComponent<ParticleSystem>();
        minimizeemitter = gameObject.transform.FindChild("minimize").gameObject.GetComponent<ParticleSystem>();
        pioggiaemitter = gameObject.transform.FindChild("pioggia").gameObject.GetComponent<ParticleSystem>();
        neveemitter = gameObject.transform.FindChild("neve").gameObject.GetComponent<ParticleSystem>();
        JumpIndicator = gameObject.transform.FindChild("area");
        // The ray directions are fixed here; their origins are moved to the current position every
        // time they are cast.
        LandingRay = new Ray(transform.position, Vector3.down);
        HeadRay = new Ray(LandingRay.origin + Vector3.up * CAMALEONTEHEIGTH, Vector3.up);
        JumpIndicatorRay = new Ray(transform.position, Vector3.down);
        blinker = GetComponent<BlinkController>();
        CameraY = ShortViewCameraY;
        CameraZ = ShortViewCameraZ;
        CameraMode = SHORT_VIEW_MODE;
        OldCameraMode = CameraMode;
        IsAnimatingCamera = false;
        // With the timer at -20, elapsed time is already past 3.5 s, so no transition runs until
        // the mode changes.
        CurrentCameraAnimationTimer = ZOOMOUT_CAMERA_TIME;
        tjbase = GameObject.Find("GUIGame/frmGame/jbase").transform;
        tjknob = GameObject.Find("GUIGame/frmGame/jknob").transform;
        tjfireup = GameObject.Find("GUIGame/frmGame/jfireup").transform;
        tjfiredown = GameObject.Find("GUIGame/frmGame/jfiredown").transform;
        tjjumpup = GameObject.Find("GUIGame/frmGame/jjumpup").transform;
        tjjumpdown = GameObject.Find("GUIGame/frmGame/jjumpdown").transform;
        jbase = GameObject.Find("GUIGame/frmGame/jbase").GetComponent<UITexture>();
        jknob = GameObject.Find("GUIGame/frmGame/jknob").GetComponent<UITexture>();
        jfireup = GameObject.Find("GUIGame/frmGame/jfireup").GetComponent<UITexture>();
        jfiredown = GameObject.Find("GUIGame/frmGame/jfiredown").GetComponent<UITexture>();
        jjumpup = GameObject.Find("GUIGame/frmGame/jjumpup").GetComponent<UITexture>();
        jjumpdown = GameObject.Find("GUIGame/frmGame/jjumpdown").GetComponent<UITexture>();
        #endregion
        #region CONTROLLER
        // A connected joystick counts only on mobile. Desktop always uses the input axes and
        // buttons.
        string[] pads = Input.GetJoystickNames();
        if (pads.Length > 0 && MyNetworkManager.IsMobilePlatform()) {
            MobileJoypad = true;
            if (NetworkGameController.CurrentGameController.CurrentJoypad.invertbuttons == 1) {
                K_FIRE = "Jump";
                K_JUMP = "Fire1";
            }
        }
        // The overlay is hidden unless on mobile with no joystick. In touch mode only the idle
        // fire and jump buttons show, and the stick appears where a finger lands.
        if ((!MyNetworkManager.IsMobilePlatform()) || (MobileJoypad)) {
            jbase.enabled = false;
            jknob.enabled = false;
            jfireup.enabled = false;
            jfiredown.enabled = false;
            jjumpup.enabled = false;
            jjumpdown.enabled = false;
        }
        else {
            jbase.enabled = false;
            jknob.enabled = false;
            jfireup.enabled = true;
            jfiredown.enabled = false;
            jjumpup.enabled = true;
            jjumpdown.enabled = false;
            SetJoypadTexture();
        }
        // Arms the fire one-shot. The first Update clears it, and it fires nothing because
        // touchfireflag is still false.
        touchleavefire = true;
        #endregion
        IsDead = false;
    }
    /// <summary>
    /// Lays out the overlay from CurrentGameController.CurrentJoypad. The knob starts "sensibility"
    /// units to the right of the base, the up and down widgets share a position, base and knob use
    /// sizeknob, and buttons use sizebutton.
    /// </summary>
    public void SetJoypadTexture() {
        tjbase.localPosition = new Vector3(NetworkGameController.CurrentGameController.CurrentJoypad.xknob, NetworkGameController.CurrentGameController.CurrentJoypad.yknob, 0);
        tjknob.localPosition = new Vector3(NetworkGameController.CurrentGameController.CurrentJoypad.xknob + NetworkGameController.CurrentGameController.CurrentJoypad.sensibility, NetworkGameController.CurrentGameController.CurrentJoypad.yknob, 0);
        tjfireup.localPosition = new Vector3(NetworkGameController.CurrentGameController.CurrentJoypad.xfire, NetworkGameController.CurrentGameController.CurrentJoypad.yfire, 0);
        tjfiredown.localPosition = new Vector3(NetworkGameController.CurrentGameController.CurrentJoypad.xfire, NetworkGameController.CurrentGameController.CurrentJoypad.yfire, 0);
        tjjumpup.localPosition = new Vector3(NetworkGameController.CurrentGameController.CurrentJoypad.xjump, NetworkGameController.CurrentGameController.CurrentJoypad.yjump, 0);
        tjjumpdown.localPosition = new Vector3(NetworkGameController.CurrentGameController.CurrentJoypad.xjump, NetworkGameController.CurrentGameController.CurrentJoypad.yjump, 0);
        tjbase.localScale = Vector3.one;
        tjknob.localScale = Vector3.one;
        tjfireup.localScale = Vector3.one;
        tjfiredown.localScale = Vector3.one;
        tjjumpup.localScale = Vector3.one;
        tjjumpdown.localScale = Vector3.one;
        jbase.width = NetworkGameController.CurrentGameController.CurrentJoypad.sizeknob;
        jbase.height = NetworkGameController.CurrentGameController.CurrentJoypad.sizeknob;
        jknob.width = NetworkGameController.CurrentGameController.CurrentJoypad.sizeknob;
        jknob.height = NetworkGameController.CurrentGameController.CurrentJoypad.sizeknob;
        jfireup.width = NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton;
        jfireup.height = NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton;
        jfiredown.width = NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton;
        jfiredown.height = NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton;
        jjumpup.width = NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton;
        jjumpup.height = NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton;
        jjumpdown.width = NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton;
        jjumpdown.height = NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton;
    }
    /// <summary>
    /// Components must be resolved before ResetIdle, which reads the Animator.
    /// </summary>
    void Start() {
        ImpostaComponenti();
        ResetIdle();
    }
    /// <summary>
    /// Restarts the long-idle countdown and lowers the "longidle" flag only if it is raised.
    /// </summary>
    public void ResetIdle() {
        LastMove = Time.time;
        FlagLongIdle = false;
        if (anim.GetBool("longidle")) {
            anim.SetBool("longidle", false);
        }
    }
    /// <summary>
    /// Returns the direction of (x, y) in degrees from 0 up to 360, computed from the quadrant and
    /// the ratio |y| / length. Examples: (1,1) gives asin(0.707) = 45; (-1,1) gives acos(0.707) +
    /// 90 = 135; (1,-1) gives 45 + 270 = 315. Points on an axis map to 0, 90, 180 or 270, and (0,0)
    /// gives 0.
    /// </summary>
    private float GetAngle(float x, float y) {
        float ret = 0;
        float diag = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));
        if (x > 0 && y > 0)
            return Mathf.Asin(Mathf.Abs(y) / diag) * 180 / Mathf.PI + ret;
        if (x < 0 && y > 0)
            return Mathf.Acos(Mathf.Abs(y) / diag) * 180 / Mathf.PI + 90f + ret;
        if (x < 0 && y < 0)
            return Mathf.Asin(Mathf.Abs(y) / diag) * 180 / Mathf.PI + 180f + ret;
        if (x > 0 && y < 0)
            return Mathf.Acos(Mathf.Abs(y) / diag) * 180 / Mathf.PI + 270f + ret;
        if (x == 0 && y == 0)
            return 0f + ret;
        if (x > 0 && y == 0)
            return 0f + ret;
        if (x == 0 && y > 0)
            return 90f + ret;
        if (x < 0 && y == 0)
            return 180f + ret;
        if (x == 0 && y < 0)
            return 270f + ret;
        return ret;
    }
    /// <summary>
    /// Disables controls and zeroes the walk animation; controls stay off until the shield timeline
    /// re-enables them.
    /// </summary>
    public void StopWalk() {
        ControlEnable = false;
        anim.SetFloat("speed", 0f);
    }
    /// <summary>
    /// Called externally to make the character start falling when no ground ray hits.
    /// </summary>
    public void NoFloorUnderCiap() {
        if (!IsOnTheGround()) {
            IsFlying = true;
            anim.SetBool("flying", true);
        }
    }
    /// <summary>
    /// Each frame runs, in order: camera zoom, depotenziamento expiry, shield or damage-area
    /// handling, input, then either a controls-disabled fall or full steering, shooting and
    /// jumping. It finishes with a single CharacterController.Move, the landing indicator and the
    /// camera placement.
    /// </summary>
    private void Update() {
        #region GESTIONE CAMERA
        // A mode change during a running transition makes the new transition last only as long as
        // the old one had run, so reversing takes the same time. For example, switching back after
        // 1 s of a 3.5 s zoom gives a 1 s return that starts from the current offsets.
        if ((CameraMode != OldCameraMode)) {
            if ((Time.time - CameraAnimationTimer) < CurrentCameraAnimationTimer) {
                CurrentCameraAnimationTimer = Time.time - CameraAnimationTimer;
            }
            else {
                CurrentCameraAnimationTimer = ZOOMOUT_CAMERA_TIME;
            }
            CameraAnimationTimer = Time.time;
            CurrentViewCameraY = CameraY;
            CurrentViewCameraZ = CameraZ;
            IsAnimatingCamera = true;
        }
        if ((Time.time - CameraAnimationTimer) < CurrentCameraAnimationTimer) {
            // Fraction 0..1 of the transition elapsed, used as the lerp factor.
            float templerp = (Time.time - CameraAnimationTimer) / CurrentCameraAnimationTimer;
            if (CameraMode == SHORT_VIEW_MODE) {
                CameraY = Mathf.Lerp(CurrentViewCameraY,ShortViewCameraY, templerp);
                CameraZ = Mathf.Lerp(CurrentViewCameraZ, ShortViewCameraZ, templerp); ;
            }
            else {
                CameraY = Mathf.Lerp(CurrentViewCameraY, LongViewCameraY, templerp); ;
                CameraZ = Mathf.Lerp(CurrentViewCameraZ, LongViewCameraZ, templerp); ;
            } 
           
        }
        else {
            // Snaps exactly to the target offsets once, because the last lerp frame can stop short
            // of them.
            if (IsAnimatingCamera) {
                if (CameraMode == SHORT_VIEW_MODE) {
                    CameraY = ShortViewCameraY;
                    CameraZ = ShortViewCameraZ;
                }
                else {
                    CameraY = LongViewCameraY;
                    CameraZ = LongViewCameraZ;
                }
                IsAnimatingCamera = false;
            }
        }
        #endregion
        // The duration comes from CurrentGameInfo.currentdepotenziamentotimelenght, which
        // SetDepotenziamento wrote when the effect began.
        if (CurrentDepotenziamento != NetworkGameController.DEPOTENZIAMENTO_DISABLE) {
            if (Time.time - LastTimeDepotenziamento > (NetworkGameController.CurrentGameInfo.currentdepotenziamentotimelenght)) {
                SetDepotenziamento(NetworkGameController.DEPOTENZIAMENTO_DISABLE, NetworkGameController.DEPOTENZIAMENTO_DEFAULT_TIME);
            }
        }
        #region CAMALEONTE IS DAMAGED
        // The shield branch makes the damage-area check below run only when no shield is up.
        if (ShieldActive) {
            if (Time.time - TimeShield > DAMAGETIME) {
                anim.SetBool("damage", false);                
            }
            if (Time.time - TimeShield > RECOVERYTIME) {
                ControlEnable = true;
            }
            if (Time.time - TimeShield > SHIELDMAXTIME) {
                DisattivaShield();
            }
        }
        #endregion
        #region DEPOTENZIAMENTO SPECIALE
        else if (InsideDamageArea && !anim.GetBool("death")) {
            ControlEnable = false;
            Damage(false);
        }
        #endregion
        // Touch mode. Every touch is handled by phase, and finger ids tie each control to the
        // finger that started it.
        if ((MyNetworkManager.IsMobilePlatform())&&(!MobileJoypad)&&(!adinprogress)) {
            foreach (Touch ttouch in Input.touches) {

                temptouchpos = BubbleUtility.TouchToNGUI(ttouch.position);
                if (ttouch.phase == TouchPhase.Began) {
                    bool tfound = false;
                    #region BUTTON
                    // Hit test against a square of side sizebutton centred on the fire button.
                    // With sizebutton 100 the touch must lie within ±50 on both axes.
                    if (temptouchpos.x >= jfireup.transform.localPosition.x - (int)(NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton * 0.5f)) {
                        if (temptouchpos.x <= jfireup.transform.localPosition.x + (int)(NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton * 0.5f)) {
                            if (temptouchpos.y >= jfireup.transform.localPosition.y - (int)(NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton * 0.5f)) {
                                if (temptouchpos.y <= jfireup.transform.localPosition.y + (int)(NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton * 0.5f)) {
                                    // A second finger on a button that is already held is ignored.
                                    if (touchindexfire == -1) {
                                        touchindexfire = ttouch.fingerId;
                                        touchfireflag = true;
                                        touchleavefire = true;
                                        jfireup.enabled = false;
                                        jfiredown.enabled = true;
                                        tfound = true;
                                    }

                                }
                            }
                        }
                    }
                    // A touch already claimed by fire is not also tested against jump.
                    if (!tfound) {
                        if (temptouchpos.x >= jjumpup.transform.localPosition.x - (int)(NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton * 0.5f)) {
                            if (temptouchpos.x <= jjumpup.transform.localPosition.x + (int)(NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton * 0.5f)) {
                                if (temptouchpos.y >= jjumpup.transform.localPosition.y - (int)(NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton * 0.5f)) {
                                    if (temptouchpos.y <= jjumpup.transform.localPosition.y + (int)(NetworkGameController.CurrentGameController.CurrentJoypad.sizebutton * 0.5f)) {
                                        if (touchindexjump == -1) {
                                            touchindexjump = ttouch.fingerId;
                                            touchjumpflag = true;
                                            touchleavejump = true;
                                            jjumpup.enabled = false;
                                            jjumpdown.enabled = true;
                                        }

                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    // Touches left of -sizeknob in NGUI x claim the stick. The base and knob are
                    // drawn under the finger, and the stick starts centred.
                    if (temptouchpos.x < -NetworkGameController.CurrentGameController.CurrentJoypad.sizeknob) {
                        if (touchindexknob == -1) {
                            touchindexknob = ttouch.fingerId;
                            startknobpos = temptouchpos;
                            tjbase.localPosition = new Vector3(temptouchpos.x, temptouchpos.y, 0);
                            tjknob.localPosition = new Vector3(temptouchpos.x, temptouchpos.y, 0);
                            jbase.enabled = true;
                            jknob.enabled = true;
                            h = 0f;
                            v = 0f;
                        }

                    }
                }
                else if (ttouch.phase == TouchPhase.Moved) {
                    // Sliding the finger that holds fire clears touchfireflag; the jump finger is
                    // handled the same way.
                    if (ttouch.fingerId == touchindexfire) {
                        touchfireflag = false;
                    }
                    else if (ttouch.fingerId == touchindexjump) {
                        touchjumpflag = false;
                    }
                    else if (ttouch.fingerId == touchindexknob) {
                        // Deflection is clamped to "sensibility" pixels along its own direction,
                        // then normalised. With sensibility 100, a drag of (150, 0) gives h = 1
                        // and v = 0, and a drag of (30, 40) gives h = 0.3 and v = 0.4.
                        dxtouch = (int)(temptouchpos.x - startknobpos.x);
                        dytouch = (int)(temptouchpos.y - startknobpos.y);
                        touchdiagonale = Mathf.Sqrt(dxtouch * dxtouch + dytouch * dytouch);
                        if (touchdiagonale > NetworkGameController.CurrentGameController.CurrentJoypad.sensibility) {
                            touchdiagonale = NetworkGameController.CurrentGameController.CurrentJoypad.sensibility;
                        }
                        touchangolo = GetAngle(dxtouch, dytouch);
                        dxtouch = (int)(touchdiagonale * Mathf.Cos(touchangolo * Mathf.PI / 180));
                        dytouch = (int)(touchdiagonale * Mathf.Sin(touchangolo * Mathf.PI / 180));
                        h = ((float)dxtouch) / ((float)NetworkGameController.CurrentGameController.CurrentJoypad.sensibility);
                        v = ((float)dytouch) / ((float)NetworkGameController.CurrentGameController.CurrentJoypad.sensibility);
                        tjknob.localPosition = new Vector3(startknobpos.x + dxtouch, startknobpos.y + dytouch, 0);
                    }
                }
                else if (ttouch.phase == TouchPhase.Ended || ttouch.phase == TouchPhase.Canceled) {

                    // Lifting a finger frees its control, restores the idle widget and, for the
                    // stick, zeroes the input.
                    if (ttouch.fingerId == touchindexfire) {
                        touchfireflag = false;
                        touchindexfire = -1;
                        jfireup.enabled = true;
                        jfiredown.enabled = false;
                    }
                    else if (ttouch.fingerId == touchindexjump) {
                        touchjumpflag = false;
                        touchindexjump = -1;
                        jjumpup.enabled = true;
                        jjumpdown.enabled = false;
                    }
                    else if (ttouch.fingerId == touchindexknob) {
                        h = 0f;
                        v = 0f;
                        touchindexknob = -1;
                        jbase.enabled = false;
                        jknob.enabled = false;
                    }
                }
            }
        }
        else {
            // Button and axis mode reads Unity's named axes every frame.
            v = Input.GetAxis("Vertical");
            h = Input.GetAxis("Horizontal");
        }
        #region CAMALEONTE FALLING DOWN
        // With controls off, there is only the downward push, the external force and camera
        // following. OldCameraMode is still updated so a mode change is not detected twice.
        if (!ControlEnable) {
            hfix = 0f;
            vfix = 0f;
            VerticalForce = (Vector3.down * GForce) * Time.deltaTime;
            cc.Move(VerticalForce + ExternalForce * Time.deltaTime);
            MoveJumpIndicator();
            CurrentCamera.position = transform.position + new Vector3(CameraX, CameraY, CameraZ);
            CurrentListener.position = transform.position + new Vector3(CameraX, ShortViewCameraY, ShortViewCameraZ); ;
            OldCameraMode = CameraMode;
            return;
        }
        #endregion
        // hfix and vfix are 1 here, so this scaling leaves h and v unchanged.
        hfix = 1f;
        vfix = 1f;
        h = h * hfix;
        v = v * vfix;
        Angolo = GetAngle(h, v);
        if (OldAngolo == -1f) {
            DiffAngolo = 0;
        }
        else DiffAngolo = Mathf.Abs(Angolo - OldAngolo);
        // The magnitude is clamped to AnimationSpeedLimit and inputs under 0.2 are zeroed before
        // ExternalSpeedForce is applied. At half speed an input of 0.3 becomes 0.15, which still
        // moves the character but is below the turning threshold.
        float speed=Mathf.Sqrt(v * v + h * h);
        if (speed > AnimationSpeedLimit) {
            speed = AnimationSpeedLimit;
        }
        if (speed < LOCOMOTION_LIMIT) {
            speed = 0f;
        }
        speed *= ExternalSpeedForce;
        #region CAMALEONTE ANGOLO
        if (speed > LOCOMOTION_LIMIT) {
            ResetIdle();
            // Each frame the rotation moves halfway from the last rotation toward the input
            // direction, which smooths the turn.
            OldLookRotation = Quaternion.LookRotation(new Vector3(h, 0f, v));
            transform.rotation = Quaternion.Lerp(OldRotation, OldLookRotation, 0.5f);
            // A heading change between 150 and 200 degrees while grounded counts as a sharp
            // reversal and plays the Sgommata burst.
            if ((DiffAngolo > 150) && (DiffAngolo < 200)) {
                if ((!IsFlying) && (!IsJumping)) {
                    Sgommata();
                }
            }
            OldAngolo = Angolo;
        }
        OldRotation = transform.rotation;
        //if mounted on platform the rotation of the platform remains the same
        if (LastMountedPlatformId != string.Empty) {
            // Overrides the inherited platform rotation with the last input direction in world
            // space.
            transform.rotation = OldLookRotation;
        }
        #endregion
        #region compute the movement with rotation
        // Moves along the facing direction, at up to 12 units per second times speed.
        MoveDirection = transform.TransformDirection(Vector3.forward) * MaxSpeed * speed;
        if (anim == null) {
            anim = GetComponent<Animator>();
        }
        anim.SetFloat("speed", speed);
        #endregion
        #region CAMALEONTE SPARO
        // Touch fire is true for one frame per press, because touchleavefire is consumed here.
        if ((MyNetworkManager.IsMobilePlatform()) && (!MobileJoypad)) {
                sparo = touchfireflag && touchleavefire;
                if (touchleavefire) {
                    touchleavefire = false;
                }
        }
        else {
            sparo = Input.GetButtonDown(K_FIRE);
        }
        if (sparo) {
            // Presses within CoolDown seconds of the last shot are ignored, although they still
            // reset the idle timer.
            if (Time.time - LastCoolDown > CoolDown) {
                float tupsidedown = 0f;
                // Under IMBUTO, shots pitch 15 degrees up.
                if (CurrentDepotenziamento == NetworkGameController.DEPOTENZIAMENTO_IMBUTO) {
                    tupsidedown = -15f;
                }
                // DONUT fires a single shot at a random backward angle with FART_SOUND and costs
                // points. The local Spara runs first so FireGlobalPosition and FireGlobalRotation
                // are filled before they are sent.
                if (CurrentDepotenziamento == NetworkGameController.DEPOTENZIAMENTO_DONUT) {
                        float tdirection = fartdirection[UnityEngine.Random.Range(0, fartdirection.Length)];
                            Spara(tupsidedown,tdirection, FART_SOUND, canfireduringjump, true,true,Vector3.zero,Quaternion.identity);
                        NetworkGameController.CurrentGameController.SetNewScore(BUBBLESHOTPOINTS * -NetworkGameController.CurrentGameInfo.bubblepointmultiplier);
                        ph.RPC("Spara", PhotonTargets.Others, tupsidedown,tdirection, FART_SOUND, canfireduringjump, true,false,FireGlobalPosition,FireGlobalRotation);

                        // Each shot fired while the bubble colour isn't white counts down
                        // bubblecounter. At 0, colour, counter and multiplier return to white, -1
                        // and 1 on all clients.
                        if (NetworkGameController.CurrentGameInfo.bubblecolor != NetworkGameController.COLOR_WHITE) {
                            NetworkGameController.CurrentGameInfo.bubblecounter -= 1;
                            if (NetworkGameController.CurrentGameInfo.bubblecounter == 0) {
                                NetworkGameController.CurrentGameInfo.bubblecolor = NetworkGameController.COLOR_WHITE;
                                NetworkGameController.CurrentGameInfo.bubblecounter = -1;
                                NetworkGameController.CurrentGameInfo.bubblepointmultiplier = 1;
                                SendChangeBubbleColor(NetworkGameController.COLOR_WHITE);
                            }
                        }
                        LastCoolDown = Time.time;
                }
                else if(CurrentDepotenziamento==NetworkGameController.DEPOTENZIAMENTO_CIUCCIO) {
                        // CIUCCIO emits no bubble: it plays the Rutto sound and animation locally
                        // and remotely, and costs points.
                        Rutto(canfireduringjump);
                        NetworkGameController.CurrentGameController.SetNewScore(BUBBLESHOTPOINTS * -NetworkGameController.CurrentGameInfo.bubblepointmultiplier);
                        ph.RPC("Rutto", PhotonTargets.Others, canfireduringjump);

                    LastCoolDown = Time.time;
                }
                else {
                    // Fires one shot per angle in FireDirections[powerup]. Only the first plays
                    // BUBBLE_SOUND, and the rest pass -1. Each shot adds points and counts down
                    // the colour, so power-up 3 scores 5 × multiplier and uses 5 charges.
                    int TempSound = BUBBLE_SOUND;
                    int tj = 0;
                    foreach (float td in FireDirections[NetworkGameController.CurrentGameInfo.powerup]) {
                        if(tj>0){
                            TempSound = -1;
                        }
                        Spara(tupsidedown, td, TempSound, canfireduringjump,false,true,Vector3.zero,Quaternion.identity);
                        NetworkGameController.CurrentGameController.SetNewScore(BUBBLESHOTPOINTS * NetworkGameController.CurrentGameInfo.bubblepointmultiplier);
                        ph.RPC("Spara", PhotonTargets.Others, tupsidedown, td, TempSound, canfireduringjump,false,false,FireGlobalPosition,FireGlobalRotation);
                        if (NetworkGameController.CurrentGameInfo.bubblecolor != NetworkGameController.COLOR_WHITE) {
                            NetworkGameController.CurrentGameInfo.bubblecounter -= 1;
                            if (NetworkGameController.CurrentGameInfo.bubblecounter == 0) {
                                NetworkGameController.CurrentGameInfo.bubblecolor = NetworkGameController.COLOR_WHITE;
                                NetworkGameController.CurrentGameInfo.bubblecounter = -1;
                                NetworkGameController.CurrentGameInfo.bubblepointmultiplier = 1;
                                SendChangeBubbleColor(NetworkGameController.COLOR_WHITE);
                            }
                        }
                        LastCoolDown = Time.time;
                        TempSound = BUBBLE_SOUND;
                        tj++;
                    }
                    
                }
            }
            ResetIdle();
        }
        #endregion
        #region CAMALEONTE SALTO
        #region TOUCH JUMP
        // Touch jump is true for one frame per press, like touch fire.
        if ((MyNetworkManager.IsMobilePlatform())&&(!MobileJoypad)) {
                jumpbuttondown = touchjumpflag && touchleavejump;
                if (touchleavejump) {
                    touchleavejump = false;
                }
        }
        else {
            jumpbuttondown = Input.GetButtonDown(K_JUMP);
        }
        // Jump presses count only while both GlobalCanJump and LocalCanJump allow it.
        jumpbuttondown = jumpbuttondown && GlobalCanJump && LocalCanJump;
        if (jumpbuttondown && !IsJumping && !IsFlying) {
            ResetIdle();
            InsideDamageArea = false;
            cc.enabled = false;//evita impatti sotto
            // After a 0.4 lift, the ground lies 0.4 below the feet, out of reach of the 0.1-below
            // ground rays, so the start of the jump isn't read as landed.
            transform.Translate(0, 0.4f, 0);
            cc.enabled = true;
            anim.SetBool("jump", true);
            // A scaled-down character, with JumpMultiplicator other than 1, uses the alternate
            // jump sound.
            if (JumpMultiplicator == 1f) {
                SaltoSound.Play();
            }
            else {
                SaltoImbutoSound.Play();
            }
            StartJumpTime = Time.time;
            IsJumping = true;
            LastJumpPosition = 0;
            FlagFallingDown = false;
            FlagCraniata = false;
            IsFlying = false;
            //detach platform when jumping
            if (transform.parent != null) {
                transform.parent = null;
                LastMountedPlatformId = string.Empty;
            }
        }
        // Only checks the head while still rising; a hit there shortens the arc below.
        if ((!FlagFallingDown) && (IsJumping)) {
            if (IsCraniataSarda()) {
                FlagCraniata = true;
                IsFlying = false;
            }
        }
        bool TempIsOnTheGround = false;
        // The jump ends after JUMPTIME whether or not there is ground. Without ground it turns
        // into a fall; with ground it plays the landing puff unless the collider hit is tagged
        // deadplane, enemy or enemyarea.
        if (((Time.time - StartJumpTime) >= JUMPTIME) && (IsJumping)) {
            if (!IsOnTheGround()) {
                IsFlying = true;
                anim.SetBool("flying", true);
            }
            IsJumping = false;
            canfireduringjump = 0;
            anim.SetBool("jump", false);
            FlagFallingDown = false;
            SkipCraniata = 0f;
            FlagCraniata = false;
            TempIsOnTheGround = true;
            if (!IsFlying) {
                bool FlagStandardLanding = true;
                // Hit holds the result of the last ray cast, which is the IsOnTheGround call just
                // made.
                if (Hit.collider != null) {
                    if ((Hit.collider.CompareTag("deadplane"))||(Hit.collider.CompareTag("enemy"))||(Hit.collider.CompareTag("enemyarea"))) {
                        FlagStandardLanding = false;
                    }
                }
                if (FlagStandardLanding) {
                    SbuffoSalto();
                }
            }
        }
        // Early landing: once the arc is descending, ground contact ends the jump before JUMPTIME.
        if (FlagFallingDown && IsOnTheGround()) {
            if (!IsOnTheGround()) {
                IsFlying = true;
                anim.SetBool("flying", true);
            }
            canfireduringjump = 0;
            IsJumping = false;
            anim.SetBool("jump", false);
            FlagFallingDown = false;
            SkipCraniata = 0f;
            FlagCraniata = false;
            TempIsOnTheGround = true;
            if (!IsFlying) {
                bool FlagStandardLanding = true;
                if (Hit.collider != null) {
                    if ((Hit.collider.CompareTag("deadplane")) || (Hit.collider.CompareTag("enemy")) || (Hit.collider.CompareTag("enemyarea"))) {
                        FlagStandardLanding = false;
                    }
                }
                if (FlagStandardLanding) {
                    SbuffoSalto();
                }
            }
        }
        // Outside a jump, applies the constant downward push and switches between flying and
        // landed. Landing plays the puff unless the surface tag is deadplane, enemy or enemyarea.
        if (!IsJumping) {
            VerticalForce = (Vector3.down * GForce) * Time.deltaTime;
            // TempIsOnTheGround stops a jump that ended this frame from being flagged as flying a
            // second time.
            if ((!IsOnTheGround() && (!TempIsOnTheGround) && (!IsFlying))) {
                IsFlying = true;
                anim.SetBool("flying", true);
            }
            if (IsOnTheGround() && IsFlying) {
                canfireduringjump = 0;
                IsFlying = false;
                anim.SetBool("flying", false);
                bool FlagStandardLanding = true;
                if (Hit.collider != null) {
                    if ((Hit.collider.CompareTag("deadplane")) || (Hit.collider.CompareTag("enemy")) || (Hit.collider.CompareTag("enemyarea"))) {
                        FlagStandardLanding = false;
                    }
                }
                if (FlagStandardLanding) {
                    SbuffoSalto();
                }
            }
        }
        else {
            // Phase in degrees, from 0 at the start to 180 at JUMPTIME. The 75 to 105 degree
            // window, about 0.47 s to 0.66 s, sets canfireduringjump to 2.
            float tjump = (Time.time - StartJumpTime) / JUMPTIME * 180f;
            tjumptimeincastro = tjump;
            if (tjump > 75 && tjump < 105) {
                canfireduringjump = 2;
            }
            else {
                canfireduringjump = 1;
            }
            // After a head hit, the phase is moved forward. At tjump 80 the skip is 20, giving
            // phase 100, the same height as 80 but now descending. At tjump 40 the skip is 50,
            // giving phase 90.
            if (FlagCraniata && !FlagFallingDown) {
                if (tjump < 70f) {
                    SkipCraniata = 90 - tjump;
                }
                else {
                    SkipCraniata = (90 - tjump) * 2;
                }
            }
            if ((tjump + SkipCraniata) > 90f) {
                FlagFallingDown = true;
            }
            // Height is sin(phase) × 9 × JumpMultiplicator, 9 at the peak for normal size. The
            // per-frame difference is a displacement, so it isn't scaled by deltaTime.
            float templerp = Mathf.Sin((tjump + SkipCraniata) * Mathf.PI / 180) * JumpHeight * JumpMultiplicator;
            JumpForce = templerp - LastJumpPosition;
            VerticalForce = Vector3.up * JumpForce;
            LastJumpPosition = templerp;
        }
        // Raises "longidle" once after 10 s without ResetIdle.
        if (Time.time - LastMove > IDLE_LONG_TIME) {
            if (!FlagLongIdle) {
                anim.SetBool("longidle", true);
            }
            FlagLongIdle = true;
        }

        // Walking, vertical motion and external force are combined into a single Move so
        // collisions are resolved once per frame.
        cc.Move(MoveDirection * Time.deltaTime + VerticalForce + ExternalForce * Time.deltaTime);
        #endregion
        // Vertical change in local position this frame. IsOnTheGround treats a value of exactly 0
        // as standing.
        dsalto = transform.localPosition.y - oldy;
        oldy = transform.localPosition.y;
        #endregion
        #region CAMALEONTE LANDING INDICATOR
        MoveJumpIndicator();
        #endregion
        OldCameraMode = CameraMode;
        // The listener follows with the short-view offsets whatever the camera mode.
        CurrentCamera.position = transform.position + new Vector3(CameraX, CameraY, CameraZ);
        CurrentListener.position = transform.position + new Vector3(CameraX, ShortViewCameraY, ShortViewCameraZ);
    }
    private float oldy = 0f;
    private float dsalto = 0f;
    /// <summary>
    /// Casts up from head height for RayGroundHeight; a hit overwrites the shared Hit field.
    /// </summary>
    private bool IsCraniataSarda() {
        HeadRay.origin = transform.position + Vector3.up * CAMALEONTEHEIGTH;
        bool tRes=Physics.Raycast(HeadRay, out Hit, RayGroundHeight);
        return tRes;
    }
    /// <summary>
    /// Casts up to nine downward rays and stops at the first hit, which stays in Hit. It also has
    /// side effects: it parents the character to a "platform" collider, calls TouchEnemy on
    /// "bodyenemy" when unshielded, and detaches when off a platform or without ground. Update
    /// calls it several times per frame.
    /// </summary>
    private bool IsOnTheGround() {
        int i = 0;
        bool tRes = false;
        for (; i < DeltaLandingRay.Length&&(!tRes); i++) {
            LandingRay.origin = transform.position + DeltaLandingRay[i];
            tRes = Physics.Raycast(LandingRay, out Hit, RayGroundHeight);
        }
        
        //test if mounted on platform
        if (tRes) {
            bool MountedFlag = false;
            if (Hit.collider != null) {
                if (Hit.collider.CompareTag("platform")) {
                    //to maintain same rotation of the platform not rotating
                    TempPlatformId = Hit.collider.GetComponent<PlatformInfo>().PlatformId;
                    MountedFlag = true;
                }
                else if (Hit.collider.CompareTag("bodyenemy")) {
                    if (!ShieldActive) {
                        TouchEnemy(false);
                    }
                }
            }
            if (MountedFlag) {
                // Reparents only when the platform id changes, so standing still on a platform
                // keeps the same parent.
                if (LastMountedPlatformId != TempPlatformId) {
                    transform.parent = Hit.collider.transform;
                    LastMountedPlatformId = TempPlatformId;
                }
            }
            else {
                if (transform.parent != null) {
                    transform.parent = null;
                    LastMountedPlatformId = string.Empty;
                }
            }
        }
        if ((!tRes) && (transform.parent != null)) {
            transform.parent = null;
            LastMountedPlatformId = string.Empty;
        }
        // Any frame without vertical movement counts as grounded even if no ray hit, although the
        // detaching above has already been applied.
        if (dsalto == 0) {
            tRes = true;
        }
        return tRes;
    }
    /// <summary>
    /// Places the "area" child at the ground below. The local offset is divided by
    /// JumpMultiplicator because the parent scale multiplies it back: at scale 0.4, ground 4 units
    /// down gives -10 locally, which is 4 in world space. Deadplane or no hit leaves it at the
    /// origin.
    /// </summary>
    private void MoveJumpIndicator() {
        bool tres = false;
        float Distance = 0;
        JumpIndicatorRay.origin = transform.position;
        tres = Physics.Raycast(JumpIndicatorRay, out HitJumpIndicator, JumpIndicatorRayHeight);
        if (tres) {
            if (HitJumpIndicator.collider.CompareTag("deadplane")) {
                Distance = 0f;
            }
            else {
                Distance = HitJumpIndicator.distance / JumpMultiplicator;
            }
        }
        JumpIndicator.localPosition = new Vector3(0, -Distance, 0);
    }
    /// <summary>
    /// RPC target and local shot. Even pitriganimation triggers "shoot". Locally, it sets the
    /// emitter's position, pitch and yaw, emits one particle and records the resulting world pose.
    /// Remotely, it places the emitter at the sent world pose before emitting.
    /// </summary>
    [PunRPC]
    public void Spara(float piRotationX,float piRotationY, int piSoundType, int pitriganimation, bool piFart,bool piLocal,Vector3 piGlobalPosition,Quaternion piGlobalRotation) {
        if (anim == null) {
            ImpostaComponenti();
        }
        if (pitriganimation % 2 == 0) {
            anim.SetTrigger("shoot");
        }
        // Any sound type other than the three constants plays nothing.
        switch (piSoundType) {
            case BUBBLE_SOUND:
                SparoSound[UnityEngine.Random.Range(0, SparoSound.Length)].Play();
                break;
            case FART_SOUND:
                ScoreggiaSound[UnityEngine.Random.Range(0, ScoreggiaSound.Length)].Play();
                break;
            case RUTTO_SOUND:
                RuttoSound[UnityEngine.Random.Range(0, RuttoSound.Length)].Play();
                break;
        }
        if (piLocal) {
            if (!piFart) {
                fireemitter.transform.localPosition = NORMALSHOTPOSITION;
            }
            else {
                fireemitter.transform.localPosition = FARTSHOTPOSITION;
            }
            fireemitter.transform.localEulerAngles = new Vector3(piRotationX, piRotationY, 0);
            fireemitter.Emit(1);
            FireGlobalPosition = tfireemitter.position;
            FireGlobalRotation = tfireemitter.rotation;
        }
        else {
            tfireemitter.position = piGlobalPosition;
            tfireemitter.rotation = piGlobalRotation;
            fireemitter.Emit(1);
        }
    }
    /// <summary>
    /// RPC target for the CIUCCIO shot: optional animation plus a random Rutto clip, with no
    /// particles.
    /// </summary>
    [PunRPC]
    public void Rutto(int pitriganimation) {
        if (anim == null) {
            ImpostaComponenti();
        }
        if (pitriganimation % 2 == 0) {
            anim.SetTrigger("shoot");
        }
        RuttoSound[UnityEngine.Random.Range(0, RuttoSound.Length)].Play();
    }
    /// <summary>
    /// Landing puff of 100 particles from "sbuffocaduta".
    /// </summary>
    public void SbuffoSalto() {
        if (anim == null) {
            ImpostaComponenti();
        }
        groundemitter.Emit(100);
    }
    public void Sgommata() {
        if (anim == null) {
            ImpostaComponenti();
        }
        sgommataemitter.Emit(100);
    }
    /// <summary>
    /// Burst of 100 particles from "minimize", used when entering or leaving IMBUTO.
    /// </summary>
    public void Minimize() {
        if (anim == null) {
            ImpostaComponenti();
        }
        minimizeemitter.Emit(100);
    }
    #region DAMAGE
    /// <summary>
    /// Without a shield, takes a life on this client and on others. With piFlagCaduta, it respawns
    /// at the spawn point, with area saving off during the move and back on only if lives remain.
    /// It always resets power-up, cooldown and fire range everywhere. With lives left it raises the
    /// shield; otherwise it plays the death sequence and ends the game.
    /// </summary>
    public void Damage(bool piFlagCaduta) {
        LastMove = Time.time;
        if (!ShieldActive) {
            SottraiVita();            
            ph.RPC("SottraiVita", PhotonTargets.Others);
        }
        // The PhotonView must have been instantiated with a string as its first instantiation
        // value; the cast fails otherwise.
        object[] tid = ph.instantiationData;
        string tplat = (string)tid[0];
        if (piFlagCaduta) {
            #region CADUTA            
            int i = 0;
            for (i = 0; i < NetworkGameController.CurrentGameController.Areas.Count; i++) {
                AreaLoaderController talc = NetworkGameController.CurrentGameController.Areas[i].GObject.GetComponent<AreaLoaderController>();
                talc.CanSave = false;
            }
            transform.parent = null;
            transform.position = NetworkGameController.CurrentGameController.PlayerSpawnPosition;
            transform.rotation = NetworkGameController.CurrentGameController.PlayerSpawnRotation;
            transform.parent = null;
            LastMountedPlatformId = string.Empty;
            if (NetworkGameController.CurrentGameInfo.life > 0) {
                for (i = 0; i < NetworkGameController.CurrentGameController.Areas.Count; i++) {
                    AreaLoaderController talc = NetworkGameController.CurrentGameController.Areas[i].GObject.GetComponent<AreaLoaderController>();
                    talc.CanSave = true;
                }
            }
            #endregion
        }
        // Losing a life drops the shot spread back to FireDirections row 0 and the short range on
        // every client.
        NetworkGameController.CurrentGameInfo.powerup = 0;
        CoolDown = DEFAULT_COOLDOWN;
        ph.RPC("SetFireRangeEmitter", PhotonTargets.All, false);
        NetworkGameController.CurrentGameInfo.fastcooldown = 0;
        // Checked after the decrement, so life 1 becomes 0 here and takes the death branch.
        if (NetworkGameController.CurrentGameInfo.life > 0) {
            NetworkGameController.CurrentGameController.SendMessageToOtherPlayer(PhotonNetwork.player.name + " lost a life");
            // When a shield is already active, neither the shield time nor the damage animation is
            // refreshed.
            if (!ShieldActive) {
                AttivaShield();
                anim.SetBool("damage", true);
                PlayDamage();
            }
        }
        else {
            PlayDeath();
            NetworkGameController.CurrentGameController.EndNetworkGame();
        }
    }
    /// <summary>
    /// RPC target and local call: decrements the shared life count and refreshes the HUD.
    /// </summary>
    [PunRPC]
    public void SottraiVita() {
        NetworkGameController.CurrentGameInfo.life--;
        NetworkGameController.CurrentGameController.DisplayHUDInformation();
    }
    /// <summary>
    /// Disables controls and starts blinking on all clients. Update's shield timeline re-enables
    /// controls and later drops the shield.
    /// </summary>
    public void AttivaShield() {
        ControlEnable = false;
        ph.RPC("SetBlinker", PhotonTargets.All, true);
        TimeShield = Time.time;
        ShieldActive = true;
    }
    public void DisattivaShield() {
        ph.RPC("SetBlinker", PhotonTargets.All, false);
        ShieldActive = false;
    }
    /// <summary>
    /// RPC target. It toggles the blinking component, which is looked up on first use.
    /// </summary>
    [PunRPC]
    public void SetBlinker(bool piValue) {
        if (blinker == null) {
            blinker = GetComponent<BlinkController>();
        }
        blinker.enabled = piValue;
    }
    /// <summary>
    /// Sends TouchEnemy to every client, this one included.
    /// </summary>
    public void SendTouchEnemy(bool piIsArea) {
        ph.RPC("TouchEnemy", PhotonTargets.All, piIsArea);
    }
    /// <summary>
    /// Does nothing while this component is disabled. Otherwise it records whether the contact is
    /// an area and takes damage when unshielded.
    /// </summary>
    [PunRPC]
    public void TouchEnemy(bool piIsArea) {
        if (enabled) {
            InsideDamageArea = piIsArea;
            LastMove = Time.time;
            if (!ShieldActive) {
                Damage(false);
            }
        }
    }
    #endregion
    #region UPGRADE
    /// <summary>
    /// Sends the colour to all clients, this one included, so every copy updates its textures.
    /// </summary>
    public void SendChangeBubbleColor(int piColor) {
        if (ph == null) {
            ImpostaComponenti();
        }
            ph.RPC("ChangeBubbleColor", PhotonTargets.All, piColor);
    }
    /// <summary>
    /// Looks up the body mesh by a fixed child path and sets the controller's LastBubbleColor,
    /// bubble texture and body texture for the colour. Setting these through .material gives the
    /// renderer its own material instance. Unknown colour ids change nothing.
    /// </summary>
    [PunRPC]
    public void ChangeBubbleColor(int piColor) {
        SkinnedMeshRenderer tsmr = transform.FindChild("nulloanimabile/camaleonte_2/camaleonte_3").GetComponent<SkinnedMeshRenderer>();
        if ((fireemitter == null) ||(firecontroller==null)) {
            ImpostaComponenti();
        }
        switch (piColor) {
            case NetworkGameController.COLOR_WHITE: //white                
                    firecontroller.LastBubbleColor = piColor;
                    fireemitter.GetComponent<Renderer>().material.mainTexture = WhiteBubble;
                    tsmr.material.mainTexture = WhiteCamaleonte;
                break;
            case NetworkGameController.COLOR_RED: //red
                    firecontroller.LastBubbleColor = piColor;
                    fireemitter.GetComponent<Renderer>().material.mainTexture = RedBubble;
                    tsmr.material.mainTexture = RedCamaleonte;
                break;
            case NetworkGameController.COLOR_BLUE: //bleu
                    firecontroller.LastBubbleColor = piColor;
                    fireemitter.GetComponent<Renderer>().material.mainTexture = BlueBubble;
                    tsmr.material.mainTexture = BlueCamaleonte;
                break;
            case NetworkGameController.COLOR_YELLOW: //yellow
                    firecontroller.LastBubbleColor = piColor;
                    fireemitter.GetComponent<Renderer>().material.mainTexture = YellowBubble;
                    tsmr.material.mainTexture = YellowCamaleonte;
                break;
            case NetworkGameController.COLOR_RAINBOW: //rainbow
                    firecontroller.LastBubbleColor = piColor;
                    fireemitter.GetComponent<Renderer>().material.mainTexture = RainbowBubble;
                    tsmr.material.mainTexture = RainbowCamaleonte;
                break;
        }
        
    }
    #endregion
    #endregion
}        

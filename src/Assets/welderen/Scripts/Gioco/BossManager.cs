/*
 * Runs a networked boss made of a head part (index 0) and four tentacle parts (indices 1 to 4),
 * which cycle between an up state and a down state in slots picked from Configuration. Update
 * sends staggered state changes to the animators, and FineUp and FineDown count parts as they
 * finish through DownUpCounter. When the count reaches 0, the next configuration moves and
 * recolours the parts; when it reaches K_MAX, hits are accepted again. Hits go through Photon
 * RPCs: the master gates them, every client lowers Life, and only the master decides on multiple
 * hits, death, fruit drops and the door.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossManager : MonoBehaviour {

    /// <summary>
    /// Filled by the raycasts in DropFruits; its point is where each fruit is spawned.
    /// </summary>
    private RaycastHit Hit;
    /// <summary>
    /// Start sets the direction to straight down; DropFruits only moves the origin.
    /// </summary>
    private Ray FruitRay;
    /// <summary>
    /// Decremented once per hit on every client; the starting value is copied into MaxLife for the
    /// life bar ratio.
    /// </summary>
    public int Life;
    private int MaxLife;
    /// <summary>
    /// Counts hits taken in the current cycle and is reset in FineUp; reaching K_BUFFER_LIFE per
    /// player triggers HitMax.
    /// </summary>
    public int LifeBuffer;
    public bool IsDead;

    public PhotonView ph;
    /// <summary>
    /// Start overwrites this with the master-client flag, so on other clients it switches off fruit
    /// drops, the win-music RPC and the cycle broadcast.
    /// </summary>
    public bool PhotonEnabled = true;

    public const int K_MAX_LIFE = 70;
    public const int K_BUFFER_LIFE = 6;
    public const int K_FRUTTA_MIN = 4;
    public const int K_FRUTTA_MAX = 8;
    public const float K_DROP_FRUIT_TIME = 3f;
    public Transform[] PosizioniCessi;
    /// <summary>
    /// Holds five entries per position, read at SwapSottoCessi + position * 5 in SetPosition.
    /// </summary>
    public Transform[] PosizioniSottoCessi;
    public Transform[] TPolipo;
    public Animator[] Anims;

    public Animator PortaAnimator;
    /// <summary>
    /// Indexed by the head's position value, not by part index, so only the collider under the head
    /// can be enabled.
    /// </summary>
    public MeshCollider[] Capsule;

    // Indici
    public const int K_INDEX_POLIPO = 0;
    public const int K_INDEX_TENTACOLO1 = 1;
    public const int K_INDEX_TENTACOLO2 = 2;
    public const int K_INDEX_TENTACOLO3 = 3;
    public const int K_INDEX_TENTACOLO4 = 4;
    public const int K_MAX = 5;

    // Texture
    public Texture[] TextureTesta;
    public Texture[] TextureTentacolo;

    public SkinnedMeshRenderer[] SkinPopilo;

    // Movimenti
    public const int K_SCAMBI = 10;
    /// <summary>
    /// One slot value per part; the head's value also selects the Capsule entry and the sound
    /// sources used.
    /// </summary>
    public int[] IndexPosizioni;
    public int CurrentPolipoColor;

    /// <summary>
    /// Added to K_TIME_UP or K_TIME_DOWN per part: the head waits 4.25 s and tentacle 4 waits 3.75
    /// s, so the tentacles move before the head.
    /// </summary>
    private float[] ShiftTime = {
        0.25f, 0.1f, 0, -0.1f, -0.25f
    };
    /// <summary>
    /// Equals K_MAX when all parts are up and hits are accepted, and 0 when all are down and a new
    /// cycle starts.
    /// </summary>
    private int DownUpCounter;
    private float[] LastTimeEvent = new float[K_MAX];
    /// <summary>
    /// Marks that a part already got its state change in the current phase, so Update sets each
    /// animator only once.
    /// </summary>
    private bool[] AnimatorSet = new bool[K_MAX];

    public const float K_TIME_DOWN = 4f;
    public const float K_TIME_UP = 4f;

    public const int K_TENTACOLO_UP = 0;
    public const int K_TENTACOLO_DOWN = 1;
    public const int K_TENTACOLO_DOWN_FAST = 2;
    public const int K_TENTACOLO_MORTE = 3;

    public const int K_TESTA_UP = 0;
    public const int K_TESTA_DOWN = 1;
    public const int K_TESTA_DOWN_FAST = 2;
    public const int K_TESTA_IDLE = 3;

    public bool CanReceiveBubble;

    /// <summary>
    /// Phase flags read by Update; while both are false, Update schedules nothing.
    /// </summary>
    private bool AllUp;
    private bool AllDown;

    private int[] SwapSottoCessi = new int[K_MAX];

    /// <summary>
    /// Must match on all clients, because each client steps it in FineUp and uses it to pick the
    /// same configuration.
    /// </summary>
    private long CycleId;

    public BossConfigCollection Configuration = new BossConfigCollection();

    public AudioSource[] SchivatoSound;
    public AudioSource[] SingleHitSound;
    public AudioSource[] MultipleHitSound;
    public AudioSource[] DeadSound;

    public Transform[] TSpawnFruits;
    public AudioSource[] AudioSpawnFruits;

    public AudioSource BGMusic;
    public AudioSource BGMusicWin;

    public GameObject LifeBar;
    public Transform TRiempimento;
    public MeshRenderer MRiempimento;

    public GameObject PioggiaStelle;

    public void StartAnim() {
        int i = 0;
        for (i = 0; i < K_MAX; i++) {
            Anims[i].enabled = true;
        }
    }

    public void ShowLifeBar() {
        LifeBar.SetActive(true);
    }

    public void HideLifeBar() {
        LifeBar.SetActive(false);
    }

    /// <summary>
    /// Plain local call, not an RPC, so only the client whose bubble missed hears it.
    /// </summary>
    public void PlaySchivato() {
        SchivatoSound[IndexPosizioni[K_INDEX_POLIPO]].Play();
    }

    [PunRPC]
    public void PlaySingleHit() {
        SingleHitSound[IndexPosizioni[K_INDEX_POLIPO]].Play();
    }

    [PunRPC]
    public void PlayMultipleHit() {
        MultipleHitSound[IndexPosizioni[K_INDEX_POLIPO]].Play();
        // Clears both phase flags and marks every part as set, so Update issues nothing while the
        // fast down animations run.
        AllDown = false;
        AllUp = false;

        // Starting from K_MAX lets the FineUp calls count down to 0 and start the next cycle.
        DownUpCounter = K_MAX;
        int i = 0;
        for (i = 0; i < K_MAX; i++) {
            AnimatorSet[i] = true;
            if (i == K_INDEX_POLIPO) {
                Anims[i].SetInteger("status_testa", K_TESTA_DOWN_FAST);
            } else {
                Anims[i].SetInteger("status_tentacolo", K_TENTACOLO_DOWN_FAST);
            }
        }
    }

    [PunRPC]
    public void PlaySpawnFruit(int piIndex) {
        AudioSpawnFruits[piIndex].Play();
    }

    [PunRPC]
    public void SetCycleId(long piCycleId) {
        this.CycleId = piCycleId;
    }

    /// <summary>
    /// Each call counts one part finishing; when the head finishes, it stops accepting bubbles.
    /// </summary>
    public void FineUp(bool piIsTesta) {
        if (piIsTesta) {
            this.CanReceiveBubble = false;
        }

        this.DownUpCounter--;

        if (this.DownUpCounter == 0) {
            this.CycleId++;

            // Wraps to 0 at the end of the list, e.g. with 4 configurations: 3 → 0.
            if (this.CycleId >= this.Configuration.Count) {
                this.CycleId = 0;
            }
            int IndiceConfigurazione = this.Configuration.Search(this.CycleId);

            // Hits for a multiple hit are counted per cycle.
            this.LifeBuffer = 0;

            SetCapsule(false);

            int i = 0;
            for (i = 0; i < K_MAX; i++) {
                this.IndexPosizioni[i] = this.Configuration[IndiceConfigurazione].IndexPosizioni[i];
                this.SwapSottoCessi[i] = this.Configuration[IndiceConfigurazione].SwapSottoCessi[i];
            }
            // Positions must be copied before SetPosition, which reads IndexPosizioni and
            // SwapSottoCessi.
            SetPosition();

            CurrentPolipoColor = this.Configuration[IndiceConfigurazione].PolipoColor;
            SetPolipoColor(CurrentPolipoColor);

            AllUp = false;
            AllDown = true;

            // Restarting the timers makes each part wait K_TIME_DOWN plus its shift before going
            // up.
            for (i = 0; i < K_MAX; i++) {
                LastTimeEvent[i] = Time.time;
                AnimatorSet[i] = false;
            }
        }
    }

    /// <summary>
    /// Mirrors FineUp: the head finishing lets bubbles hit, and the fifth call opens the hit phase.
    /// </summary>
    public void FineDown(bool piIsTesta) {
        if (piIsTesta) {
            this.CanReceiveBubble = true;
        }

        this.DownUpCounter++;

        if (this.DownUpCounter == K_MAX) {
            // Only now is the collider under the head enabled, so hits land only when all parts
            // are up.
            SetCapsule(true);
            Anims[K_INDEX_POLIPO].SetInteger("status_testa", K_TESTA_IDLE);

            AllDown = false;
            AllUp = true;

            int i = 0;
            for (i = 0; i < K_MAX; i++) {
                LastTimeEvent[i] = Time.time;
                AnimatorSet[i] = false;
            }
        }
    }

    private void InitComponent() {
        ph = GetComponent<PhotonView>();
    }

    /// <summary>
    /// Disables all five colliders first, so at most one is ever enabled.
    /// </summary>
    private void SetCapsule(bool piEnabled) {
        int i = 1;
        for (i = 0; i < K_MAX; i++) {
            Capsule[i].enabled = false;
        }
        if (piEnabled) {
            Capsule[IndexPosizioni[K_INDEX_POLIPO]].enabled = true;
        }
    }

    /// <summary>
    /// Reparents each part to its slot and zeros its local transform; e.g. tentacle at position 2
    /// with swap 3 goes under entry 13.
    /// </summary>
    private void SetPosition() {
        if (ph == null) InitComponent();

        int i = 0;
        for (i = 0; i < K_MAX; i++) {
            if (i == K_INDEX_POLIPO) {
                TPolipo[i].parent = PosizioniCessi[IndexPosizioni[i]];
                TPolipo[i].localPosition = Vector3.zero;
            }
            else {
                int indiceSottoCesso = this.SwapSottoCessi[i] + IndexPosizioni[i] * 5;
                TPolipo[i].parent = PosizioniSottoCessi[indiceSottoCesso];
                TPolipo[i].localPosition = Vector3.zero;
            }
            TPolipo[i].localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Texture arrays are indexed by colour, one for the head and one for the tentacles; Unity's
    /// renderer.material gives each renderer its own material instance.
    /// </summary>
    private void SetPolipoColor(int piColor) {
        if (ph == null) InitComponent();

        int i = 1;
        for (i = 0; i < K_MAX; i++) {
            if (i == K_INDEX_POLIPO) {
                SkinPopilo[i].material.mainTexture = TextureTesta[piColor];
            } else {
                SkinPopilo[i].material.mainTexture = TextureTentacolo[piColor];
            }
        }
    }

    /// <summary>
    /// Runs on every client: records level end statistics, stops the music, plays the death
    /// animation and sound, then starts the star effect.
    /// </summary>
    [PunRPC]
    private void SendDead() {
        // -- Controllo statistiche
        bool certificato = true;

        if (AchievementController.STATUS_ACH_BOSS != 0) {
            certificato = false;
        }

        AchievementController.EndLevel(Application.loadedLevel - 2, NetworkGameController.CurrentGameController.SinglePlayer);

        // -- Fine controllo statistiche
        BGMusic.Stop();
        HideLifeBar();
        Anims[K_INDEX_POLIPO].SetBool("isdead", true);
        IsDead = true;
        DeadSound[IndexPosizioni[K_INDEX_POLIPO]].Play();

        // A non-zero boss achievement status cancels the final boss multiplier.
        if (!certificato) {
            AchievementController.FinalBossFlagMultiplier = 0;
        }

        StartCoroutine(StartPioggiaStelle());
    }

    /// <summary>
    /// Waits 7 seconds before the stars; only the master then asks all clients to play the win
    /// music.
    /// </summary>
    private IEnumerator StartPioggiaStelle() {
        yield return new WaitForSeconds(7);
        PioggiaStelle.SetActive(true);

        if (PhotonEnabled) ph.RPC("PlayBGMusicWin", PhotonTargets.All);
    }

    [PunRPC]
    private void PlayBGMusicWin() {
        BGMusicWin.Play();
    }

    [PunRPC]
    private void OpenDoor() {
        PortaAnimator.enabled = true;
    }

    [PunRPC]
    private void FineMultiplayer() {
        PhotonNetwork.Disconnect();
        Application.LoadLevel("endtitle");
    }

    public void SendFineMultiplayer() {
        ph.RPC("FineMultiplayer", PhotonTargets.All);
    }

    /// <summary>
    /// Master-only: disables the colliders and blocks Update as PlayMultipleHit does, then sends
    /// death to all clients and runs the final drop.
    /// </summary>
    public void Dead() {
        SetCapsule(false);

        IsDead = true;
        AllDown = false;
        AllUp = false;
        DownUpCounter = K_MAX;

        int i = 0;
        for (i = 0; i < K_MAX; i++) {
            AnimatorSet[i] = true;
            if (i == K_INDEX_POLIPO) {
                // Inside the loop only for i == 0, so the RPC is sent once.
                ph.RPC("SendDead", PhotonTargets.All);
            } else {
                Anims[i].SetInteger("status_tentacolo", K_TENTACOLO_MORTE);
            }
        }
        if (PhotonEnabled) StartCoroutine(MegaDrop());
    }

    public void HitMax() {
        int i = 0;

        // Ignored unless all parts are up, so repeated hits cannot restart a cycle midway.
        if (this.DownUpCounter != K_MAX) return;

        ph.RPC("PlayMultipleHit", PhotonTargets.All);

        if (PhotonEnabled) {
            // The int overload excludes the maximum, giving 4 to 7 fruits.
            int iFruit = Random.Range(K_FRUTTA_MIN, K_FRUTTA_MAX);
            int spawnIndex = Random.Range(0, TSpawnFruits.Length);
            StartCoroutine(DropFruits(iFruit, spawnIndex, false));
        }
    }

    private void UpdateLifeBar() {
        if (MaxLife != 0) {
            // E.g. 105 of 140 life left scales the fill bar to 0.75 on x; the zero check avoids
            // dividing before Start has run.
            float fPerc = (float) Life / (float)MaxLife;
            this.TRiempimento.transform.localScale = new Vector3(fPerc, 1, 1);
        }
    }

    /// <summary>
    /// Every client plays the hit and lowers Life; only the master checks death or a multiple hit,
    /// so the outcome is decided once.
    /// </summary>
    [PunRPC]
    private void NetworkHitMin() {
        if (!IsDead) {
            Anims[K_INDEX_POLIPO].SetTrigger("hit");
            this.Life--;
            UpdateLifeBar();
            if (PhotonNetwork.isMasterClient) {
                if (Life <= 0) {
                    Dead();
                } else {
                    this.LifeBuffer++;
                    // With one other player the threshold is 6 * 2 = 12 hits in one cycle.
                    if (this.LifeBuffer == K_BUFFER_LIFE * (PhotonNetwork.otherPlayers.Length + 1)) {
                        HitMax();
                    } else {
                        ph.RPC("PlaySingleHit", PhotonTargets.All);
                    }
                }
            }
        }
    }

    public void SendHitMin() {
        ph.RPC("HitMin", PhotonTargets.MasterClient);
    }

    /// <summary>
    /// Called on the master via SendHitMin; it drops hits unless all parts are up, then broadcasts
    /// the hit.
    /// </summary>
    [PunRPC]
    public void HitMin() {
        if (this.DownUpCounter != K_MAX) return;

        if (ph == null) InitComponent();
        ph.RPC("NetworkHitMin", PhotonTargets.All);
    }

    /// <summary>
    /// Picks the starting configuration and sends it to the other clients so all step through the
    /// same sequence.
    /// </summary>
    public void GeneraCycleId() {
        CycleId = Random.Range(0, Configuration.Count);
        if (PhotonEnabled) ph.RPC("SetCycleId", PhotonTargets.Others, this.CycleId);
    }

    // Use this for initialization
    void Start() {
        HideLifeBar();
        PhotonEnabled = PhotonNetwork.isMasterClient;
        InitComponent();
        FruitRay = new Ray(transform.position, Vector3.down);

        int i = 0;
        for (i = 0; i < K_MAX; i++) {
            LastTimeEvent[i] = Time.time;
        }

        CurrentPolipoColor = NetworkGameController.COLOR_WHITE;
        SetPolipoColor(CurrentPolipoColor);

        SetPosition();

        // Life scales with player count: two players give 70 * 2 = 140.
        Life = K_MAX_LIFE * (PhotonNetwork.otherPlayers.Length + 1);
        MaxLife = this.Life;
        LifeBuffer = 0;

        UpdateLifeBar();
    }

    // Update is called once per frame
    void Update() {

        int i = 0;
        if (AllUp) {
            for (i = 0; i < K_MAX; i++) {
                // A part changes state once the phase has lasted K_TIME_UP plus its shift, e.g.
                // tentacle 4 after more than 3.75 s.
                if (Time.time - LastTimeEvent[i] > K_TIME_UP + ShiftTime[i] && !AnimatorSet[i]) {
                    AnimatorSet[i] = true;
                    if (i == K_INDEX_POLIPO) {
                        Anims[i].SetInteger("status_testa", K_TESTA_DOWN);
                    }
                    else {
                        Anims[i].SetInteger("status_tentacolo", K_TENTACOLO_DOWN);
                    }
                }
            }
        }
        else if (AllDown) {
            for (i = 0; i < K_MAX; i++) {
                if (Time.time - LastTimeEvent[i] > K_TIME_DOWN + ShiftTime[i] && !AnimatorSet[i]) {
                    AnimatorSet[i] = true;
                    if (i == K_INDEX_POLIPO) {
                        Anims[i].SetInteger("status_testa", K_TESTA_UP);
                    }
                    else {
                        Anims[i].SetInteger("status_tentacolo", K_TENTACOLO_UP);
                    }
                }
            }
        }
    }

    /// <summary>
    /// After 8 seconds, drops the final prizes at each spawn point 3 seconds apart, hides the head
    /// and opens the door for everyone.
    /// </summary>
    private IEnumerator MegaDrop() {
        yield return new WaitForSeconds(8);

        int i = 0;
        for(i=0; i<this.TSpawnFruits.Length; i++) {
            StartCoroutine(DropFruits(K_SCAMBI, i, true));
            yield return new WaitForSeconds(3);
        }

        TPolipo[K_INDEX_POLIPO].gameObject.SetActive(false);
        yield return new WaitForSeconds(2);

        ph.RPC("OpenDoor", PhotonTargets.All);
    }

    /// <summary>
    /// Moves the shared fruit target marker to the chosen spawn point, waits K_DROP_FRUIT_TIME,
    /// then spawns fruit onto the ground under the marker's child points.
    /// </summary>
    private IEnumerator DropFruits(int piFruitDrops, int piIndexSpawn, bool piFinalDrop) {
        NetworkGameController.CurrentGameController.Specials["fruittarget"].TObject.transform.position = TSpawnFruits[piIndexSpawn].position;
        NetworkGameController.CurrentGameController.Specials["fruittarget"].TObject.transform.eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);

        yield return new WaitForSeconds(K_DROP_FRUIT_TIME);

        ph.RPC("PlaySpawnFruit", PhotonTargets.All, piIndexSpawn);

        Transform t = NetworkGameController.CurrentGameController.Specials["fruittarget"].TObject;
        List<Vector3> posizioni = new List<Vector3>();
        posizioni.Clear();
        int countchild = NetworkGameController.CurrentGameController.Specials["fruittarget"].TObject.childCount;
        int c = 0;
        // Child positions are read after the marker has moved and turned, so they are world points
        // around the spawn point.
        while(c < t.childCount) {
            posizioni.Add(t.GetChild(c).position);
            c++;
        }

        // The loop runs piExtraDrops + 1 times, which is piFruitDrops.
        int piExtraDrops = piFruitDrops - 1;

        int flagskip = 0;

        int contafrutta = 0;
        bool result = false;
        bool piSuperBubble = false;
        int x = 0;
        int z = 0;

        int size = 1;
        long multiply = 1;
        LayerMask mask = 2;

        // -- Frutta sfigata
        int filtrofrutta = FruitManager.FILTERFRUIT_NOFILTER;
        if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_RAIN) {
            filtrofrutta = FruitManager.FILTERFRUIT_ONLYDEPOTENZIAMENTO;
        }
        else if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_SNOW) {
            filtrofrutta = FruitManager.FILTERFRUIT_ONLYFRUIT;
        }

        bool poisoned = false;
        long extramultiply = 1;

        // Snow negates points and marks the fruit as poisoned, e.g. a fruit worth 50 sent at ×10
        // size becomes −500.
        if (NetworkGameController.CurrentGameInfo.currentdepotenziamento == NetworkGameController.DEPOTENZIAMENTO_SNOW) {
            filtrofrutta = FruitManager.FILTERFRUIT_ONLYFRUIT;
            extramultiply = -1;
            poisoned = true;
        }

        while(contafrutta < piExtraDrops + 1) {
            // Casts from 10 units above each point, 20 units down, to find the ground.
            FruitRay.origin = posizioni[contafrutta % 12] + Vector3.up * 10f;
            result = Physics.Raycast(FruitRay, out Hit, 20);

            // A miss spawns nothing but still advances the count, so fewer fruits can appear.
            if(result) {
                int indexdiamante = FruitManager.CurrentFruitManager.DropFruitByName("diamante");
                int indexcorona = FruitManager.CurrentFruitManager.DropFruitByName("corona");

                int fruitindex = indexdiamante;

                if (!piFinalDrop) {
                    fruitindex = FruitManager.CurrentFruitManager.DropFruit(filtrofrutta);
                }
                else {
                    // Spawn castings prize
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        fruitindex = indexcorona;
                    }
                }

                string fruttaname = FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitName;
                long points = FruitManager.CurrentFruitManager.Fruits[fruitindex].Points;

                size = 1;
                multiply = 1;
                if (contafrutta == 0 && piSuperBubble) {
                    size = 2;
                    multiply = 10;
                }
                else if (NetworkGameController.CurrentGameInfo.luckyferrodicavallo) {
                    size = 2;
                    multiply = 10;
                }
                else if (UnityEngine.Random.Range(0, 60) == 59) {
                    size = 2;
                    multiply = 10;
                }

                // Only FruitType 0 can be large; any other type keeps size 1 and ×1.
                if (FruitManager.CurrentFruitManager.Fruits[fruitindex].FruitType != 0) {
                    size = 1;
                    multiply = 1;
                }

                // Spaces the drops 0.3 seconds apart.
                yield return new WaitForSeconds(0.3f);
                NetworkGameController.CurrentGameController.CurrentFruitStore.SendDropFruit(
                    fruttaname, Hit.point, transform.rotation, points * multiply * extramultiply, size, poisoned
                    );
            }
            contafrutta += 1;
        }

        yield return new WaitForSeconds(2);
    }

}

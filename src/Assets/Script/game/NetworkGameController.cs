/*
 * Runs one level of the game scene for both local play and Photon networked play, and keeps the
 * HUD, saving, level end and the move to the next level in step with it. Start collects the scene
 * and HUD references; offline it builds the scene at once, while online the master registers
 * itself and each client sends Ack. Once the master has an Ack from every other player it runs
 * CreateScene, which reads the level's map sheet, spawns networked objects and the local player,
 * and passes the player slots on to the clients. The clients answer with Ack2, and after the last
 * Ack2 the master calls SetPlayerStyle on every peer; that method configures enemies and players
 * and then turns the HUD on two seconds later. The static player slots, CurrentGameInfo and
 * CurrentGameController are shared across these steps, and Update animates the HUD only while
 * ActiveHUD is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Boomlagoon.JSON;
using Boomlagoon;
public class NetworkGameController : MonoBehaviour
{
	/// <summary>
	/// Length in seconds passed to SetDepotenziamento when Win clears the active effect of every
	/// player.
	/// </summary>
	public const float DEPOTENZIAMENTO_DEFAULT_TIME = 10;
	/// <summary>
	/// Means no effect is active: ShowDepotenziamento and Update compare
	/// CurrentGameInfo.currentdepotenziamento with it to choose between the enemy icon and the
	/// effect countdown.
	/// </summary>
	public const int DEPOTENZIAMENTO_DISABLE = -1;
	/// <summary>
	/// Effect identifiers stored in CurrentGameInfo.currentdepotenziamento; within this class only
	/// DEPOTENZIAMENTO_DISABLE is tested directly.
	/// </summary>
	public const int DEPOTENZIAMENTO_SLOWDOWNPLAYER = 0;
	public const int DEPOTENZIAMENTO_RAIN = 1;
	public const int DEPOTENZIAMENTO_SNOW = 2;
	public const int DEPOTENZIAMENTO_DONUT = 3;
	public const int DEPOTENZIAMENTO_CIUCCIO = 4;
	public const int DEPOTENZIAMENTO_FUNGO = 5;
	public const int DEPOTENZIAMENTO_PEPERONCINO = 6;
	public const int DEPOTENZIAMENTO_LUNA = 7;
	public const int DEPOTENZIAMENTO_COLLA = 8;
	public const int DEPOTENZIAMENTO_POLIPO = 9;
	public const int DEPOTENZIAMENTO_IMBUTO = 10;
	public const int DEPOTENZIAMENTO_FUNGO_MACCHIE_COUNT = 5;
	public const int DEPOTENZIAMENTO_POLIPO_MACCHIE_COUNT = 5;
	public const float DEPOTENZIAMENTO_MACCHIE_SIZE = 1024f;
	/// <summary>
	/// Color codes shared by players and bubbles: GetPlayerColor gives slots 1 to 4 WHITE, RED,
	/// BLUE and YELLOW, and Update shows one bubble icon for codes 1 to 4 and hides all four for
	/// WHITE.
	/// </summary>
	public const int COLOR_WHITE = 0;
	public const int COLOR_RED = 1;
	public const int COLOR_BLUE = 2;
	public const int COLOR_YELLOW = 3;
	public const int COLOR_RAINBOW = 4;
	/// <summary>
	/// Seconds the save icon stays on after ShowSave; Update hides it once Time.time minus
	/// LastSaveTime exceeds this value.
	/// </summary>
	public const float K_SAVE_TIME = 2F;
	/// <summary>
	/// When true, OnLeftRoom loads the "endtitles" scene instead of "main"; Start resets it to
	/// false for each level.
	/// </summary>
	public bool GotoPurchase;
	/// <summary>
	/// Static slots holding Photon player IDs in join order, with -1 meaning empty. PushPlayer
	/// fills them on the master, CreateScene copies the master's values onto clients, and
	/// ProcedeToNextLevel empties them again.
	/// </summary>
	public static int CurrentPlayer1 = -1;
	public static int CurrentPlayer2 = -1;
	public static int CurrentPlayer3 = -1;
	public static int CurrentPlayer4 = -1;
	/// <summary>
	/// Set in SetPlayerStyle to the ID of the Photon master client.
	/// </summary>
	public static int MasterPlayerId = -1;
	/// <summary>
	/// Becomes true on a client when the CreateScene RPC arrives, and on the master when every
	/// client has sent Ack2; ProcedeToNextLevel clears it.
	/// </summary>
	public static bool SetupPlayerFinished = false;
	/// <summary>
	/// Copied from PhotonNetwork.offlineMode in Start; it chooses which achievement points counter
	/// is credited, and it stops the disconnect message from appearing in single player.
	/// </summary>
	public bool SinglePlayer = true;
	/// <summary>
	/// Static game state (life, score, level, collected ids and per-level counters) that outlives
	/// the scene; SaveSlot copies it and CreateScene may create it on a client.
	/// </summary>
	public static GameInfo CurrentGameInfo;
	/// <summary>
	/// Points at the instance that ran Start most recently; many methods reach fields through this
	/// static even inside the instance.
	/// </summary>
	public static NetworkGameController CurrentGameController;
	/// <summary>
	/// Animators under the object tagged "platformcontroller"; SetPlayerStyle enables them all. If
	/// no such object exists, the inspector value is kept.
	/// </summary>
	public Animator[] PiattaformeAnimator;
	public TrackingPlayerInfoColl Players;
	public SpecialObjectInfoColl Specials;
	public FruitStore CurrentFruitStore;
	public EnemyStore CurrentEnemyStore;
	/// <summary>
	/// Area loaders rebuilt by CreateScene, keyed as "area" followed by the loader's Area number.
	/// </summary>
	public SpecialObjectInfoColl Areas;
	public EnemyInfoColl EnemyControllers;
	public SpecialObjectInfoColl Platforms;
	/// <summary>
	/// Filled by SetPlayerSpawnVector from the active area loader in the map sheet, and used when
	/// CreateScene instantiates the local player.
	/// </summary>
	public Vector3 PlayerSpawnPosition = Vector3.zero;
	/// <summary>
	/// Spawned players face along negative Z.
	/// </summary>
	public Quaternion PlayerSpawnRotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
	/// <summary>
	/// AreaWin found on the "vespasiano" object, and only outside boss stages; FinalAnimation uses
	/// its WinPosition and its three step cameras.
	/// </summary>
	public AreaWin VespasianoController;
	/// <summary>
	/// Set by SetEnemyProperties to the number of objects tagged "enemy" and shown in the lenemy
	/// label.
	/// </summary>
	public int EnemyAlive;
	/// <summary>
	/// True when at least one enemy got a bubble color other than COLOR_WHITE in
	/// SetEnemyProperties.
	/// </summary>
	public bool ColoredMonster;
	/// <summary>
	/// When true, FinalAnimation adds the 500 point goal bonus; Start resets it to false.
	/// </summary>
	public bool FirstPlayerToFinish;
	public bool IsQuitting = false;
	public Light MainLight;
	/// <summary>
	/// Copied into the local player's controller when CreateScene spawns it.
	/// </summary>
	public bool GlobalCanJump = true;
	public bool CanFireEnemy = false;
	/// <summary>
	/// When true, CreateScene places a copy of the "SceneUtility/zoomcage" prefab at every area
	/// loader.
	/// </summary>
	public bool GlobalZoomOut = false;
	public bool IsDay = true;
	public bool BossStage;
	public BossManager CurrentBossManager;
	/// <summary>
	/// Object spawned at the local player's position by SetPlayerStyle and destroyed two seconds
	/// later by StartTheGameAndKillTheMerdone.
	/// </summary>
	private GameObject MaterialeMerdone;
	/// <summary>
	/// Starts far in the past so the save icon is not inside its display window at the start of the
	/// level.
	/// </summary>
	private float LastSaveTime = -20;
	/// <summary>
	/// Count of Ack calls received by the master; the scene is built when it reaches playerCount -
	/// 1.
	/// </summary>
	private int PlayerAck = 0;
	/// <summary>
	/// Count of Ack2 calls received by the master; SetPlayerStyle is broadcast when it reaches
	/// playerCount - 1.
	/// </summary>
	private int PlayerAck2 = 0;
	/// <summary>
	/// Reports whether the HUD is active. That is true only after StartTheGameAndKillTheMerdone has
	/// run, and false again after quitting, a disconnect or a new CreateScene.
	/// </summary>
	public bool IsLevelLoaded ()
	{
		return ActiveHUD;
	}
	/// <summary>
	/// Stops the device screen from dimming or sleeping while the level runs.
	/// </summary>
	public static void NeverStandby ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}
	/// <summary>
	/// Puts the ID into the first empty slot. For example, master 1 followed by clients 4 and 7
	/// fill slots 1, 2 and 3 in that order. A fifth ID is only logged, and a repeated ID takes the
	/// next free slot again.
	/// </summary>
	public void PushPlayer (int piPlayerId)
	{
		if (CurrentPlayer1 == -1) {
			CurrentPlayer1 = piPlayerId;
		} else if (CurrentPlayer2 == -1) {
			CurrentPlayer2 = piPlayerId;
		} else if (CurrentPlayer3 == -1) {
			CurrentPlayer3 = piPlayerId;
		} else if (CurrentPlayer4 == -1) {
			CurrentPlayer4 = piPlayerId;
		} else {
			Debug.LogError ("Too Much Players");
		}
	}
	/// <summary>
	/// Fog color captured in Start before SetLight runs, so day mode restores the scene's own fog
	/// rather than a fixed color.
	/// </summary>
	private Color SceneFogColor;
	/// <summary>
	/// Switches the directional light, ambient light, fog and the skybox "_Tint" between a day
	/// preset and a night preset (intensity 0.05 and black fog). The tint is set on the shared
	/// RenderSettings.skybox material.
	/// </summary>
	public void SetLight (bool piDay)
	{
		if (piDay) {
			MainLight.color = new Color (1f, 0.9843f, 0.8745f);
			MainLight.intensity = 1f;
			RenderSettings.ambientLight = new Color (0.6156f, 0.6705f, 0.7215f);
			RenderSettings.fogColor = SceneFogColor;
			RenderSettings.skybox.SetColor ("_Tint", new Color (0.5019f, 0.5019f, 0.5019f));
		} else {
			MainLight.color = new Color (1f, 0.8901f, 0.4431f);
			MainLight.intensity = 0.05f;
			RenderSettings.ambientLight = new Color (0f, 0.13725f, 0.31372f);
			RenderSettings.fogColor = Color.black;
			RenderSettings.skybox.SetColor ("_Tint", new Color (0.0313f, 0.0509f, 0.0862f));
		}
		IsDay = piDay;
	}
	/// <summary>
	/// Resolves the level, collects scene and HUD objects, wires the buttons and then starts the
	/// setup path that matches the network role.
	/// </summary>
	private void Start ()
	{
		GotoPurchase = false;
		SinglePlayer = PhotonNetwork.offlineMode;
		AchievementController.FinalBossFlagMultiplier = 1;
		NeverStandby ();
		// The level comes from CurrentGameInfo offline, from the room's "level" custom property on
		// the master, and from the loaded scene index minus 2 on clients, so scene index 5 means
		// level 3.
		int currentlevel = 0;
		Application.targetFrameRate = 60;
		CurrentGameController = this;
		if (PhotonNetwork.offlineMode) {
			currentlevel = CurrentGameInfo.level;
		} else if (PhotonNetwork.isMasterClient) {
			currentlevel = (int)PhotonNetwork.room.customProperties ["level"];
		} else {
			currentlevel = Application.loadedLevel - 2;
		}
		GUIGameManager.CurrentGuiManager.ApplicaSfondoLoading (currentlevel);
		IsQuitting = false;
		Players = new TrackingPlayerInfoColl ();
		Specials = new SpecialObjectInfoColl ();
		Areas = new SpecialObjectInfoColl ();
		EnemyControllers = new EnemyInfoColl ();
		Platforms = new SpecialObjectInfoColl ();
		// Collection is filled at once here, while Players and Specials are filled later in
		// SetPlayerStyle after the players exist.
		Platforms.CollectPlatform ();
		GameObject spFoundGameObject = GameObject.FindGameObjectWithTag ("platformcontroller");
		if (spFoundGameObject != null) {
			PiattaformeAnimator = GameObject.FindGameObjectWithTag ("platformcontroller").GetComponentsInChildren<Animator> ();
		}
		FirstPlayerToFinish = false;
		// Boss stages have no "vespasiano" object, so the win area stays unset there.
		if (!BossStage) {
			VespasianoController = GameObject.Find ("vespasiano").GetComponent<AreaWin> ();
		}
		MainLight = GameObject.Find ("Directional light").GetComponent<Light> ();
		SceneFogColor = RenderSettings.fogColor;
		SetLight (true);
		CurrentFruitStore = GameObject.Find ("fruitstore").GetComponent<FruitStore> ();
		CurrentFruitStore.InitComponent ();
		// The fruit store and the enemy store are components on the same "fruitstore" object.
		CurrentEnemyStore = GameObject.Find ("fruitstore").GetComponent<EnemyStore> ();
		CurrentGameController.CurrentEnemyStore.FinishLevel = false;
		GameObject GUIGame = GameObject.Find ("GUIGame");
		// Every child of GUIGame is activated first, because GameObject.Find only returns active
		// objects and the lookups below rely on it.
		foreach (Transform t in GUIGame.transform) {
			t.gameObject.SetActive (true);
		}
		ph = GetComponent<PhotonView> ();
		CurrentStory = gameObject.GetComponent<StoryModeInfo> ();
		CurrentJoypad = GetComponent<JoypadInfo> ();
		// The joypad file is checked before Load reads it.
		CurrentJoypad.checkfile ();
		CurrentJoypad.Load ();
		lscore = GameObject.Find ("GUIGame/frmGame/lscore").GetComponent<UILabel> ();
		llife = GameObject.Find ("GUIGame/frmGame/llife").GetComponent<UILabel> ();
		lcoin = GameObject.Find ("GUIGame/frmGame/lcoin").GetComponent<UILabel> ();
		lworld = GameObject.Find ("GUIGame/frmPause/lworld").GetComponent<UILabel> ();
		sfondonextlevel = GameObject.Find ("GUIGame/frmNextLevel/sfondonextlevel").GetComponent<UITexture> ();

		lpunteggiofinale = GameObject.Find ("GUIGame/frmNextLevel/lpunteggiofinale").GetComponent<UILabel> ();
		lpunteggiofinale.text = string.Empty;

		lbubble = GameObject.Find ("GUIGame/frmGame/lbubble").GetComponent<UILabel> ();
		imgbubble1 = GameObject.Find ("GUIGame/frmGame/imgbubble1");
		imgbubble2 = GameObject.Find ("GUIGame/frmGame/imgbubble2");
		imgbubble3 = GameObject.Find ("GUIGame/frmGame/imgbubble3");
		imgbubble4 = GameObject.Find ("GUIGame/frmGame/imgbubble4");
		imgsave = GameObject.Find ("GUIGame/frmGame/imgsave");
		// The save icon starts hidden; ShowSave shows it and Update hides it after K_SAVE_TIME.
		imgsave.SetActive (false);
		LastSaveTime = -20;
		imglettera5 = GameObject.Find ("GUIGame/frmGame/imglettera5");
		imglettera4 = GameObject.Find ("GUIGame/frmGame/imglettera4");
		imglettera3 = GameObject.Find ("GUIGame/frmGame/imglettera3");
		imglettera2 = GameObject.Find ("GUIGame/frmGame/imglettera2");
		imglettera1 = GameObject.Find ("GUIGame/frmGame/imglettera1");
		imglettera0 = GameObject.Find ("GUIGame/frmGame/imglettera0");
		ldepotenziamento = GameObject.Find ("GUIGame/frmGame/ldepotenziamento").GetComponent<UILabel> ();
		imgenemy = GameObject.Find ("GUIGame/frmGame/imgenemy");
		imgdepotenziamento = GameObject.Find ("GUIGame/frmGame/imgdepotenziamento");

		lenemy = GameObject.Find ("GUIGame/frmGame/lenemy").GetComponent<UILabel> ();
		floatingmessage = GameObject.Find ("GUIGame/floatingmessage").GetComponent<UILabel> ();
		animfloatingmessage = GameObject.Find ("GUIGame/floatingmessage").GetComponent<Animator> ();
		staticmessage = GameObject.Find ("GUIGame/staticmessage").GetComponent<UILabel> ();
		// The three save buttons are optional in the scene; when present they are wired and shown
		// only in offline mode.
		if (GameObject.Find ("GUIGame/frmPause/btsavea") != null) {
			btsavea = GameObject.Find ("GUIGame/frmPause/btsavea").GetComponent<UIButton> ();
			btsavea.onClick.Add (new EventDelegate (BTSaveA_OnClick));
			GameObject.Find ("GUIGame/frmPause/btsavea").SetActive (PhotonNetwork.offlineMode);
		}

		if (GameObject.Find ("GUIGame/frmPause/btsaveb") != null) {
			btsaveb = GameObject.Find ("GUIGame/frmPause/btsaveb").GetComponent<UIButton> ();
			btsaveb.onClick.Add (new EventDelegate (BTSaveB_OnClick));
			GameObject.Find ("GUIGame/frmPause/btsaveb").SetActive (PhotonNetwork.offlineMode);
		}

		if (GameObject.Find ("GUIGame/frmPause/btsavec") != null) {
			btsavec = GameObject.Find ("GUIGame/frmPause/btsavec").GetComponent<UIButton> ();			
			btsavec.onClick.Add (new EventDelegate (BTSaveC_OnClick));
			GameObject.Find ("GUIGame/frmPause/btsavec").SetActive (PhotonNetwork.offlineMode);
		}

		btpause = GameObject.Find ("GUIGame/frmGame/btpause").GetComponent<UIButton> ();
		btresume = GameObject.Find ("GUIGame/frmPause/btresume").GetComponent<UIButton> ();
		btquit = GameObject.Find ("GUIGame/frmPause/btquit").GetComponent<UIButton> ();
		btbacktomain = GameObject.Find ("GUIGame/frmGameOver/btbacktomain").GetComponent<UIButton> ();
		btnextlevel = GameObject.Find ("GUIGame/frmNextLevel/btnextlevel").GetComponent<UIButton> ();
		lnextlevel = GameObject.Find ("GUIGame/frmNextLevel/lnextlevel").GetComponent<UILabel> ();
		gobtnextlevel = GameObject.Find ("GUIGame/frmNextLevel/btnextlevel");
		golnextlevel = GameObject.Find ("GUIGame/frmNextLevel/lnextlevel");
		btquit.onClick.Add (new EventDelegate (BTQuit_OnClick));
		btbacktomain.onClick.Add (new EventDelegate (BTBackToMain_OnClick));
		btnextlevel.onClick.Add (new EventDelegate (BTNextLevel_OnClick));
		// The next-level button and label stay hidden until FinalAnimation shows one of them
		// according to the network role.
		gobtnextlevel.SetActive (false);
		golnextlevel.SetActive (false);
		// Start of the handshake: the master takes a slot and hands the level to LevelManager,
		// while each client reports its ID to the master through the Ack RPC.
		if (!PhotonNetwork.offlineMode) {
			if (PhotonNetwork.isMasterClient) {
				PushPlayer (PhotonNetwork.player.ID);
				LevelManager.CurrentManager.SendSalvaCaricaLivello (currentlevel);
			} else {
				this.ph.RPC ("Ack", PhotonTargets.MasterClient, PhotonNetwork.player.ID);
			}
		} else {
			// Offline play skips the handshake and builds the scene directly; the -1 player and
			// life arguments are read only in the branch for non-master clients.
			DisplayHUDInformation ();
			CreateScene (-1, -1, -1, -1, CurrentGameInfo.level, -1);
		}
		floatingmessage.text = string.Empty;
		staticmessage.text = string.Empty;
	}
	/// <summary>
	/// Shows the enemy icon when no effect is active; otherwise it shows the effect icon and the
	/// remaining whole seconds. For example, a length of 10 started at 100.0 and read at 103.7
	/// gives 10 - 3.7 = 6.3, shown as "6".
	/// </summary>
	private void ShowDepotenziamento ()
	{
		if (CurrentGameInfo.currentdepotenziamento == DEPOTENZIAMENTO_DISABLE) {
			imgenemy.SetActive (true);
			imgdepotenziamento.SetActive (false);
			ldepotenziamento.text = string.Empty;
		} else {
			imgenemy.SetActive (false);
			imgdepotenziamento.SetActive (true);
			ldepotenziamento.text = ((int)(CurrentGameInfo.currentdepotenziamentotimelenght - (Time.time - CurrentGameInfo.lasttimedepotenziamento))).ToString ();
		}
	}
	/// <summary>
	/// Writes life, score, coins, the enemy count and the six collected letter icons straight from
	/// CurrentGameInfo, then refreshes the effect display.
	/// </summary>
	public void DisplayHUDInformation ()
	{
		llife.text = CurrentGameInfo.life.ToString ();
		lscore.text = CurrentGameInfo.score.ToString ();
		lcoin.text = CurrentGameInfo.coin.ToString ();
		lenemy.text = CurrentGameController.EnemyAlive.ToString ();
		imglettera5.SetActive (CollectLettera.IsCollected (CurrentGameInfo.letters, CollectLettera.BUBBLE_5));
		imglettera4.SetActive (CollectLettera.IsCollected (CurrentGameInfo.letters, CollectLettera.BUBBLE_4));
		imglettera3.SetActive (CollectLettera.IsCollected (CurrentGameInfo.letters, CollectLettera.BUBBLE_3));
		imglettera2.SetActive (CollectLettera.IsCollected (CurrentGameInfo.letters, CollectLettera.BUBBLE_2));
		imglettera1.SetActive (CollectLettera.IsCollected (CurrentGameInfo.letters, CollectLettera.BUBBLE_1));
		imglettera0.SetActive (CollectLettera.IsCollected (CurrentGameInfo.letters, CollectLettera.BUBBLE_0));
		ShowDepotenziamento ();
		
		
		// Aligning OldScore with the real score stops any score roll-up that Update had in
		// progress.
		OldScore = CurrentGameInfo.score;
	}
	/// <summary>
	/// Shows the save icon and stamps the time that Update measures K_SAVE_TIME from.
	/// </summary>
	public void ShowSave ()
	{
		imgsave.SetActive (true);
		LastSaveTime = Time.time;
	}
	/// <summary>
	/// Adds the delta to the score, credits the single or multiplayer achievement counter scaled by
	/// FinalBossFlagMultiplier, and sets the step Update uses to roll the score label. The step is
	/// delta / 50, and it is at least 1 in the delta's sign.
	/// </summary>
	public void SetNewScore (long piDelta)
	{
		CurrentGameInfo.score = CurrentGameInfo.score + piDelta;
		if (CurrentGameController.SinglePlayer) {
			AchievementController.CollectedPointsSingleplayer = AchievementController.CollectedPointsSingleplayer + (piDelta * AchievementController.FinalBossFlagMultiplier);
		} else {
			AchievementController.CollectedPointsMultiplayer = AchievementController.CollectedPointsMultiplayer + (piDelta * AchievementController.FinalBossFlagMultiplier);
		}
		long segnodelta = 1;
		if (piDelta < 0) {
			segnodelta = -1;
		}
		// Integer division truncates toward zero: +120 gives a step of 2, while +30 or -30 give 0
		// and become +1 or -1 below.
		DeltaScore = piDelta / DELTASCORESTEP;
		if (DeltaScore == 0) {
			DeltaScore = segnodelta;
		}
	}
	/// <summary>
	/// Value currently shown by the score label while Update rolls it toward the real score.
	/// </summary>
	private long OldScore;
	private const long DELTASCORESTEP = 50;
	private long DeltaScore = 0;
	/// <summary>
	/// While the HUD is active, each frame expires the save icon, steps the score label, refreshes
	/// the bubble counter and the bubble icon, and updates the effect display.
	/// </summary>
	void Update ()
	{
		if (ActiveHUD) {
			if (imgsave.GetActive () && Time.time - LastSaveTime > K_SAVE_TIME) {
				imgsave.SetActive (false);
			}
			// Roll-up trace: OldScore 1000, score 1120, step 2. Each frame shows OldScore and then
			// adds 2, and when OldScore reaches or passes 1120 it is snapped to the score and the
			// step is cleared. An overshoot such as 1119 + 3 is corrected on the next frame.
			if (DeltaScore != 0)
			{
				if (DeltaScore > 0)
				{
					if (OldScore >= CurrentGameInfo.score)
					{
						OldScore = CurrentGameInfo.score;
						DeltaScore = 0;
					}
				}
				else if (DeltaScore < 0)
				{
					if (OldScore <= CurrentGameInfo.score)
					{
						OldScore = CurrentGameInfo.score;
						DeltaScore = 0;
					}
				}
				lscore.text = OldScore.ToString ();
				OldScore += DeltaScore;
			}
			// A negative counter means no bubble count to show, so the label is cleared.
			if (CurrentGameInfo.bubblecounter < 0) {
				lbubble.text = string.Empty;
			} else {
				lbubble.text = CurrentGameInfo.bubblecounter.ToString ();
			}
			// Icons change only when the color differs from last frame. oldbubblecolor starts at
			// -2, so the first frame always applies, and a code outside 0 to 4 leaves the icons as
			// they were.
			if (CurrentGameInfo.bubblecolor != oldbubblecolor) {
				switch (CurrentGameInfo.bubblecolor) {
				case COLOR_WHITE:
					imgbubble1.SetActive (false);
					imgbubble2.SetActive (false);
					imgbubble3.SetActive (false);
					imgbubble4.SetActive (false);
					break;
				case COLOR_RED:
					imgbubble1.SetActive (true);
					imgbubble2.SetActive (false);
					imgbubble3.SetActive (false);
					imgbubble4.SetActive (false);
					break;
				case COLOR_BLUE:
					imgbubble1.SetActive (false);
					imgbubble2.SetActive (true);
					imgbubble3.SetActive (false);
					imgbubble4.SetActive (false);
					break;
				case COLOR_YELLOW:
					imgbubble1.SetActive (false);
					imgbubble2.SetActive (false);
					imgbubble3.SetActive (true);
					imgbubble4.SetActive (false);
					break;
				case COLOR_RAINBOW:
					imgbubble1.SetActive (false);
					imgbubble2.SetActive (false);
					imgbubble3.SetActive (false);
					imgbubble4.SetActive (true);
					break;
				}
			}
			oldbubblecolor = CurrentGameInfo.bubblecolor;
			// A changed effect redraws the icon and label through ShowDepotenziamento; an
			// unchanged active effect only refreshes the countdown.
			if (olddepotenziamento != CurrentGameInfo.currentdepotenziamento) {
				ShowDepotenziamento ();
			} else if (CurrentGameInfo.currentdepotenziamento != DEPOTENZIAMENTO_DISABLE) {
				ldepotenziamento.text = ((int)(CurrentGameInfo.currentdepotenziamentotimelenght - (Time.time - CurrentGameInfo.lasttimedepotenziamento))).ToString ();
			}
			olddepotenziamento = CurrentGameInfo.currentdepotenziamento;
		}
	}
	/// <summary>
	/// Advances only the stored story level and saves it under the menu's current slot; no other
	/// field is copied from CurrentGameInfo here.
	/// </summary>
	public void NextLevel ()
	{
		CurrentStory.level++;
		CurrentStory.currentslot = GUIManagerMenu.CurrentSlot;
		CurrentStory.SetDate (System.DateTime.Now);
		CurrentStory.Save ();
	}
	/// <summary>
	/// Copies every tracked field of CurrentGameInfo into the story record and saves it under the
	/// slot name in lower case, so "A" and "a" are the same slot.
	/// </summary>
	public void SaveSlot (string piSlot)
	{
		CurrentStory.currentslot = piSlot.ToLower ();
		CurrentStory.SetDate (System.DateTime.Now);
		CurrentStory.life = CurrentGameInfo.life;
		CurrentStory.score = CurrentGameInfo.score;
		CurrentStory.letters = CurrentGameInfo.letters;
		CurrentStory.level = CurrentGameInfo.level;
		CurrentStory.powerup = CurrentGameInfo.powerup;
		CurrentStory.coin = CurrentGameInfo.coin;
		CurrentStory.fastcooldown = CurrentGameInfo.fastcooldown;
		CurrentStory.bubblecounter = CurrentGameInfo.bubblecounter;
		CurrentStory.bubblecolor = CurrentGameInfo.bubblecolor;
		CurrentStory.bubblepointmultiplier = CurrentGameInfo.bubblepointmultiplier;
		CurrentStory.luckyquadrifoglio = CurrentGameInfo.luckyquadrifoglio;
		CurrentStory.luckyferrodicavallo = CurrentGameInfo.luckyferrodicavallo;
		CurrentStory.currentarealoader = CurrentGameInfo.currentarealoader;
		CurrentStory.moneteraccolte = CurrentGameInfo.moneteraccolte;
		CurrentStory.nemiciuccisi = CurrentGameInfo.nemiciuccisi;
		CurrentStory.zonefruttaesplose = CurrentGameInfo.zonefruttaesplose;
		CurrentStory.oggettiesplosi = CurrentGameInfo.oggettiesplosi;
		CurrentStory.FruitCollected = CurrentGameInfo.FruitCollected;
		CurrentStory.CoinCollected = CurrentGameInfo.CoinCollected;
		CurrentStory.EnemyKilled = CurrentGameInfo.EnemyKilled;		
		CurrentStory.Save ();
	}
	/// <summary>
	/// Each save button stores the slot and also saves the achievements.
	/// </summary>
	public void BTSaveA_OnClick ()
	{
		SaveSlot ("a");
		AchievementController.SaveAch ();
	}
	public void BTSaveB_OnClick ()
	{
		SaveSlot ("b");
		AchievementController.SaveAch ();
	}
	public void BTSaveC_OnClick ()
	{
		SaveSlot ("c");
		AchievementController.SaveAch ();
	}
	/// <summary>
	/// Picks the confirmation text by role (local, master or client) and runs ConfirmQuitGame only
	/// on yes.
	/// </summary>
	public void BTQuit_OnClick ()
	{
		string message = "Do you want to quit local game?";
		if (!PhotonNetwork.offlineMode) {
			if (PhotonNetwork.isMasterClient) {
				message = "Do you want to quit this network game and close this room?";
			} else {
				message = "Do you want to quit network game and leave this room?";
			}
		}
		GUIGameManager.CurrentGuiManager.showyesnomessage (message, ConfirmQuitGame, null);
	}
	/// <summary>
	/// Turns the HUD off and restores normal time speed. The master then sends DisconnectClients to
	/// every peer including itself, while clients and offline play leave the room; OnLeftRoom loads
	/// the next scene afterwards.
	/// </summary>
	public void ConfirmQuitGame ()
	{
		ActiveHUD = false;
		Time.timeScale = 1;
		if (!PhotonNetwork.offlineMode) {
			if (PhotonNetwork.isMasterClient) {
				this.ph.RPC ("DisconnectClients", PhotonTargets.All);
			} else {
				PhotonNetwork.LeaveRoom ();
			}
		} else {
			PhotonNetwork.LeaveRoom ();
		}
	}
	/// <summary>
	/// Clearing the static game state means a later client CreateScene builds a fresh GameInfo.
	/// </summary>
	public void ConfirmDisconnect ()
	{
		CurrentGameInfo = null;
		PhotonNetwork.LeaveRoom ();
	}
	/// <summary>
	/// Photon callback. The message is skipped in single player and when the loaded scene index is
	/// 60.
	/// </summary>
	void OnDisconnectedFromPhoton ()
	{
		if (!SinglePlayer && Application.loadedLevel != 60) {
			GUIGameManager.CurrentGuiManager.showmessage ("Disconnected from Multiplayer Network",
                                                      this.ConfirmDisconnect);
		}
	}
	/// <summary>
	/// Photon callback for another player leaving: it ends the session for this player unless a
	/// boss manager exists and its boss is already dead.
	/// </summary>
	void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer)
	{
		if (CurrentBossManager == null)
		{
			ActiveHUD = false;
			AchievementController.SaveAch();
			GUIGameManager.CurrentGuiManager.showmessage("The game room has been closed", this.ConfirmDisconnect);	
		}
		else
		{
			if (!CurrentBossManager.IsDead)
			{
				ActiveHUD = false;
				AchievementController.SaveAch ();
				GUIGameManager.CurrentGuiManager.showmessage ("The game room has been closed", this.ConfirmDisconnect);
			}
		}
	}
	/// <summary>
	/// Sent to all peers by the master: the master leaves at once, while each client first shows a
	/// message whose confirmation calls ConfirmDisconnect.
	/// </summary>
	[PunRPC]
	public void DisconnectClients ()
	{
		if (PhotonNetwork.isMasterClient) {
			this.ConfirmDisconnect ();
		} else {
			ActiveHUD = false;
			GUIGameManager.CurrentGuiManager.showmessage ("Master Player close the room and quit game",
                                                      this.ConfirmDisconnect);		
		}
	}
	/// <summary>
	/// Photon callback after leaving a room: it disconnects if still connected, marks quitting, and
	/// loads "endtitles" or "main" depending on GotoPurchase.
	/// </summary>
	public void OnLeftRoom ()
	{
		PhotonNetwork.autoJoinLobby = false;
		if (PhotonNetwork.connectionState == ConnectionState.Connected) {
			PhotonNetwork.Disconnect ();
		}
		IsQuitting = true;		
		if (GotoPurchase) {
			Application.LoadLevel ("endtitles");			
		} else {
			Application.LoadLevel ("main");
		}
	}
	/// <summary>
	/// Master only: it registers the sender and counts the replies. In a room of 3 the second Ack
	/// builds the scene with the current level and life, and a repeated Ack from the same client
	/// counts again.
	/// </summary>
	[PunRPC]
	public void Ack (int piPlayerId)
	{
		if (PhotonNetwork.isMasterClient) {
			PushPlayer (piPlayerId);
			PlayerAck++;
			if (PlayerAck == PhotonNetwork.room.playerCount - 1) {
				CreateScene (-1, -1, -1, -1, CurrentGameInfo.level, CurrentGameInfo.life);
			}
		}
	}
	/// <summary>
	/// Master only: when every other player has confirmed its scene, it runs SetPlayerStyle on all
	/// peers, itself included.
	/// </summary>
	[PunRPC]
	public void Ack2 ()
	{
		if (PhotonNetwork.isMasterClient) {
			PlayerAck2++;
			if (PlayerAck2 == PhotonNetwork.room.playerCount - 1) {
				SetupPlayerFinished = true;
				this.ph.RPC ("SetPlayerStyle", PhotonTargets.All);
			}
		}
	}
	/// <summary>
	/// Places the spawn point around an area loader position, with each slot in a different
	/// quadrant, 2 units out on X and Z and 0.1 up. For example, loader (10, 0, 5) with player3
	/// gives (8, 0.1, 3).
	/// </summary>
	public void SetPlayerSpawnVector (Vector3 piVector)
	{
		switch (GetPlayerName()) {
		case "player1":
			PlayerSpawnPosition = new Vector3 (2f, 0.1f, 2f) + piVector;
			break;
		case "player2":
			PlayerSpawnPosition = new Vector3 (-2f, 0.1f, 2f) + piVector;
			break;
		case "player3":
			PlayerSpawnPosition = new Vector3 (-2f, 0.1f, -2f) + piVector;
			break;
		case "player4":
			PlayerSpawnPosition = new Vector3 (2f, 0.1f, -2f) + piVector;
			break;
		}
	}
	/// <summary>
	/// Defaults to "player1" and overrides it when the local Photon ID matches slot 2, 3 or 4,
	/// later matches winning. An ID found in no slot, as when all slots are -1, gives "player1".
	/// </summary>
	public string GetPlayerName ()
	{
		string CurrPlayer = "player1";
		if (PhotonNetwork.player.ID == NetworkGameController.CurrentPlayer2) {
			CurrPlayer = "player2";
		}
		if (PhotonNetwork.player.ID == NetworkGameController.CurrentPlayer3) {
			CurrPlayer = "player3";
		}
		if (PhotonNetwork.player.ID == NetworkGameController.CurrentPlayer4) {
			CurrPlayer = "player4";
		}
		return CurrPlayer;
	}
	/// <summary>
	/// Same slot test as GetPlayerName, mapping slots 1 to 4 to white, red, blue and yellow.
	/// </summary>
	public int GetPlayerColor ()
	{
		int CurrentPlayercolor = NetworkGameController.COLOR_WHITE;
		if (PhotonNetwork.player.ID == NetworkGameController.CurrentPlayer2) {
			CurrentPlayercolor = NetworkGameController.COLOR_RED;
		}
		if (PhotonNetwork.player.ID == NetworkGameController.CurrentPlayer3) {
			CurrentPlayercolor = NetworkGameController.COLOR_BLUE;
		}
		if (PhotonNetwork.player.ID == NetworkGameController.CurrentPlayer4) {
			CurrentPlayercolor = NetworkGameController.COLOR_YELLOW;
		}
		return CurrentPlayercolor;
	}
	/// <summary>
	/// Returns false when every object tagged "enemy" has a PhotonView (also when there are none),
	/// and true when at least one lacks one.
	/// </summary>
	private bool EnemyLoaded ()
	{
		GameObject[] EnemyChecker = GameObject.FindGameObjectsWithTag ("enemy");
		int FindedtPV = 0;
		for (int i = 0; i < EnemyChecker.Length; i++) {
			if (EnemyChecker [i].GetComponent<PhotonView> () != null) {
				FindedtPV++;
			}
		}
		if (FindedtPV == EnemyChecker.Length) {
			return false;
		} else {
			return true;
		}
	}
	public void SendStopEnemy ()
	{
		this.ph.RPC ("StopEnemy", PhotonTargets.All);
	}
	/// <summary>
	/// Every peer silences every enemy, and only the master also calls Sleep on them.
	/// </summary>
	[PunRPC]
	public void StopEnemy ()
	{
		for (int i = 0; i < this.EnemyControllers.Count; i++) {
			if (PhotonNetwork.isMasterClient) {
				this.EnemyControllers [i].Controller.Sleep ();
			}
			this.EnemyControllers[i].Controller.StopSound();
		}
	}
	/// <summary>
	/// Rebuilds EnemyControllers from the objects tagged "enemy", applying the color and id each
	/// one was instantiated with, hiding its bubble and setting ColoredMonster and EnemyAlive.
	/// </summary>
	[PunRPC]
	public void SetEnemyProperties ()
	{
		ColoredMonster = false;
		EnemyControllers.Clear ();
		GameObject[] EnemyChecker = GameObject.FindGameObjectsWithTag ("enemy");
		for (int i = 0; i < EnemyChecker.Length; i++) {
			PhotonView pv = EnemyChecker [i].GetComponent<PhotonView> ();
			if (pv == null) {
				Debug.LogError ("Errore sync nemico " + i.ToString ());
			}
			// Layout matches the data array built in CaricaEnemyAndOther: index 0 is the bubble
			// color and index 1 is the enemy id.
			object[] objData = pv.instantiationData;
			int currentcolor = (int)(objData [0]);
			string curenemyid = (string)(objData [1]);
			if (currentcolor != COLOR_WHITE) {
				ColoredMonster = true;
			}
			EnemyController ECont = EnemyChecker [i].GetComponent<EnemyController> ();
			ECont.SetMonsterColor (currentcolor, curenemyid);
			BollaController bc = EnemyChecker [i].GetComponentInChildren<BollaController> ();
			bc.SetBollaRender (false, true);
			ShutDownEnemyController sdenemycont = EnemyChecker [i].GetComponentInChildren<ShutDownEnemyController> ();
			sdenemycont.EnemyId = curenemyid;
			
			EnemyControllers.Add (new EnemyInfo (ECont.EnemyId, ECont, sdenemycont));
		}
		EnemyAlive = EnemyChecker.Length;
	}
	/// <summary>
	/// Both start at -2, which matches no color and not DEPOTENZIAMENTO_DISABLE, so the first
	/// Update always redraws.
	/// </summary>
	private int oldbubblecolor = -2;
	private int olddepotenziamento = -2;
	/// <summary>
	/// Loads the dress prefab for the zone and index from DressManager.PathVestiti, names it
	/// "dress" plus the zone, replaces any same-named dress under the zone's bone, and resets its
	/// local transform under that bone.
	/// </summary>
	public void ApplicaDressCamaleonte (int piZona, int piIndexVestito, Transform piCamaleonte)
	{
		GameObject _vestito = Instantiate (Resources.Load<GameObject> (DressManager.PathVestiti [piZona] [piIndexVestito]));
		_vestito.name = "dress" + piZona.ToString ();
		string NumeroOsso = DressManager.GetPathZona (piZona);
		Transform osso = piCamaleonte.FindChild (DressManager.GetPathZona (piZona));
		if (osso == null) {
			Debug.LogError ("impossibile trovare l'osso " + NumeroOsso);
		} else {
			// Removing the previous dress of that zone keeps a repeated application from stacking
			// two dresses on one bone.
			Transform figliocorrente = piCamaleonte.FindChild (NumeroOsso + "/" + _vestito.name);
			if (figliocorrente != null) {
				Destroy (figliocorrente.gameObject);
			}
			_vestito.transform.parent = osso;
			_vestito.transform.localPosition = new Vector3 (0f, 0f, 0f);
			_vestito.transform.localRotation = Quaternion.identity;
			_vestito.transform.localScale = Vector3.one;
		}
	}
	/// <summary>
	/// Runs on every peer (directly when offline) once all scenes exist. It resets luck flags,
	/// starts platforms, configures enemies and players, fills the collections, starts music, and
	/// launches the coroutine that turns on the HUD.
	/// </summary>
	[PunRPC]
	public void SetPlayerStyle ()
	{
		CurrentGameInfo.luckyquadrifoglio = false;
		CurrentGameInfo.luckyferrodicavallo = false;
		for (int p = 0; p < PiattaformeAnimator.Length; p++) {
			PiattaformeAnimator [p].enabled = true;
		}
		// Only the master calls SetOtherFlag on the area loaders.
		if (PhotonNetwork.isMasterClient) {
			GameObject[] allarea = GameObject.FindGameObjectsWithTag ("arealoader");
			foreach (GameObject _go in allarea) {
				AreaLoaderController co = _go.GetComponent<AreaLoaderController> ();
				co.SetOtherFlag ();
			}
		}
		SetEnemyProperties ();
		if (PhotonNetwork.isMasterClient) {
			AttachProximityController ();
		}
		// Each player's instantiation data, written in CreateScene, is its name, its color code
		// and its dress string.
		GameObject[] AllPlayers = GameObject.FindGameObjectsWithTag ("Player");
		foreach (GameObject _OGO in AllPlayers) {
			PhotonView InstantiatePV = _OGO.GetComponent<PhotonView> ();
			if (InstantiatePV == null) {
				Debug.LogError ("Errore sync");
			}
			object[] InstantiateData = InstantiatePV.instantiationData;
			string currentname = (string)(InstantiateData [0]);
			int currentcolor = (int)(InstantiateData [1]);
			string currentdress = (string)(InstantiateData [2]);
			_OGO.name = currentname;
			GameObject areaObject = _OGO.transform.FindChild ("area").gameObject;
			areaObject.GetComponent<Renderer> ().material.color = BubbleUtility.GetPlayerColor (currentcolor);
			areaObject.SetActive (true);
			// The dress string must split on '-' into exactly 5 parts. Each part is parsed and
			// range-checked, so "0-2-1-0-3" puts index 2 in zone 1, and a bad part is logged and
			// skipped.
			string[] dresses = currentdress.Split ('-');
			if (dresses.Length == 5) {
				for (int k = 0; k < DressManager.DressIndexis.Length; k++) {
					int indexk;
					if (int.TryParse (dresses [k], out indexk) && IsDressIndexValid (k, indexk)) {
						ApplicaDressCamaleonte (k, indexk, _OGO.transform);
					} else {
						Debug.LogError ("formato vestiti non valido per il camaleonte");
					}
				}
			} else {
				Debug.LogError ("formato vestiti non valido per il camaleonte");
			}
			BlinkController bc = _OGO.GetComponent<BlinkController> ();
			bc.InitComponent ();
			CamaleontePlayerController CPC = _OGO.GetComponent<CamaleontePlayerController> ();
			// Only a player whose controller is enabled, such as the local one CreateScene
			// enabled, sends the current bubble color.
			if (CPC.enabled) {
				CPC.SendChangeBubbleColor (CurrentGameInfo.bubblecolor);
			}
			
		}
		Players.CollectPlayer ();
		Specials.CollectObject ();
		// Master ID is taken only here, after every peer has finished setup.
		MasterPlayerId = PhotonNetwork.masterClient.ID;
		// An AudioListener is added to the "bgmusic" object, and every AudioSource on it is stored
		// on the local player's controller and started.
		Transform listerTransform = GameObject.Find ("bgmusic").transform;
		AudioListener _AL = listerTransform.gameObject.AddComponent<AudioListener> ();
		_AL.enabled = true;
		CurrentPlayerController.bgmusic = listerTransform.GetComponents<AudioSource> ();
		for (int bg = 0; bg < CurrentPlayerController.bgmusic.Length; bg++) {
			CurrentPlayerController.bgmusic [bg].Play ();
		}
		MaterialeMerdone = Instantiate (Resources.Load<GameObject> ("materialipesanti/merdonishader"));
		MaterialeMerdone.transform.position = CurrentPlayerController.transform.position;
		// The skip-level trigger is active only in developer mode.
		GameObject go_skip_level = GameObject.Find ("skipleveltrigger");
		if (go_skip_level != null) {
			go_skip_level.SetActive (GUIManagerMenu.DeveloperMode);
		}
		// A string of every letter, digit and common punctuation mark, sent to the HUD text
		// display at a point ten million units away on each axis.
		string bgroundtext = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()-_+=~`[]{}|\\:;\"'<>,.?/ ";
		CurrentGameController.CurrentFruitStore.SendDisplayHudText (bgroundtext, 0.3f, 1, 1, 1, false, new Vector3 (-10000000, -10000000, -10000000));
		//Bosslevel
		GameObject _GOBossManager = GameObject.FindGameObjectWithTag ("bossmanager");
		if (_GOBossManager != null) {
			CurrentBossManager = _GOBossManager.GetComponent<BossManager> ();
			CurrentBossManager.Configuration.Init ();
			CurrentBossManager.GeneraCycleId ();
			CurrentBossManager.StartAnim ();
		}
		StartCoroutine (StartTheGameAndKillTheMerdone ());
	}
	/// <summary>
	/// A dress index is valid when the zone's collection exists and 0 &lt;= index &lt; Count; with
	/// 4 dresses, 0 to 3 pass and 4 fails.
	/// </summary>
	private static bool IsDressIndexValid (int piZona, int piIndexVestito)
	{
		ICollection vestiti = DressManager.PathVestiti [piZona];
		return vestiti != null && piIndexVestito >= 0 && piIndexVestito < vestiti.Count;
	}
	/// <summary>
	/// After two seconds it destroys the temporary object and shows the HUD. Offline it then
	/// autosaves slot "a" and, on level 0, shows "tip01" a second later if it was never shown.
	/// </summary>
	private IEnumerator StartTheGameAndKillTheMerdone ()
	{
		yield return new WaitForSeconds (2);
		Destroy (MaterialeMerdone);
		GUIGameManager.CurrentGuiManager.ShowGameHud ();
		ActiveHUD = true;
		DisplayHUDInformation ();
		if (PhotonNetwork.offlineMode) {
			SaveSlot ("a");
			if (CurrentGameInfo.level == 0 && !TipperController.AlreadyShowTip ("tip01")) {
				StartCoroutine (ShowStartUpTip ());
			}
		}
		yield break;
	}
	IEnumerator ShowStartUpTip ()
	{
		yield return new WaitForSeconds (1);
		GUIGameManager.CurrentGuiManager.GotoTip ("tip01", false);
		yield break;
	}
	/// <summary>
	/// Sets hard shadows on every light tagged "light" when the system supports shadows, and no
	/// shadows otherwise.
	/// </summary>
	private void DisableShadow ()
	{
		GameObject[] lights = GameObject.FindGameObjectsWithTag ("light");
		foreach (GameObject l in lights) {
			Light spot = l.GetComponent<Light> ();
			if (spot != null) {
				if (SystemInfo.supportsShadows) {
					spot.shadows = LightShadows.Hard;
				} else {
					spot.shadows = LightShadows.None;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Called only on the master from CreateScene. It walks Flags in order and network-spawns
	/// coins, fruit zones, enemies and jars, skipping ids already recorded as collected, exploded
	/// or killed, then enables proximity logic and syncs enemy properties.
	/// </summary>
	public void CaricaEnemyAndOther ()
	{
		EnemyAlive = 0;
		GameObject current = null;
		NavMeshAgent currentnav = null;
		EnemyController currentenemy = null;
		List<Vector3> EnemyPositions = new List<Vector3> ();
		string lastenemyid = string.Empty;
		int lastenemytype = 0;
		int lastcolorbubble = 0;
		int currentflagtype = 0;
		int currentenemytype = 0;
		int currentcolorbubble = 0;
		string currentenemyid = string.Empty;
		float currentx = 0;
		float currenty = 0;
		float currentz = 0;
		string currentarea = string.Empty;
		foreach (FlagInfo CurrentFlag in Flags) {
			currentflagtype = CurrentFlag.FlagType;
			currentenemytype = CurrentFlag.EnemyType;
			currentcolorbubble = CurrentFlag.BubbleColor;
			currentenemyid = CurrentFlag.EnemyId;
			currentx = CurrentFlag.x;
			currenty = CurrentFlag.y;
			currentz = CurrentFlag.z;
			// Coin ids are the running numbers CreateScene assigned ("0", "1", ...), so
			// moneteraccolte holds those strings.
			if (currentflagtype == GUIGameManager.MONETA_TYPE && CurrentGameInfo.moneteraccolte.IndexOf (currentenemyid) == -1) {
				object[] _data = new object[1] { CurrentFlag.EnemyId };
				GameObject gocoin = PhotonNetwork.Instantiate ("moneta", new Vector3 (currentx, currenty, currentz), Quaternion.identity, 0, _data);
			}
			// zona frutta   
			if (currentflagtype == GUIGameManager.FRUTTA_TYPE && CurrentGameInfo.zonefruttaesplose.IndexOf (currentenemyid) == -1) {
				object[] _data = new object[1] { CurrentFlag.EnemyId };
				GameObject gofruit = PhotonNetwork.Instantiate ("fruitzone", new Vector3 (currentx, currenty, currentz), Quaternion.identity, 0, _data);
			}
			if (currentflagtype == GUIGameManager.ENEMY_TYPE) {
				if (CurrentGameInfo.nemiciuccisi.IndexOf (currentenemyid) == -1) {
					// Consecutive enemy flags with the same id form one waypoint list. For E "a"
					// p1, E "a" p2, E "b" p3, reaching p3 spawns "a" with [p1, p2], and the loop's
					// end spawns "b" with [p3]; a non-adjacent repeat of an id starts a new enemy.
					if (currentenemyid != lastenemyid) {
						if (EnemyPositions.Count > 0) {
							// A group of one waypoint is logged but still spawned.
							if (EnemyPositions.Count == 1) {
								Debug.LogError ("Errore waypoint mostri");
							}
							string _prefabname = BubbleUtility.GetEnemyPrefabName (lastenemytype);							
							object[] _data = new object[2]{ lastcolorbubble, lastenemyid };
							current = PhotonNetwork.Instantiate (_prefabname, 
                                  EnemyPositions [0], Quaternion.identity, 0, _data);
							currentnav = current.GetComponent<NavMeshAgent> ();
							currentenemy = current.GetComponent<EnemyController> ();
							currentenemy.Waypoints = EnemyPositions.ToArray ();
							current.transform.position = currentenemy.Waypoints [0];
							// The enemy starts at its first waypoint with CurrentWayPoint set to
							// the last index.
							currentenemy.CurrentWayPoint = currentenemy.Waypoints.Length - 1;
							currentnav.enabled = true;
							currentenemy.enabled = true;
							EnemyPositions.Clear ();
						}
					}
					EnemyPositions.Add (new Vector3 (currentx, currenty, currentz));
					lastenemyid = currentenemyid;
					lastenemytype = currentenemytype;
					lastcolorbubble = currentcolorbubble;
				}
			} else {
				// Jar flags spawn a red jar unless the type is blue or yellow, turned 90 degrees
				// about Y.
				if (currentflagtype == GUIGameManager.BARATTOLO_BLU_TYPE ||
                    currentflagtype == GUIGameManager.BARATTOLO_ROSSO_TYPE ||
                    currentflagtype == GUIGameManager.BARATTOLO_GIALLO_TYPE) {
					string _resourcestring = "barattolorosso";
					switch (currentflagtype) {
					case GUIGameManager.BARATTOLO_BLU_TYPE:
						_resourcestring = "barattoloblu";
						break;
					case GUIGameManager.BARATTOLO_GIALLO_TYPE:
						_resourcestring = "barattologiallo";
						break;
					}
					Quaternion _rot = Quaternion.identity;
					_rot.eulerAngles = new Vector3 (0f, 90f, 0f);
					GameObject _go = PhotonNetwork.Instantiate (_resourcestring, new Vector3 (currentx, currenty, currentz), _rot, 0);
				}
			}
		}
		// The last enemy group never meets an id change inside the loop, so it is spawned here.
		if (EnemyPositions.Count > 0 && CurrentGameInfo.nemiciuccisi.IndexOf (lastenemyid) == -1) {
			string _prefabname = BubbleUtility.GetEnemyPrefabName (lastenemytype);
			object[] _data = new object[2]{ lastcolorbubble, lastenemyid };
			current = PhotonNetwork.Instantiate (_prefabname, 
                                  EnemyPositions [0], Quaternion.identity, 0, _data);
			currentnav = current.GetComponent<NavMeshAgent> ();
			currentenemy = current.GetComponent<EnemyController> ();
			currentenemy.Waypoints = EnemyPositions.ToArray ();
			current.transform.position = currentenemy.Waypoints [0];
			currentenemy.CurrentWayPoint = currentenemy.Waypoints.Length - 1;
			currentnav.enabled = true;
			currentenemy.enabled = true;
			EnemyPositions.Clear ();
		}
		// The master applies enemy properties locally first and then asks every other peer to
		// apply them.
		AttachProximityController ();
		if (PhotonNetwork.isMasterClient) {
			SetEnemyProperties ();
			this.ph.RPC ("SetEnemyProperties", PhotonTargets.Others);
		}
	}
	/// <summary>
	/// Every tagged enemy that has a ProximityController gets SetPlayerPosition called and the
	/// controller enabled.
	/// </summary>
	public void AttachProximityController ()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("enemy");
		foreach (GameObject res in enemies) {
			if (res.GetComponent<ProximityController> () != null) {
				ProximityController pc = res.GetComponent<ProximityController> ();
				pc.SetPlayerPosition ();
				pc.enabled = true;
			}
		}
	}
	/// <summary>
	/// Takes the flags of type 5, sorts them by Area ascending and network-spawns an area loader
	/// for each. Only the one matching currentarealoader is active, so areas 2, 0, 1 with current 1
	/// spawn as 0, 1, 2 with only area 1 active.
	/// </summary>
	public void CaricaAreaLoader ()
	{
		List<FlagInfo> _mylist = Flags.FindAll ((FlagInfo obj)=>{
			if (obj.FlagType == 5) {
				return true;
			} else {
				return false;
			}
		});
		//Ordermento Area Loader
		
		_mylist.Sort(delegate(FlagInfo x, FlagInfo y) {
			return x.Area.CompareTo(y.Area);});
		foreach (FlagInfo f in _mylist) {
			GameObject _go = PhotonNetwork.Instantiate ("arealoader", new Vector3 (f.x, f.y, f.z), Quaternion.identity, 0);
			AreaLoaderController _al = _go.GetComponent<AreaLoaderController> ();
			_al.Area = f.Area;
			_al.IsActive = false;
			if (f.Area == CurrentGameInfo.currentarealoader) {
				_al.IsActive = true;
			}
		}
	}
	/// <summary>
	/// Removes every tip zone whose tip has already been shown.
	/// </summary>
	public void SetTipVisited ()
	{
		GameObject[] ATip = GameObject.FindGameObjectsWithTag ("tipzone");
		foreach (GameObject gtp in ATip) {
			TipperController _tc = gtp.GetComponent<TipperController> ();
			if (TipperController.AlreadyShowTip (_tc.TipToShow)) {
				GameObject.Destroy (gtp);
			}
		}
	}
	/// <summary>
	/// Gives each bubble object 1 to 3 fruit drops (the int Range upper bound is exclusive) and 3D
	/// audio with linear rolloff from 2.5 to 25 units. Offline it removes the objects whose ids are
	/// already recorded as exploded.
	/// </summary>
	private void FiltraBubbleObject ()
	{
		GameObject[] ABobject = GameObject.FindGameObjectsWithTag ("bubbleobject");		
		foreach (GameObject gtp in ABobject) {
			BubbleObjectController bc = gtp.GetComponentInChildren<BubbleObjectController> ();			
			bc.FruitDrops=UnityEngine.Random.Range(1,4);
			bc.enabled = true;
			AudioSource[] allaudiosource=gtp.GetComponentsInChildren<AudioSource>();
			foreach(AudioSource _as in allaudiosource)
			{
				_as.spatialBlend=1;
				_as.minDistance=2.5f;
				_as.maxDistance=25f;
				_as.dopplerLevel=0;
				_as.rolloffMode=AudioRolloffMode.Linear;
			}
			if (PhotonNetwork.offlineMode) {
				if (CurrentGameInfo.oggettiesplosi.IndexOf (bc.BubbleObjectId) != -1) {                    
					DestroyImmediate (gtp);
				}
			}
		}
	}
	/// <summary>
	/// Runs on the master (from Ack, or from Start offline) and on clients through the master's
	/// RPC. It loads the map sheet, spawns networked content on the master, and spawns the local
	/// player, then continues the handshake.
	/// </summary>
	[PunRPC]
	public void CreateScene (int piPlayer1, int piPlayer2, int piPlayer3, int piPlayer4,int piLevel,int piLife)
	{
		ActiveHUD = false;
		
		if (!PhotonNetwork.isMasterClient) {
			CurrentPlayer1 = piPlayer1;
			CurrentPlayer2 = piPlayer2;
			CurrentPlayer3 = piPlayer3;
			CurrentPlayer4 = piPlayer4;
			SetupPlayerFinished = true;
			if(!PhotonNetwork.offlineMode)
			{
				// First level joined by a client: life is playerCount times TOTAL_LIFE_NETWORK (3
				// players give three times that value), score comes from the account and level
				// from the room. A client that already has a GameInfo advances its own level by
				// one and resets per-level counters.
				if(CurrentGameInfo==null)
				{
					int _clevel=(int)PhotonNetwork.room.customProperties ["level"];
					CurrentGameInfo=new GameInfo();
					CurrentGameInfo.life=PhotonNetwork.room.playerCount * GameInfo.TOTAL_LIFE_NETWORK;
	                CurrentGameInfo.score=OnlineAccountController.currentpoints;					
					CurrentGameInfo.letters=0;
					CurrentGameInfo.level=_clevel;
					CurrentGameInfo.powerup=0;
					CurrentGameInfo.bubblecolor=NetworkGameController.COLOR_WHITE;
					CurrentGameInfo.bubblecounter=-1;
					CurrentGameInfo.bubblepointmultiplier=1;
					CurrentGameInfo.currentarealoader=0;					
					CurrentGameInfo.FruitCollected=0;
					CurrentGameInfo.CoinCollected=0;
					CurrentGameInfo.EnemyKilled=0;					
				}
				else
				{
					CurrentGameInfo.level=CurrentGameInfo.level+1;			
					CurrentGameInfo.currentarealoader=0;	
					CurrentGameInfo.FruitCollected = 0;
					CurrentGameInfo.CoinCollected = 0;
					CurrentGameInfo.EnemyKilled = 0;
				}
			}
			
		}
		Flags = new List<FlagInfo> ();
		Flags.Clear ();
		lworld.text = "world " + LevelManager.LevelToString (piLevel);
		// The map sheet is a text resource under "MapSheets/" named by LevelManager.LevelToString
		// for the level argument.
		TextAsset _mappadalvedere = Resources.Load<TextAsset> (@"MapSheets/" + LevelManager.LevelToString (piLevel));
		using (TextReader reader = new StringReader (_mappadalvedere.text)) {
			int currenttype = 0;
			int currentenemytype = 0;
			int currentcolorbubble = 0;
			int currentarea = 0;
			string currentenemyid = string.Empty;
			float currentx = 0f;
			float currenty = 0f;
			float currentz = 0f;
			int currentmultiplayer = 0;
			int numeromonetaeltritubi=0;
			string LineaCorrente = string.Empty;
			// Each useful line has nine space-separated fields: type, enemy type, bubble color,
			// id, x, y, z, area and multiplayer flag. Lines with a different field count are
			// ignored, and a malformed number makes Parse throw.
			do {
				LineaCorrente = reader.ReadLine ();
				if (LineaCorrente != null) {
					string[] _splittedline = LineaCorrente.Split (' ');
					if (_splittedline.Length == 9) {
						currenttype = int.Parse (_splittedline [0]);
						currentenemytype = int.Parse (_splittedline [1]);
						currentcolorbubble = int.Parse (_splittedline [2]);
						currentenemyid = _splittedline [3];
						currentx = float.Parse (_splittedline [4]);
						currenty = float.Parse (_splittedline [5]);
						currentz = float.Parse (_splittedline [6]);
						currentarea = int.Parse (_splittedline [7]);
						currentmultiplayer = int.Parse (_splittedline [8]);
						FlagInfo _f = new FlagInfo ();
						_f.FlagType = currenttype;
						_f.EnemyType = currentenemytype;
						_f.BubbleColor = currentcolorbubble;
						_f.EnemyId = currentenemyid;
						_f.x = currentx;
						_f.y = currenty;
						_f.z = currentz;
						_f.Area = currentarea;						
						_f.MultiPlayer = currentmultiplayer;
						// Coin ids from the file are replaced by a running count in file order,
						// and the count advances even for coins filtered out below.
						if(_f.FlagType==GUIGameManager.MONETA_TYPE)
						{
							_f.EnemyId=numeromonetaeltritubi.ToString();
							numeromonetaeltritubi++;
						}
						// With 2 or fewer players only flags whose multiplayer column is 0 are
						// kept; with 3 or 4 players every flag is kept.
						if (PhotonNetwork.room.playerCount<=2)
						{
							if (_f.MultiPlayer==0)
							{
								Flags.Add (_f);
							}
						}
						else
						{
							Flags.Add (_f);
						}
						// The spawn point comes from the area loader flag matching
						// currentarealoader, whether or not that flag was kept; if several match,
						// the last one read wins.
						if (_f.FlagType == 5) {
							if (_f.Area == CurrentGameInfo.currentarealoader) {
								SetPlayerSpawnVector (
										            new Vector3 (currentx, currenty, currentz));
							}
						}
					}
				}
			} while (LineaCorrente != null);			
		}
		// Only the master spawns networked objects; clients receive them through Photon.
		if (PhotonNetwork.isMasterClient) {
			CaricaAreaLoader ();
			CaricaEnemyAndOther ();
		}
		// Bubble objects are scene objects, so every peer configures and filters its own copy.
		FiltraBubbleObject ();
		Areas.Clear ();
		GameObject cage = null;
		if (GlobalZoomOut) {
			cage = Resources.Load<GameObject> ("SceneUtility/zoomcage");
		}
		// Found by tag, so on a client this holds the networked loaders that have already arrived.
		GameObject[] foundareas = GameObject.FindGameObjectsWithTag ("arealoader");
		foreach (GameObject result in foundareas) {
			AreaLoaderController alc = result.GetComponent<AreaLoaderController> ();
			SpecialObjectInfo soi = new SpecialObjectInfo ();
			soi.ObjectId = "area" + alc.Area.ToString ();
			soi.GObject = result;
			soi.TObject = result.transform;
			Areas.Add (soi);
			if (GlobalZoomOut) {
				GameObject gcage = Instantiate (cage);
				gcage.transform.position = result.transform.position;
				gcage.transform.rotation = result.transform.rotation;
			}
		}
		SetTipVisited ();
		
		// The instantiation data order (name, color, dress string) is what SetPlayerStyle reads
		// back for every player.
		string SpawnPlayerName = GetPlayerName ();
		object[] instantiateData = new object[3] { SpawnPlayerName, GetPlayerColor (), DressManager.DressIndexesToString () };
		GameObject newPlayer = PhotonNetwork.Instantiate ("camaleonte", this.PlayerSpawnPosition, 
                                                                  this.PlayerSpawnRotation, 0, instantiateData);		
		newPlayer.name = GetPlayerName ();
		newPlayer.GetComponent<CamaleontePlayerController> ().enabled = true;
		CamaleontePlayerController CPC = newPlayer.GetComponent<CamaleontePlayerController> ();
		CPC.CurrentCamera = GameObject.Find ("MainCamera").transform;
		CPC.CurrentListener = GameObject.Find ("bgmusic").transform;
		CPC.GlobalCanJump = GlobalCanJump;
		// A fastcooldown of 0 keeps the default cooldown and any other value uses the fast one; a
		// value of 2 also turns on the extended fire range.
		if (CurrentGameInfo.fastcooldown==0){	
			CPC.CoolDown =CamaleontePlayerController.DEFAULT_COOLDOWN;
		} else {
			CPC.CoolDown =CamaleontePlayerController.FAST_COOLDOWN;
		}
		if(CurrentGameInfo.fastcooldown==2){
			CPC.SendSetFireRange(true);
		}else{
			CPC.SendSetFireRange(false);
		}
		CurrentPlayer = newPlayer;
		CurrentPlayerController = CPC;
		// The master forwards the slots, level and life so each client runs CreateScene, each
		// client confirms with Ack2, and offline play goes straight to SetPlayerStyle.
		if (!PhotonNetwork.offlineMode) {
			if (PhotonNetwork.isMasterClient) {
				this.ph.RPC ("CreateScene", PhotonTargets.Others, 
                         CurrentPlayer1, CurrentPlayer2, CurrentPlayer3, CurrentPlayer4,CurrentGameInfo.level,CurrentGameInfo.life);
			} else {
				this.ph.RPC ("Ack2", PhotonTargets.MasterClient);
			}
		} else {
			SetPlayerStyle ();
		}
	}
	/// <summary>
	/// Sends the Morte RPC to every peer, this one included.
	/// </summary>
	public void EndNetworkGame ()
	{
		this.ph.RPC ("Morte", PhotonTargets.All);
	}
	/// <summary>
	/// Sends the Win RPC with the winner's id to every peer, this one included.
	/// </summary>
	public void EndLevel (string piWinner)
	{
		this.ph.RPC ("Win", PhotonTargets.All, piWinner);
	}
	/// <summary>
	/// Each peer saves achievements, reports the level end using the scene index minus 2, stops
	/// every player's control and effect, resets animator parameters, and finds the winner by
	/// PlayerId before starting the final animation.
	/// </summary>
	[PunRPC]
	public void Win (string piWinner)
	{
		AchievementController.SaveAch();
		AchievementController.EndLevel (Application.loadedLevel-2, SinglePlayer);
		GUIGameManager.CurrentGuiManager.hideallwindows ();
		CurrentGameController.CurrentEnemyStore.FinishLevel = true;
		int _winplayerindex = -1;
		for (int i = 0; i < CurrentGameController.Players.Count; i++) {
			CurrentGameController.Players [i].Controller.enabled = false;
			CurrentGameController.Players [i].Controller.SetDepotenziamento (NetworkGameController.DEPOTENZIAMENTO_DISABLE, NetworkGameController.DEPOTENZIAMENTO_DEFAULT_TIME);
			CurrentGameController.Players [i].Controller.SetBlinker (false);
			Animator anim = CurrentGameController.Players [i].TPlayer.gameObject.GetComponent<Animator> ();
			anim.SetFloat ("speed", 0F);
			anim.SetBool ("longidle", false);
			anim.SetBool ("jump", false);
			anim.SetBool ("flying", false);
			anim.SetBool ("damage", false);
			anim.SetBool ("death", false);
			anim.SetBool ("win", false);
			if (CurrentGameController.Players [i].PlayerId == piWinner) {
				_winplayerindex = i;
			}
		}
		StartCoroutine (FinalAnimation (_winplayerindex));
	}
	/// <summary>
	/// Hides the other players at the win position, then plays three camera steps (about 2, 2 and 3
	/// seconds) before tallying the bonus line by line with 0.3 second pauses. The bonus is fruits
	/// times 10 plus coins times 50 plus enemies times 30 plus 500 if first: 12, 3, 5 and first
	/// give 120 + 150 + 150 + 500 = 920.
	/// </summary>
	IEnumerator FinalAnimation (int WinnerIndex)
	{
		int currentplayer = 0;
		while (currentplayer < CurrentGameController.Players.Count) {
			if (currentplayer != WinnerIndex) {
				CurrentGameController.Players [currentplayer].Controller.SetVisible (false);
				CurrentGameController.Players [currentplayer].TPlayer.position = CurrentGameController.VespasianoController.WinPosition.position;
				CurrentGameController.Players [currentplayer].TPlayer.rotation = CurrentGameController.VespasianoController.WinPosition.rotation;
			}
			currentplayer++;
		}
		Camera MainCamera = CurrentGameController.Specials ["MainCamera"].TObject.GetComponent<Camera> ();
		CurrentGameController.Players [WinnerIndex].TPlayer.position = CurrentGameController.VespasianoController.WinPosition.position;
		CurrentGameController.Players [WinnerIndex].TPlayer.rotation = CurrentGameController.VespasianoController.WinPosition.rotation;
		CurrentGameController.Players [WinnerIndex].Controller.SetVisible (false);
		CurrentGameController.VespasianoController.CameraStep1.enabled = true;
		MainCamera.enabled = false;
		yield return new WaitForSeconds (2);
		CurrentGameController.Players [WinnerIndex].Controller.PlayFineSchema ();
		CurrentGameController.VespasianoController.CameraStep2.enabled = true;
		CurrentGameController.VespasianoController.CameraStep1.enabled = false;
		yield return new WaitForSeconds (2);
		Animator anim = CurrentGameController.Players [WinnerIndex].TPlayer.GetComponent<Animator> ();
		anim.SetBool ("win", true);
		yield return new WaitForSeconds (0.2f);
		CurrentGameController.Players [WinnerIndex].Controller.SetVisible (true);
		CurrentGameController.VespasianoController.CameraStep3.enabled = true;
		CurrentGameController.VespasianoController.CameraStep2.enabled = false;
		yield return new WaitForSeconds (3);
		MainCamera.transform.position = CurrentGameController.VespasianoController.CameraStep3.transform.position;
		MainCamera.transform.rotation = CurrentGameController.VespasianoController.CameraStep3.transform.rotation;
		MainCamera.enabled = true;
		CurrentGameController.VespasianoController.CameraStep3.enabled = false;
		GUIGameManager.CurrentGuiManager.GotoNextLevel ();
		int GoalScore = 0;
		CurrentGameController.Players [WinnerIndex].Controller.PlayPuntiFinale ();
		yield return new WaitForSeconds (0.3f);
		lpunteggiofinale.text = "EXTRA BONUS:\r\n\r\n";
		CurrentGameController.Players [WinnerIndex].Controller.PlayPuntiFinale ();
		yield return new WaitForSeconds (0.3f);
		lpunteggiofinale.text = lpunteggiofinale.text + "FRUITS COLLECTED:   " + CurrentGameInfo.FruitCollected.ToString () + "  x  10  =  " + ((CurrentGameInfo.FruitCollected) * 10).ToString () + "\r\n";
		CurrentGameController.Players [WinnerIndex].Controller.PlayPuntiFinale ();
		yield return new WaitForSeconds (0.3f);
		lpunteggiofinale.text = lpunteggiofinale.text + "COINS COLLECTED:   " + CurrentGameInfo.CoinCollected.ToString () + "  x  50  =  " + (CurrentGameInfo.CoinCollected * 50).ToString () + "\r\n";
		CurrentGameController.Players [WinnerIndex].Controller.PlayPuntiFinale ();
		yield return new WaitForSeconds (0.3f);
		lpunteggiofinale.text = lpunteggiofinale.text + "ENEMIES EXPLODED:   " + CurrentGameInfo.EnemyKilled.ToString () + "  x  30  =  " + (CurrentGameInfo.EnemyKilled * 30).ToString () + "\r\n";
		CurrentGameController.Players [WinnerIndex].Controller.PlayPuntiFinale ();
		yield return new WaitForSeconds (0.3f);
		if (FirstPlayerToFinish) {
			lpunteggiofinale.text = lpunteggiofinale.text + "GOAL BONUS:   500 \r\n\r\n";
			GoalScore = 500;
		} else {
			lpunteggiofinale.text = lpunteggiofinale.text + "GOAL BONUS:   0 \r\n\r\n";
		}
		CurrentGameController.Players [WinnerIndex].Controller.PlayPuntiFinale ();
		yield return new WaitForSeconds (0.3f);
		int finalscore = CurrentGameInfo.FruitCollected * 10 + CurrentGameInfo.CoinCollected * 50 + CurrentGameInfo.EnemyKilled * 30 + GoalScore;
		lpunteggiofinale.text = lpunteggiofinale.text + "TOTAL BONUS SCORE:   " + finalscore.ToString () + "\r\n\r\n";
		CurrentGameController.Players [WinnerIndex].Controller.PlayPuntiFinale ();
		yield return new WaitForSeconds (0.3f);
		// The bonus goes into the score and the achievement counter without the boss multiplier
		// that SetNewScore applies.
		CurrentGameInfo.score = CurrentGameInfo.score + finalscore;
		if (CurrentGameController.SinglePlayer) {
			AchievementController.CollectedPointsSingleplayer = AchievementController.CollectedPointsSingleplayer + finalscore;
		} else {
			AchievementController.CollectedPointsMultiplayer = AchievementController.CollectedPointsMultiplayer + finalscore;
		}
		lpunteggiofinale.text = lpunteggiofinale.text + "YOUR FINAL SCORE:   " + CurrentGameInfo.score.ToString () + "\r\n\r\n";
		// Only the master gets the next-level button; clients see the label instead.
		if (PhotonNetwork.isMasterClient) {
			gobtnextlevel.SetActive (true);
			golnextlevel.SetActive (false);
		} else {
			gobtnextlevel.SetActive (false);
			golnextlevel.SetActive (true);

		}
		yield break;


	}
	/// <summary>
	/// Each peer disables player control, plays the death animation, shuts down every enemy that
	/// still exists and opens the game over screen.
	/// </summary>
	[PunRPC]
	public void Morte ()
	{
		for (int i = 0; i < CurrentGameController.Players.Count; i++) {
			CurrentGameController.Players [i].Controller.ControlEnable = false;
			Animator anim = CurrentGameController.Players [i].TPlayer.gameObject.GetComponent<Animator> ();
			anim.SetFloat ("speed", 0F);
			anim.SetBool ("longidle", false);
			anim.SetBool ("jump", false);
			anim.SetBool ("flying", false);
			anim.SetBool ("damage", false);
			anim.SetBool ("win", false);
			anim.SetBool ("death", true);
		}
		for (int i = 0; i < CurrentGameController.EnemyControllers.Count; i++) {
			if (CurrentGameController.EnemyControllers [i].Controller != null) {
				CurrentGameController.EnemyControllers [i].Controller.ShutDown ();	
			}
		}
		GUIGameManager.CurrentGuiManager.GotoGameOver ();
	}
	
	
	
	/// <summary>
	/// Leaving the room triggers OnLeftRoom, which loads the next scene.
	/// </summary>
	public void BTBackToMain_OnClick ()
	{	
		PhotonNetwork.LeaveRoom ();	
	}
	
	/// <summary>
	/// Shows the floating message on every other peer but not on this one.
	/// </summary>
	public void SendMessageToOtherPlayer (string piMessage)
	{
		this.ph.RPC ("DisplayFloatingMessage", PhotonTargets.Others, piMessage);
	}
	/// <summary>
	/// Shows the floating message on every peer, this one included.
	/// </summary>
	public void SendMessageToAllPlayer (string piMessage)
	{
		this.ph.RPC ("DisplayFloatingMessage", PhotonTargets.All, piMessage);
	}
	/// <summary>
	/// Sets the text and fires the "showmessage" animator trigger.
	/// </summary>
	[PunRPC]
	public void DisplayFloatingMessage (string piMessage)
	{
		floatingmessage.text = piMessage;
		animfloatingmessage.SetTrigger ("showmessage");
	}
	public void DisplayStaticMessage (string piMessage)
	{
		staticmessage.text = piMessage;
	}
	/// <summary>
	/// Stores the score in the account online, raises the account's highest level, and empties the
	/// slots and per-level records. It then advances the level, writes it into the room's "level"
	/// property that Start reads on the master, and loads it through LevelManager.
	/// </summary>
	public void ProcedeToNextLevel()
	{
		if (!PhotonNetwork.offlineMode)
		{
			OnlineAccountController.currentpoints = CurrentGameInfo.score;
		}
		if (CurrentGameInfo.level + 1 > OnlineAccountController.currentlevel)
		{
			OnlineAccountController.currentlevel = CurrentGameInfo.level + 1;
		}
		CurrentPlayer1 = -1;
		CurrentPlayer2 = -1;
		CurrentPlayer3 = -1;
		CurrentPlayer4 = -1;
		SetupPlayerFinished = false;
		CurrentGameInfo.level++;
		CurrentGameInfo.currentarealoader = 0;
		CurrentGameInfo.moneteraccolte.Clear();
		CurrentGameInfo.nemiciuccisi.Clear();
		CurrentGameInfo.zonefruttaesplose.Clear();
		CurrentGameInfo.oggettiesplosi.Clear();
		CurrentGameInfo.FruitCollected=0;
		CurrentGameInfo.CoinCollected=0;
		CurrentGameInfo.EnemyKilled=0;
		PhotonNetwork.room.customProperties ["level"] = CurrentGameInfo.level;
		LevelManager.CurrentManager.CaricaLivello(CurrentGameInfo.level);
	}
	/// <summary>
	/// For every object with the tag, destroys each material on its mesh renderers and then the
	/// object itself.
	/// </summary>
	public void CleanMemory(string piTag)
	{
		GameObject[] gameObject_with_tag = GameObject.FindGameObjectsWithTag(piTag);        
		for (int i = 0; i < gameObject_with_tag.Length; i++)
		{
			MeshRenderer[] allmesh = gameObject_with_tag[i].GetComponentsInChildren<MeshRenderer>();
			for (int j = 0; j < allmesh.Length; j++)
			{
				for (int k = 0; k < allmesh[j].materials.Length; k++)
				{                    
					GameObject.DestroyObject(allmesh[j].materials[k]);
				}
			}
			GameObject.DestroyObject(gameObject_with_tag[i]);			
		}
	}
	/// <summary>
	/// Frees the tagged objects and unused assets first. Online it advances only after the server
	/// accepts the score, while offline it advances at once.
	/// </summary>
	public void BTNextLevel_OnClick ()
	{
		CleanMemory("bubbleobject");
		CleanMemory("freememory");
		Resources.UnloadUnusedAssets();
		GC.Collect();
		if (!PhotonNetwork.offlineMode) {
			StartCoroutine (postsavescore (
                         OnlineAccountController.currentid_session, 
                         CurrentGameInfo.score,
                         CurrentGameInfo.level + 1
			)
                        );
		} else {
            ProcedeToNextLevel();
		}
	}
	
	public void SendUnlockRegaloVespasiano ()
	{		
		this.ph.RPC ("UnlockRegaloVespasiano", PhotonTargets.All);
	}
	public void SendSetOtherQuadrifoglio (bool piFlag)
	{
		this.ph.RPC ("SetOtherQuadrifoglio", PhotonTargets.Others, piFlag);
	}
	public void SendSetOtherFerrodicavallo (bool piFlag)
	{
		this.ph.RPC ("SetOtherFerrodicavallo", PhotonTargets.Others, piFlag);
	}
	[PunRPC]
	public void UnlockRegaloVespasiano ()
	{
		CurrentGameController.VespasianoController.UnlockRegalo ();
	}
	[PunRPC]
	public void SetOtherFerrodicavallo (bool piFlag)
	{
		CurrentGameInfo.luckyferrodicavallo = piFlag;
	}
	[PunRPC]
	public void SetOtherQuadrifoglio (bool piFlag)
	{
		CurrentGameInfo.luckyquadrifoglio = piFlag;
	}
	/// <summary>
	/// Posts session id, points (cast to int) and next level to the savescore endpoint. A transport
	/// error shows a message, a JSON "result" of 0 advances, and any other result shows its number
	/// and the "error" text.
	/// </summary>
	private IEnumerator postsavescore (string piid_session, long pipoints, int pilevel)
	{
		string url = OnlineAccountController.getbaseaddress ("savescore.php");
		WWWForm form = new WWWForm ();
		form.AddField ("id_session", piid_session);
		form.AddField ("points", (int)pipoints);
		form.AddField ("level", pilevel);
		WWW www = new WWW (url, form);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			GUIGameManager.CurrentGuiManager.showmessage ("Error during connection to server", null);
		} else {
			JSONObject _jo = JSONObject.Parse (www.text);
			if (_jo.GetNumber ("result") == 0) {
				ProcedeToNextLevel();
			} else {
				GUIGameManager.CurrentGuiManager.showmessage ("Error Id: " + _jo.GetNumber ("result").ToString () + "\r\n" + _jo.GetString ("error"), null);
			}
		}
	}
	private UIButton btsavea;
	private UIButton btsaveb;
	private UIButton btsavec;
	private UIButton btpause;
	private UIButton btresume;
	private UIButton btquit;
	private UIButton btfinepartita;
	private UILabel lscore;
	private UILabel llife;	
	/// <summary>
	/// PhotonView on this object, set in Start; every RPC in this class goes through it, so Start
	/// must run before any of them.
	/// </summary>
	PhotonView ph;
	private UILabel lcoin;
	private UILabel lworld;
	
	private UILabel lbubble;
	private GameObject imgbubble1;
	private GameObject imgbubble2;
	private GameObject imgbubble3;
	private GameObject imgbubble4;
	
	private GameObject imgsave;
	
	private GameObject imglettera5;
	private GameObject imglettera4;
	private GameObject imglettera3;
	private GameObject imglettera2;
	private GameObject imglettera1;
	private GameObject imglettera0;
	
	
	private UILabel ldepotenziamento;
	private GameObject imgenemy;
	private GameObject imgdepotenziamento;
	private UILabel lenemy;
	private UITexture sfondonextlevel;
	/// <summary>
	/// Story save record on the same object; SaveSlot and NextLevel write to it.
	/// </summary>
	StoryModeInfo CurrentStory;
	/// <summary>
	/// Local player object and controller set by CreateScene; SetPlayerStyle uses the controller
	/// for music and its position for the temporary object.
	/// </summary>
	public GameObject CurrentPlayer;
	public CamaleontePlayerController CurrentPlayerController;
	
	private UIButton btbacktomain;
	
	private UILabel floatingmessage;
	private Animator animfloatingmessage;	
	
	private UILabel staticmessage;
	
	private GameObject gobtnextlevel;
	private GameObject golnextlevel;
	private UIButton btnextlevel;
	private UILabel lnextlevel;
	private UILabel lpunteggiofinale;
	
	/// <summary>
	/// Gates all per-frame HUD work in Update and is reported by IsLevelLoaded.
	/// </summary>
	private bool ActiveHUD=false;

	public JoypadInfo CurrentJoypad;
	
	/// <summary>
	/// Map flags rebuilt from the map sheet each time CreateScene runs.
	/// </summary>
	public List<FlagInfo> Flags;
}

/*
 * Runs the in-game GUI: the HUD, pause, dialogs, game over, next level, editor, loading and tip
 * forms, all children of the GUIGame object. Start finds every widget by its scene path, styles
 * the buttons, wires a few click handlers, sizes each form's widgets from GUIResizer blueprints,
 * then hides every form except the loading one. Update polls NetworkGameController until the level
 * is loaded and then switches once to the game form. Only one form is visible at a time, and
 * navigation is tracked in three window-name strings, so dialogs know which form to return to
 * before running their stored callbacks. The pause, resume and tip handlers turn player control
 * and Time.timeScale off and on as a pair.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class GUIGameManager : MonoBehaviour
{
	public const int K_TOTAL_ENEMY = 29;
	/// <summary>
	/// Consecutive integer codes, MONETA_TYPE 0 through ENEMY_TYPE 6; they are public constants so
	/// other classes can compare against them, and a new type needs the next free value to keep
	/// them distinct.
	/// </summary>
	public const int MONETA_TYPE = 0;
	public const int BARATTOLO_ROSSO_TYPE = 1;
	public const int BARATTOLO_BLU_TYPE = 2;
	public const int BARATTOLO_GIALLO_TYPE = 3;
	public const int FRUTTA_TYPE = 4;
	public const int ROUTE_TYPE = 5;
	public const int ENEMY_TYPE = 6;
	public Texture TexBlank;
	/// <summary>
	/// Public texture arrays are serialized by Unity, so their contents come from the component's
	/// inspector settings, not from code in this class.
	/// </summary>
	public Texture[] TexOggetti;
	public Texture[] TexNemici;
	public Texture[] TexBolle;
	public int FlagType;
	/// <summary>
	/// Starts as an empty string rather than null, so it can be compared or concatenated before
	/// anything assigns it.
	/// </summary>
	public string EnemyId = string.Empty;
	public int EnemyType;
	public int BubbleType;
	UIPanel frmloading;
	UIPanel frmtip;
	/// <summary>
	/// Set once by Update when the level reports loaded; from then on Update returns at its first
	/// line, so the switch to the game form happens a single time.
	/// </summary>
	bool loaded;

	/// <summary>
	/// Root transforms of the nine forms, cached in Start; ApplyFormAction moves these to show or
	/// hide a form, and GetTransform maps form names to them.
	/// </summary>
	Transform tfrmgame;
	Transform tfrmpause;
	Transform tfrmdialog;
	Transform tfrmdialogsinglemessage;
	Transform tfrmgameover;
	Transform tfrmnextlevel;
	Transform tfrmeditor;
	Transform tfrmloading;
	Transform tfrmtip;
	/// <summary>
	/// Set in Start to this instance, so it is null before any Start has run and otherwise holds
	/// whichever GUIGameManager started last; this class's own pause, resume and tip handlers also
	/// go through it.
	/// </summary>
	public static GUIGameManager CurrentGuiManager;

	/// <summary>
	/// lmessage belongs to frmDialogSingleMessage and lyesnomessage to frmDialog, even though both
	/// scene objects are named lmessage; Start tells them apart by their parent path.
	/// </summary>
	UILabel lmessage;
	UILabel lyesnomessage;

	/// <summary>
	/// UIWidget references are kept so Start can hand them to the resizer; where a UIButton field
	/// exists for the same object, it receives the colours and any click handler.
	/// </summary>
	UIWidget wllife;
	UIWidget wimgscore;
	UIWidget wlscore;
	UIWidget wlcoin;
	UIWidget wimgdepotenziamento;
	UIWidget wldepotenziamento;
	UIWidget wimgenemy;
	UIWidget wlenemy;
	UIWidget wimgbubble1;
	UIWidget wimgbubble2;
	UIWidget wimgbubble3;
	UIWidget wimgbubble4;
	UIWidget wlbubble;
	UIWidget wimglettera5;
	UIWidget wimglettera4;
	UIWidget wimglettera3;
	UIWidget wimglettera2;
	UIWidget wimglettera1;
	UIWidget wimglettera0;
	UIWidget wimgsave;
	UIWidget wbtpause;
	UIButton btpause;
	UIWidget wbtstartrec;
	UIButton btstartrec;
	UIWidget wbtstoprec;
	UIButton btstoprec;
	UIWidget wbtdisablerec;
	UIButton btdisablerec;

	UIWidget wsfondodialog;
	UIWidget wlmessage;
	UIWidget wbtyes;
	UIButton btyes;
	UIWidget wbtno;
	UIButton btno;

	UIWidget wsfondodialogsinglemessage;
	UIWidget wlmessagesinglemessage;
	UIWidget wbtok;
	UIButton btok;

	UIWidget wlworld;
	UIWidget wbtresume;
	UIButton btresume;
	UIWidget wbtquit;
	UIButton btquit;
	UIWidget wbtsavea;
	UIButton btsavea;
	UIWidget wbtsaveb;
	UIButton btsaveb;
	UIWidget wbtsavec;
	UIButton btsavec;
	UIWidget wsfondopausa;

	UIWidget wbtbacktomain;
	UIButton btbacktomain;

	UIWidget wsfondonextlevel;
	UIWidget wbtnextlevel;
	UIButton btnextlevel;
	UIWidget wlnextlevel;
	UIWidget wlpunteggiofinale;

	UIWidget wbtloadmap;
	UIButton btloadmap;
	UIWidget wbtsavemap;
	UIButton btsavemap;
	UIWidget wbtwritemap;
	UIButton btwritemap;
	UIWidget wbtremoveflag;
	UIButton btremoveflag;
	UIWidget wbtflagdown;
	UIButton btflagdown;
	UIWidget wbtflagup;
	UIButton btflagup;
	UIWidget wbtplaceflag;
	UIButton btplaceflag;
	UITexture texbtplaceflag;
	UIWidget wbtmonsterdown;
	UIButton btmonsterdown;
	UIWidget wbtmonsterup;
	UIButton btmonsterup;
	UIWidget wbtplacemonster;
	UIButton btplacemonster;
	UITexture texbtplacemonster;
	UIWidget wbtbubbledown;
	UIButton btbubbledown;
	UIWidget wbtbubbleup;
	UIButton btbubbleup;
	UIWidget wbtplacebubble;
	UIButton btplacebubble;
	UITexture texbtplacebubble;
	UIWidget wbtbeginpath;
	UIButton btbeginpath;
	UIWidget wbtendpath;
	UIButton btendpath;
	UIWidget wlpath;
	UILabel lpath;
	UIWidget wbtareadown;
	UIButton btareadown;
	UIWidget wbtareaup;
	UIButton btareaup;
	UIWidget wlarea;
	UILabel larea;
	UIWidget wchkmultiplayer;
	UIToggle chkmultiplayer;

	UIWidget wsfondoloading;
	UITexture tsfondoloading;
	UIWidget wsfondotip;
	UITexture tsfondotip;
	UIWidget wbtclosetip;
	UIButton btclosetip;
	UIWidget wbtstore;
	UIButton btstore;

	/// <summary>
	/// Found on the GUIGame object in Start; it supplies each form's blueprint and does all widget
	/// sizing.
	/// </summary>
	GUIResizer CurrentResizer;
	private bool firsttime = true;

	/// <summary>
	/// Lowercase form names: currentwindow is the form showwindow last displayed, backwindow is
	/// where a dialog returns, and oldbackwindow holds the previous backwindow so it can be
	/// restored. Only one level is stored, so a dialog opened from inside another dialog overwrites
	/// the earlier return target.
	/// </summary>
	private string backwindow = "frmgame";
	private string oldbackwindow = "frmgame";
	private string currentwindow = "frmgame";
	/// <summary>
	/// Callbacks stored by showmessage and showyesnomessage and run by the matching button
	/// handlers; each call to those methods replaces them, with null when no callback is passed.
	/// </summary>
	private MessageFunction tmpok;
	private MessageFunction tmpyes;
	private MessageFunction tmpno;

	/// <summary>
	/// Parameterless callback type that dialogs run after the user answers.
	/// </summary>
	public delegate void MessageFunction();

	/// <summary>
	/// Applied in Start to the default, hover and pressed colours of each button it looks up.
	/// </summary>
	Color DefaultColor = Color.white;
	Color DefaultHover = Color.yellow;
	Color DefaultPressed = Color.red;
	/// <summary>
	/// The GUIGame/Camera; Start turns it off during setup and back on once the forms are arranged.
	/// </summary>
	Camera GUICamera;

	/// <summary>
	/// True while the pause or tip form has taken control away from the players; resume and
	/// CloseTip set it back to false.
	/// </summary>
	private bool PauseGame;

	private GameObject gbtstartrec;
	private GameObject gbtstoprec;
	private GameObject gbtdisablerec;

	private int formloaded = 6;

	/// <summary>
	/// Opens the store page in the system browser. It uses the Android query variant only when
	/// running on Android and the iOS variant on every other platform, the editor and desktop
	/// builds included.
	/// </summary>
	void BTStore_OnClick() {

		if (Application.platform == RuntimePlatform.Android) {

			Application.OpenURL("http://www.store-host.example/store.php?ver=android");

		} else {
			Application.OpenURL("http://www.store-host.example/store.php?ver=ios");
		}


	}

	/// <summary>
	/// Shows or hides a form by moving it, not by calling SetActive: a shown form sits at its
	/// parent's local origin, and a hidden one moves to -10000 on every axis, out of view. The
	/// objects stay active, so their scripts keep running and GameObject.Find can still reach them.
	/// </summary>
	void ApplyFormAction(Transform piT, bool piShow) {

		if (piShow) {

			piT.localPosition = new Vector3(0, 0, 0);

		} else {

			piT.localPosition = new Vector3(-10000, -10000, -10000);
		}


	}

	/// <summary>
	/// Builds the GUI once per scene. The order matters: children are activated before lookups,
	/// widgets are found and styled, every form is resized against its blueprint, and then all
	/// forms are hidden except loading before the camera is switched back on.
	/// </summary>
	void Start() {
		CurrentGuiManager = this;
		CurrentResizer = GameObject.Find("GUIGame").GetComponent<GUIResizer>();
		firsttime = true;

		GUICamera = GameObject.Find("GUIGame/Camera").GetComponent<Camera>();

		// The camera stays off while widgets are found, resized and moved, so forms are not drawn
		// half arranged; it is re-enabled on the last line of Start.
		GUICamera.enabled = false;
		// Every direct child of GUIGame is activated first because GameObject.Find only returns
		// active objects; a form left inactive in the scene would otherwise make the lookups below
		// return null.
		var lchild = GameObject.Find("GUIGame");
		foreach (Transform t in lchild.transform) {
			t.gameObject.SetActive(true);
		}

		// Each lookup uses the full hierarchy path. If an object is renamed or moved, Find returns
		// null and the chained GetComponent call throws a NullReferenceException, which stops the
		// rest of Start.
		wlscore = GameObject.Find("GUIGame/frmGame/" + "lscore").GetComponent<UIWidget>();
		wimgscore = GameObject.Find("GUIGame/frmGame/" + "imgscore").GetComponent<UIWidget>();
		wllife = GameObject.Find("GUIGame/frmGame/" + "llife").GetComponent<UIWidget>();
		wimglettera5 = GameObject.Find("GUIGame/frmGame/" + "imglettera5").GetComponent<UIWidget>();
		wimglettera4 = GameObject.Find("GUIGame/frmGame/" + "imglettera4").GetComponent<UIWidget>();
		wimglettera3 = GameObject.Find("GUIGame/frmGame/" + "imglettera3").GetComponent<UIWidget>();
		wimglettera2 = GameObject.Find("GUIGame/frmGame/" + "imglettera2").GetComponent<UIWidget>();
		wimglettera1 = GameObject.Find("GUIGame/frmGame/" + "imglettera1").GetComponent<UIWidget>();
		wimglettera0 = GameObject.Find("GUIGame/frmGame/" + "imglettera0").GetComponent<UIWidget>();
		wimgsave = GameObject.Find("GUIGame/frmGame/" + "imgsave").GetComponent<UIWidget>();
		wlcoin = GameObject.Find("GUIGame/frmGame/" + "lcoin").GetComponent<UIWidget>();
		wldepotenziamento = GameObject.Find("GUIGame/frmGame/" + "ldepotenziamento").GetComponent<UIWidget>();
		wimgdepotenziamento = GameObject.Find("GUIGame/frmGame/" + "imgdepotenziamento").GetComponent<UIWidget>();
		wlenemy = GameObject.Find("GUIGame/frmGame/" + "lenemy").GetComponent<UIWidget>();
		wimgenemy = GameObject.Find("GUIGame/frmGame/" + "imgenemy").GetComponent<UIWidget>();
		wlbubble = GameObject.Find("GUIGame/frmGame/" + "lbubble").GetComponent<UIWidget>();
		wimgbubble1 = GameObject.Find("GUIGame/frmGame/" + "imgbubble1").GetComponent<UIWidget>();
		wimgbubble2 = GameObject.Find("GUIGame/frmGame/" + "imgbubble2").GetComponent<UIWidget>();
		wimgbubble3 = GameObject.Find("GUIGame/frmGame/" + "imgbubble3").GetComponent<UIWidget>();
		wimgbubble4 = GameObject.Find("GUIGame/frmGame/" + "imgbubble4").GetComponent<UIWidget>();

		wbtpause = GameObject.Find("GUIGame/frmGame/" + "btpause").GetComponent<UIWidget>();
		btpause = GameObject.Find("GUIGame/frmGame/" + "btpause").GetComponent<UIButton>();
		btpause.defaultColor = DefaultColor;
		btpause.hover = DefaultHover;
		btpause.pressed = DefaultPressed;
		// Only pause, yes, no, ok, resume, close-tip and store get click handlers in this method;
		// the other buttons receive colours only.
		btpause.onClick.Add(new EventDelegate(this.BTPause_OnClick));
		wbtstartrec = GameObject.Find("GUIGame/frmGame/" + "btstartrec").GetComponent<UIWidget>();
		btstartrec = GameObject.Find("GUIGame/frmGame/" + "btstartrec").GetComponent<UIButton>();
	
		btstartrec.defaultColor = DefaultColor;
		btstartrec.hover = DefaultHover;
		btstartrec.pressed = DefaultPressed;

		wbtstoprec = GameObject.Find("GUIGame/frmGame/" + "btstoprec").GetComponent<UIWidget>();
		btstoprec = GameObject.Find("GUIGame/frmGame/" + "btstoprec").GetComponent<UIButton>();
	
		btstoprec.defaultColor = DefaultColor;
		btstoprec.hover = DefaultHover;
		btstoprec.pressed = DefaultPressed;

		wbtdisablerec = GameObject.Find("GUIGame/frmGame/" + "btdisablerec").GetComponent<UIWidget>();
		btdisablerec = GameObject.Find("GUIGame/frmGame/" + "btdisablerec").GetComponent<UIButton>();
	
		btdisablerec.defaultColor = DefaultColor;
		btdisablerec.hover = DefaultHover;
		btdisablerec.pressed = DefaultPressed;

		wsfondodialog = GameObject.Find("GUIGame/frmDialog/" + "sfondodialog").GetComponent<UIWidget>();
		wlmessage = GameObject.Find("GUIGame/frmDialog/" + "lmessage").GetComponent<UIWidget>();
		wbtyes = GameObject.Find("GUIGame/frmDialog/" + "btyes").GetComponent<UIWidget>();
		btyes = GameObject.Find("GUIGame/frmDialog/" + "btyes").GetComponent<UIButton>();
	
		btyes.defaultColor = DefaultColor;
		btyes.hover = DefaultHover;
		btyes.pressed = DefaultPressed;
		btyes.onClick.Add(new EventDelegate(this.BTYesDialogMessageOnClick));


		wbtno = GameObject.Find("GUIGame/frmDialog/" + "btno").GetComponent<UIWidget>();
		btno = GameObject.Find("GUIGame/frmDialog/" + "btno").GetComponent<UIButton>();

		btno.defaultColor = DefaultColor;
		btno.hover = DefaultHover;
		btno.pressed = DefaultPressed;
		btno.onClick.Add(new EventDelegate(this.BTNoDialogMessageOnClick));

		wsfondodialogsinglemessage = GameObject.Find("GUIGame/frmDialogSingleMessage/" + "sfondodialog").GetComponent<UIWidget>();
		wlmessagesinglemessage = GameObject.Find("GUIGame/frmDialogSingleMessage/" + "lmessage").GetComponent<UIWidget>();
		wbtok = GameObject.Find("GUIGame/frmDialogSingleMessage/" + "btok").GetComponent<UIWidget>();
		btok = GameObject.Find("GUIGame/frmDialogSingleMessage/" + "btok").GetComponent<UIButton>();

		btok.defaultColor = DefaultColor;
		btok.hover = DefaultHover;
		btok.pressed = DefaultPressed;
		btok.onClick.Add(new EventDelegate(this.BTOkDialogSingleMessageOnClick));
 
		wlworld = GameObject.Find("GUIGame/frmPause/" + "lworld").GetComponent<UIWidget>();
		wsfondopausa = GameObject.Find("GUIGame/frmPause/" + "sfondopausa").GetComponent<UIWidget>();
		wbtresume = GameObject.Find("GUIGame/frmPause/" + "btresume").GetComponent<UIWidget>();
		btresume = GameObject.Find("GUIGame/frmPause/" + "btresume").GetComponent<UIButton>();
	
		btresume.defaultColor = DefaultColor;
		btresume.hover = DefaultHover;
		btresume.pressed = DefaultPressed;

		btresume.onClick.Add(new EventDelegate(this.BTResume_OnClick));

		wbtquit = GameObject.Find("GUIGame/frmPause/" + "btquit").GetComponent<UIWidget>();
		btquit = GameObject.Find("GUIGame/frmPause/" + "btquit").GetComponent<UIButton>();
	
		btquit.defaultColor = DefaultColor;
		btquit.hover = DefaultHover;
		btquit.pressed = DefaultPressed;

		// The three save buttons may be absent from the scene. Each is looked up and styled only
		// when present, and the same presence check guards its resize and its visibility later in
		// Start.
		if (GameObject.Find("GUIGame/frmPause/" + "btsavea") != null) {
			wbtsavea = GameObject.Find("GUIGame/frmPause/" + "btsavea").GetComponent<UIWidget>();
			btsavea = GameObject.Find("GUIGame/frmPause/" + "btsavea").GetComponent<UIButton>();
		
			btsavea.defaultColor = DefaultColor;
			btsavea.hover = DefaultHover;
			btsavea.pressed = DefaultPressed;
		}

		if (GameObject.Find("GUIGame/frmPause/" + "btsaveb") != null) {
			wbtsaveb = GameObject.Find("GUIGame/frmPause/" + "btsaveb").GetComponent<UIWidget>();
			btsaveb = GameObject.Find("GUIGame/frmPause/" + "btsaveb").GetComponent<UIButton>();
		
			btsaveb.defaultColor = DefaultColor;
			btsaveb.hover = DefaultHover;
			btsaveb.pressed = DefaultPressed;

		}

		if (GameObject.Find("GUIGame/frmPause/" + "btsavec") != null) {
			wbtsavec = GameObject.Find("GUIGame/frmPause/" + "btsavec").GetComponent<UIWidget>();
			btsavec = GameObject.Find("GUIGame/frmPause/" + "btsavec").GetComponent<UIButton>();
		
			btsavec.defaultColor = DefaultColor;
			btsavec.hover = DefaultHover;
			btsavec.pressed = DefaultPressed;

		}


		wbtbacktomain = GameObject.Find("GUIGame/frmGameOver/" + "btbacktomain").GetComponent<UIWidget>();
		btbacktomain = GameObject.Find("GUIGame/frmGameOver/" + "btbacktomain").GetComponent<UIButton>();
	
		btbacktomain.defaultColor = DefaultColor;
		btbacktomain.hover = DefaultHover;
		btbacktomain.pressed = DefaultPressed;

		wsfondonextlevel = GameObject.Find("GUIGame/frmNextLevel/" + "sfondonextlevel").GetComponent<UIWidget>();
		wbtnextlevel = GameObject.Find("GUIGame/frmNextLevel/" + "btnextlevel").GetComponent<UIWidget>();
		btnextlevel = GameObject.Find("GUIGame/frmNextLevel/" + "btnextlevel").GetComponent<UIButton>();
	
		btnextlevel.defaultColor = DefaultColor;
		btnextlevel.hover = DefaultHover;
		btnextlevel.pressed = DefaultPressed;

		wlnextlevel = GameObject.Find("GUIGame/frmNextLevel/" + "lnextlevel").GetComponent<UIWidget>();
		wlpunteggiofinale = GameObject.Find("GUIGame/frmNextLevel/" + "lpunteggiofinale").GetComponent<UIWidget>();

		wbtloadmap = GameObject.Find("GUIGame/frmEditor/" + "btloadmap").GetComponent<UIWidget>();
		btloadmap = GameObject.Find("GUIGame/frmEditor/" + "btloadmap").GetComponent<UIButton>();
	
		btloadmap.defaultColor = DefaultColor;
		btloadmap.hover = DefaultHover;
		btloadmap.pressed = DefaultPressed;

		wbtsavemap = GameObject.Find("GUIGame/frmEditor/" + "btsavemap").GetComponent<UIWidget>();
		btsavemap = GameObject.Find("GUIGame/frmEditor/" + "btsavemap").GetComponent<UIButton>();
	
		btsavemap.defaultColor = DefaultColor;
		btsavemap.hover = DefaultHover;
		btsavemap.pressed = DefaultPressed;

		wbtwritemap = GameObject.Find("GUIGame/frmEditor/" + "btwritemap").GetComponent<UIWidget>();
		btwritemap = GameObject.Find("GUIGame/frmEditor/" + "btwritemap").GetComponent<UIButton>();
	
		btwritemap.defaultColor = DefaultColor;
		btwritemap.hover = DefaultHover;
		btwritemap.pressed = DefaultPressed;

		wbtremoveflag = GameObject.Find("GUIGame/frmEditor/" + "btremoveflag").GetComponent<UIWidget>();
		btremoveflag = GameObject.Find("GUIGame/frmEditor/" + "btremoveflag").GetComponent<UIButton>();
	
		btremoveflag.defaultColor = DefaultColor;
		btremoveflag.hover = DefaultHover;
		btremoveflag.pressed = DefaultPressed;

		wbtflagdown = GameObject.Find("GUIGame/frmEditor/" + "btflagdown").GetComponent<UIWidget>();
		btflagdown = GameObject.Find("GUIGame/frmEditor/" + "btflagdown").GetComponent<UIButton>();
	
		btflagdown.defaultColor = DefaultColor;
		btflagdown.hover = DefaultHover;
		btflagdown.pressed = DefaultPressed;

		wbtflagup = GameObject.Find("GUIGame/frmEditor/" + "btflagup").GetComponent<UIWidget>();
		btflagup = GameObject.Find("GUIGame/frmEditor/" + "btflagup").GetComponent<UIButton>();
	
		btflagup.defaultColor = DefaultColor;
		btflagup.hover = DefaultHover;
		btflagup.pressed = DefaultPressed;

		wbtplaceflag = GameObject.Find("GUIGame/frmEditor/" + "btplaceflag").GetComponent<UIWidget>();
		btplaceflag = GameObject.Find("GUIGame/frmEditor/" + "btplaceflag").GetComponent<UIButton>();
		texbtplaceflag = GameObject.Find("GUIGame/frmEditor/" + "btplaceflag").GetComponent<UITexture>();
	
		btplaceflag.defaultColor = DefaultColor;
		btplaceflag.hover = DefaultHover;
		btplaceflag.pressed = DefaultPressed;

		wbtmonsterdown = GameObject.Find("GUIGame/frmEditor/" + "btmonsterdown").GetComponent<UIWidget>();
		btmonsterdown = GameObject.Find("GUIGame/frmEditor/" + "btmonsterdown").GetComponent<UIButton>();
	
		btmonsterdown.defaultColor = DefaultColor;
		btmonsterdown.hover = DefaultHover;
		btmonsterdown.pressed = DefaultPressed;

		wbtmonsterup = GameObject.Find("GUIGame/frmEditor/" + "btmonsterup").GetComponent<UIWidget>();
		btmonsterup = GameObject.Find("GUIGame/frmEditor/" + "btmonsterup").GetComponent<UIButton>();
	
		btmonsterup.defaultColor = DefaultColor;
		btmonsterup.hover = DefaultHover;
		btmonsterup.pressed = DefaultPressed;

		wbtplacemonster = GameObject.Find("GUIGame/frmEditor/" + "btplacemonster").GetComponent<UIWidget>();
		btplacemonster = GameObject.Find("GUIGame/frmEditor/" + "btplacemonster").GetComponent<UIButton>();
		texbtplacemonster = GameObject.Find("GUIGame/frmEditor/" + "btplacemonster").GetComponent<UITexture>();
	
		btplacemonster.defaultColor = DefaultColor;
		btplacemonster.hover = DefaultHover;
		btplacemonster.pressed = DefaultPressed;

		wbtbubbledown = GameObject.Find("GUIGame/frmEditor/" + "btbubbledown").GetComponent<UIWidget>();
		btbubbledown = GameObject.Find("GUIGame/frmEditor/" + "btbubbledown").GetComponent<UIButton>();
	
		btbubbledown.defaultColor = DefaultColor;
		btbubbledown.hover = DefaultHover;
		btbubbledown.pressed = DefaultPressed;

		wbtbubbleup = GameObject.Find("GUIGame/frmEditor/" + "btbubbleup").GetComponent<UIWidget>();
		btbubbleup = GameObject.Find("GUIGame/frmEditor/" + "btbubbleup").GetComponent<UIButton>();
	
		btbubbleup.defaultColor = DefaultColor;
		btbubbleup.hover = DefaultHover;
		btbubbleup.pressed = DefaultPressed;

		wbtplacebubble = GameObject.Find("GUIGame/frmEditor/" + "btplacebubble").GetComponent<UIWidget>();
		btplacebubble = GameObject.Find("GUIGame/frmEditor/" + "btplacebubble").GetComponent<UIButton>();
		texbtplacebubble = GameObject.Find("GUIGame/frmEditor/" + "btplacebubble").GetComponent<UITexture>();
	
		btplacebubble.defaultColor = DefaultColor;
		btplacebubble.hover = DefaultHover;
		btplacebubble.pressed = DefaultPressed;

		wbtbeginpath = GameObject.Find("GUIGame/frmEditor/" + "btbeginpath").GetComponent<UIWidget>();
		btbeginpath = GameObject.Find("GUIGame/frmEditor/" + "btbeginpath").GetComponent<UIButton>();
	
		btbeginpath.defaultColor = DefaultColor;
		btbeginpath.hover = DefaultHover;
		btbeginpath.pressed = DefaultPressed;

		wbtendpath = GameObject.Find("GUIGame/frmEditor/" + "btendpath").GetComponent<UIWidget>();
		btendpath = GameObject.Find("GUIGame/frmEditor/" + "btendpath").GetComponent<UIButton>();
	
		btendpath.defaultColor = DefaultColor;
		btendpath.hover = DefaultHover;
		btendpath.pressed = DefaultPressed;

		wlpath = GameObject.Find("GUIGame/frmEditor/" + "lpath").GetComponent<UIWidget>();
		lpath = GameObject.Find("GUIGame/frmEditor/" + "lpath").GetComponent<UILabel>();
		lpath.text = string.Empty;

		wbtareadown = GameObject.Find("GUIGame/frmEditor/" + "btareadown").GetComponent<UIWidget>();
		btareadown = GameObject.Find("GUIGame/frmEditor/" + "btareadown").GetComponent<UIButton>();
	
		btareadown.defaultColor = DefaultColor;
		btareadown.hover = DefaultHover;
		btareadown.pressed = DefaultPressed;

		wbtareaup = GameObject.Find("GUIGame/frmEditor/" + "btareaup").GetComponent<UIWidget>();
		btareaup = GameObject.Find("GUIGame/frmEditor/" + "btareaup").GetComponent<UIButton>();
	
		btareaup.defaultColor = DefaultColor;
		btareaup.hover = DefaultHover;
		btareaup.pressed = DefaultPressed;

		wlarea = GameObject.Find("GUIGame/frmEditor/" + "larea").GetComponent<UIWidget>();
		larea = GameObject.Find("GUIGame/frmEditor/" + "larea").GetComponent<UILabel>();
		larea.text = string.Empty;

		wchkmultiplayer = GameObject.Find("GUIGame/frmEditor/" + "chkmultiplayer").GetComponent<UIWidget>();
		chkmultiplayer = GameObject.Find("GUIGame/frmEditor/" + "chkmultiplayer").GetComponent<UIToggle>();
		chkmultiplayer.value = false;

		wsfondoloading = GameObject.Find("GUIGame/frmLoading/" + "sfondoloading").GetComponent<UIWidget>();
		tsfondoloading = GameObject.Find("GUIGame/frmLoading/" + "sfondoloading").GetComponent<UITexture>();
		wsfondotip = GameObject.Find("GUIGame/frmTip/" + "sfondotip").GetComponent<UIWidget>();
		tsfondotip = GameObject.Find("GUIGame/frmTip/" + "sfondotip").GetComponent<UITexture>();
		wbtclosetip = GameObject.Find("GUIGame/frmTip/" + "btclosetip").GetComponent<UIWidget>();
		btclosetip = GameObject.Find("GUIGame/frmTip/" + "btclosetip").GetComponent<UIButton>();
	
		btclosetip.defaultColor = DefaultColor;
		btclosetip.hover = DefaultHover;
		btclosetip.pressed = DefaultPressed;
		btclosetip.onClick.Add(new EventDelegate(this.BTCloseTip_OnClick));
		wbtstore = GameObject.Find("GUIGame/frmTip/" + "btstore").GetComponent<UIWidget>();
		btstore = GameObject.Find("GUIGame/frmTip/" + "btstore").GetComponent<UIButton>();
	
		btstore.defaultColor = DefaultColor;
		btstore.hover = DefaultHover;
		btstore.pressed = DefaultPressed;

		btstore.onClick.Add(new EventDelegate(this.BTStore_OnClick));



		JSONArray actualBlueprint;
		// Layout data for the HUD form. Each HUD widget goes through plain Resize or the left- or
		// right-anchored variant, chosen per widget, so a moved widget must keep its matching
		// variant.
		actualBlueprint = CurrentResizer.GetBlueprint("frmGame");

		CurrentResizer.Resize(wbtpause, actualBlueprint);
		CurrentResizer.Resize(wbtstartrec, actualBlueprint);
		CurrentResizer.Resize(wbtstoprec, actualBlueprint);
		CurrentResizer.Resize(wbtdisablerec, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wlscore, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wimgscore, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wllife, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wimglettera5, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wimglettera4, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wimglettera3, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wimglettera2, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wimglettera1, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wimglettera0, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wimgsave, actualBlueprint);
		CurrentResizer.ResizeWithAnchorLeft(wlcoin, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wldepotenziamento, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wimgdepotenziamento, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wlenemy, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wimgenemy, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wlbubble, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wimgbubble1, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wimgbubble2, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wimgbubble3, actualBlueprint);
		CurrentResizer.ResizeWithAnchorRight(wimgbubble4, actualBlueprint);

		actualBlueprint = CurrentResizer.GetBlueprint("frmDialog");

		CurrentResizer.Resize(wlmessage, actualBlueprint);
		CurrentResizer.Resize(wsfondodialog, actualBlueprint);
		CurrentResizer.Resize(wbtyes, actualBlueprint);
		CurrentResizer.Resize(wbtno, actualBlueprint);

		actualBlueprint = CurrentResizer.GetBlueprint("frmDialogSingleMessage");

		CurrentResizer.Resize(wlmessagesinglemessage, actualBlueprint);
		// The single-message background is sized with ResizeSfondo, which takes no blueprint, as
		// is the next-level background further down.
		CurrentResizer.ResizeSfondo(wsfondodialogsinglemessage);
		CurrentResizer.Resize(wbtok, actualBlueprint);

		actualBlueprint = CurrentResizer.GetBlueprint("frmPause");

		CurrentResizer.Resize(wlworld, actualBlueprint);
		CurrentResizer.Resize(wsfondopausa, actualBlueprint);
		CurrentResizer.Resize(wbtresume, actualBlueprint);
		CurrentResizer.Resize(wbtquit, actualBlueprint);
		if (GameObject.Find("GUIGame/frmPause/" + "btsavea") != null) {
			CurrentResizer.Resize(wbtsavea, actualBlueprint);
		}
		if (GameObject.Find("GUIGame/frmPause/" + "btsaveb") != null) {
			CurrentResizer.Resize(wbtsaveb, actualBlueprint);
		}
		if (GameObject.Find("GUIGame/frmPause/" + "btsavec") != null) {
			CurrentResizer.Resize(wbtsavec, actualBlueprint);
		}

		actualBlueprint = CurrentResizer.GetBlueprint("frmGameOver");

		CurrentResizer.Resize(wbtbacktomain, actualBlueprint);

		actualBlueprint = CurrentResizer.GetBlueprint("frmNextLevel");

		CurrentResizer.Resize(wbtnextlevel, actualBlueprint);
		CurrentResizer.Resize(wlnextlevel, actualBlueprint);
		CurrentResizer.Resize(wlpunteggiofinale, actualBlueprint);
		CurrentResizer.ResizeSfondo(wsfondonextlevel);

		actualBlueprint = CurrentResizer.GetBlueprint("frmEditor");

		CurrentResizer.Resize(wbtloadmap, actualBlueprint);
		CurrentResizer.Resize(wbtsavemap, actualBlueprint);
		CurrentResizer.Resize(wbtwritemap, actualBlueprint);
		CurrentResizer.Resize(wbtremoveflag, actualBlueprint);
		CurrentResizer.Resize(wbtflagdown, actualBlueprint);
		CurrentResizer.Resize(wbtflagup, actualBlueprint);
		CurrentResizer.Resize(wbtplaceflag, actualBlueprint);
		CurrentResizer.Resize(wbtmonsterdown, actualBlueprint);
		CurrentResizer.Resize(wbtmonsterup, actualBlueprint);
		CurrentResizer.Resize(wbtplacemonster, actualBlueprint);
		CurrentResizer.Resize(wbtbubbledown, actualBlueprint);
		CurrentResizer.Resize(wbtbubbleup, actualBlueprint);
		CurrentResizer.Resize(wbtplacebubble, actualBlueprint);
		CurrentResizer.Resize(wbtbeginpath, actualBlueprint);
		CurrentResizer.Resize(wbtendpath, actualBlueprint);
		CurrentResizer.Resize(wlpath, actualBlueprint);
		CurrentResizer.Resize(wbtareadown, actualBlueprint);
		CurrentResizer.Resize(wbtareaup, actualBlueprint);
		CurrentResizer.Resize(wlarea, actualBlueprint);
		CurrentResizer.Resize(wchkmultiplayer, actualBlueprint);

		actualBlueprint = CurrentResizer.GetBlueprint("frmLoading");
		CurrentResizer.Resize(wsfondoloading, actualBlueprint);
		actualBlueprint = CurrentResizer.GetBlueprint("frmTip");
		CurrentResizer.Resize(wsfondotip, actualBlueprint);
		CurrentResizer.Resize(wbtclosetip, actualBlueprint);
		CurrentResizer.Resize(wbtstore, actualBlueprint);

		// The close-tip button starts disabled; GotoTip enables it again only when piFlagAD is
		// false.
		btclosetip.enabled = false;


		// The loading panel starts enabled and the tip panel disabled; Update disables the loading
		// panel once the level loads, and GotoTip enables the tip panel.
		frmloading = GameObject.Find("GUIGame/frmLoading").GetComponent<UIPanel>();
		frmloading.enabled = true;
		frmtip = GameObject.Find("GUIGame/frmTip").GetComponent<UIPanel>();
		frmtip.enabled = false;

		tfrmgame = GameObject.Find("GUIGame/frmGame").transform;
		tfrmdialog = GameObject.Find("GUIGame/frmDialog").transform;
		tfrmdialogsinglemessage = GameObject.Find("GUIGame/frmDialogSingleMessage").transform;
		tfrmpause = GameObject.Find("GUIGame/frmPause").transform;
		tfrmgameover = GameObject.Find("GUIGame/frmGameOver").transform;
		tfrmnextlevel = GameObject.Find("GUIGame/frmNextLevel").transform;
		tfrmeditor = GameObject.Find("GUIGame/frmEditor").transform;
		tfrmloading = GameObject.Find("GUIGame/frmLoading").transform;
		tfrmtip = GameObject.Find("GUIGame/frmTip").transform;

		// Both message labels start empty, and the dialog handlers clear them again after each
		// answer, so the text of an old message never shows in the next dialog.
		lmessage = GameObject.Find("GUIGame/frmDialogSingleMessage/lmessage").GetComponent<UILabel>();
		lmessage.text = string.Empty;
		lyesnomessage = GameObject.Find("GUIGame/frmDialog/lmessage").GetComponent<UILabel>();
		lyesnomessage.text = string.Empty;
		// The save buttons are visible only when PhotonNetwork.offlineMode is true at the time
		// Start runs; the mode is not checked again later.
		if (GameObject.Find("GUIGame/frmPause/" + "btsavea") != null) {
			GameObject.Find("GUIGame/frmPause/" + "btsavea").SetActive(PhotonNetwork.offlineMode);
		}
		if (GameObject.Find("GUIGame/frmPause/" + "btsaveb") != null) {
			GameObject.Find("GUIGame/frmPause/" + "btsaveb").SetActive(PhotonNetwork.offlineMode);
		}
		if (GameObject.Find("GUIGame/frmPause/" + "btsavec") != null) {
			GameObject.Find("GUIGame/frmPause/" + "btsavec").SetActive(PhotonNetwork.offlineMode);
		}

		// All forms are hidden and then only loading is shown. ApplyFormAction does not touch
		// currentwindow, so it keeps its initial value frmgame until the first showwindow call.
		ApplyFormAction(tfrmgame, false);
		ApplyFormAction(tfrmdialog, false);
		ApplyFormAction(tfrmdialogsinglemessage, false);
		ApplyFormAction(tfrmpause, false);
		ApplyFormAction(tfrmgameover, false);
		ApplyFormAction(tfrmnextlevel, false);
		ApplyFormAction(tfrmeditor, false);
		ApplyFormAction(tfrmloading, false);
		ApplyFormAction(tfrmtip, false);

		ApplyFormAction(tfrmloading, true);
		// The record buttons are deactivated outright instead of being moved like the forms, so
		// they stay hidden whichever form is shown later.
		btstartrec.gameObject.SetActive(false);
		btstoprec.gameObject.SetActive(false);
		btdisablerec.gameObject.SetActive(false);

		GUICamera.enabled = true;


	}

	/// <summary>
	/// Update still runs at Time.timeScale 0, so this poll works while the game is frozen. After
	/// the level loads it re-finds the loading panel if the reference is null, disables it, and
	/// shows the game form.
	/// </summary>
	void Update() {

		if (loaded) {
			return;
		}
		if (NetworkGameController.CurrentGameController.IsLevelLoaded()) {

			loaded = true;
			if (frmloading == null) {
				frmloading = GameObject.Find("GUIGame/frmLoading").GetComponent<UIPanel>();
			}
			frmloading.enabled = false;

			GotoGame();

		}


	}

	/// <summary>
	/// Builds the Resources path as Rendering/ followed by LevelManager.LevelToString(piLevel). If
	/// nothing is there, or the asset is not a Texture2D, the as-cast gives null and the loading
	/// form shows no image.
	/// </summary>
	public void ApplicaSfondoLoading(int piLevel) {
		Texture2D lt = Resources.Load("Rendering/" + LevelManager.LevelToString(piLevel)) as Texture2D;

		tsfondoloading.mainTexture = lt;
	}

	/// <summary>
	/// Sets the level background before showing the form, so it never shows the previous level's
	/// image. It leaves backwindow unchanged.
	/// </summary>
	public void GotoLoading(int piLevel) {
		
		ApplicaSfondoLoading(piLevel);
		frmloading.enabled = true;
		showwindow("frmloading");
	}

	/// <summary>
	/// Moves the HUD to the origin without hiding the other forms or changing currentwindow, so it
	/// can be shown alongside the form already on screen.
	/// </summary>
	public void ShowGameHud() {
		ApplyFormAction(tfrmgame, true);
	}

	/// <summary>
	/// Hides all nine forms and clears currentwindow to empty, so a dialog opened right after this
	/// records an empty name as its return target.
	/// </summary>
	public void hideallwindows() {
		currentwindow = string.Empty;
		ApplyFormAction(tfrmgame, false);
		ApplyFormAction(tfrmdialog, false);
		ApplyFormAction(tfrmdialogsinglemessage, false);
		ApplyFormAction(tfrmpause, false);
		ApplyFormAction(tfrmgameover, false);
		ApplyFormAction(tfrmnextlevel, false);
		ApplyFormAction(tfrmeditor, false);
		ApplyFormAction(tfrmloading, false);
		ApplyFormAction(tfrmtip, false);
	}

	/// <summary>
	/// Maps a form name to its cached transform, ignoring case, so "frmPause" and "frmpause" both
	/// give tfrmpause; a name outside the nine cases gives null.
	/// </summary>
	private Transform GetTransform(string window) {
		Transform o = null;
		switch (window.ToLower()) {
			case "frmgame":
				o = tfrmgame;
				break;
			case "frmdialog":
				o = tfrmdialog;
				break;
			case "frmdialogsinglemessage":
				o = tfrmdialogsinglemessage;
				break;
			case "frmpause":
				o = tfrmpause;
				break;
			case "frmgameover":
				o = tfrmgameover;
				break;
			case "frmnextlevel":
				o = tfrmnextlevel;
				break;
			case "frmeditor":
				o = tfrmeditor;
				break;
			case "frmloading":
				o = tfrmloading;
				break;
			case "frmtip":
				o = tfrmtip;
				break;
		}


		return o;
	}

	/// <summary>
	/// Hides all nine forms, then shows only the named one and records its lowercase name. Example:
	/// showwindow("frmPause") sets currentwindow to "frmpause" and leaves only tfrmpause at the
	/// origin.
	/// </summary>
	private void showwindow(string window) {
		currentwindow = window.ToLower();

		ApplyFormAction(tfrmgame, false);
		ApplyFormAction(tfrmdialog, false);
		ApplyFormAction(tfrmdialogsinglemessage, false);
		ApplyFormAction(tfrmpause, false);
		ApplyFormAction(tfrmgameover, false);
		ApplyFormAction(tfrmnextlevel, false);
		ApplyFormAction(tfrmeditor, false);
		ApplyFormAction(tfrmloading, false);
		ApplyFormAction(tfrmtip, false);

		currentwindow = window.ToLower();

		ApplyFormAction(GetTransform(window), true);

	}

	/// <summary>
	/// Trace from pause: backwindow "frmgame", currentwindow "frmpause", and showmessage makes
	/// oldbackwindow "frmgame" and backwindow "frmpause". Without a callback, OK shows frmpause and
	/// restores backwindow to "frmgame". With a callback, OK shows frmgame and then runs the
	/// callback, which may switch forms again; backwindow stays "frmpause".
	/// </summary>
	public void BTOkDialogSingleMessageOnClick() {
		lmessage.text = string.Empty;
		if (tmpok != null) {
			showwindow(oldbackwindow);

			tmpok();
		} else {
			showwindow(backwindow);
			backwindow = oldbackwindow;
		}
	}

	/// <summary>
	/// Pushes one level of back-navigation. The old backwindow moves to oldbackwindow and the form
	/// now on screen becomes backwindow, then the dialog replaces it. Passing no callback clears
	/// any earlier one.
	/// </summary>
	public void showmessage(string pimessage, MessageFunction f = null) {
		tmpok = f;

		lmessage.text = pimessage;
		oldbackwindow = backwindow;
		backwindow = currentwindow;
		showwindow("frmdialogsinglemessage");
	}

	/// <summary>
	/// Saves both answers' callbacks, replacing earlier ones with null where none is passed, and
	/// records the return targets the same way showmessage does before showing frmdialog.
	/// </summary>
	public void showyesnomessage(string pimessage, MessageFunction fyes = null, MessageFunction fno = null) {
		tmpyes = fyes;
		tmpno = fno;
		lyesnomessage.text = pimessage;
		oldbackwindow = backwindow;
		backwindow = currentwindow;
		showwindow("frmdialog");
	}

	/// <summary>
	/// The covered form and backwindow are restored before the callback runs. A callback that opens
	/// another form or dialog therefore takes effect after the restore and is not undone by it.
	/// </summary>
	public void BTYesDialogMessageOnClick() {
		lyesnomessage.text = string.Empty;
		showwindow(backwindow);
		backwindow = oldbackwindow;
		if (tmpyes != null) {
			tmpyes();
		}
	}

	/// <summary>
	/// Mirrors the yes handler: clears the text, returns to the covered form, restores backwindow,
	/// then runs the no callback if one was given.
	/// </summary>
	public void BTNoDialogMessageOnClick() {
		lyesnomessage.text = string.Empty;
		showwindow(backwindow);
		backwindow = oldbackwindow;
		if (tmpno != null) {
			tmpno();
		}
	}

	/// <summary>
	/// Undoes GotoTip: clears PauseGame, re-enables control for every player, sets Time.timeScale
	/// back to 1 and returns to the game form. Unlike BTResume_OnClick, it resets the time scale
	/// whether or not the session is offline.
	/// </summary>
	public void CloseTip(bool piNeverShow) {
		PauseGame = false;
		for (int i = 0; i < NetworkGameController.CurrentGameController.Players.Count; i++) {
			NetworkGameController.CurrentGameController.Players[i].Controller.ControlEnable = true;
		}
		Time.timeScale = 1f;
		CurrentGuiManager.GotoGame();
	}

	public void BTCloseTip_OnClick() {
		CloseTip(false);
	}

	/// <summary>
	/// Works only when PhotonNetwork.offlineMode is true; online the call does nothing. It
	/// registers the tip with TipperController, freezes each player's control and sets
	/// Time.timeScale to 0, then shows the image loaded from Resources under tip/ plus the tip
	/// name. piFlagAD true keeps the close button disabled. If the image is missing, it logs an
	/// error and the form opens without a texture.
	/// </summary>
	public void GotoTip(string piTip, bool piFlagAD) {
		if (PhotonNetwork.offlineMode) {
			TipperController.SetShowTip(piTip);
			for (int i = 0; i < NetworkGameController.CurrentGameController.Players.Count; i++) {
				NetworkGameController.CurrentGameController.Players[i].Controller.ControlEnable = false;
			}
			btclosetip.enabled = !piFlagAD;
			btstore.enabled = false;
			PauseGame = true;
			Time.timeScale = 0f;
			frmtip.enabled = true;
			Texture2D lt = Resources.Load("tip/" + piTip) as Texture2D;
			if (lt == null) {
				Debug.LogError("tip non trovato" + piTip);
			}
			tsfondotip.mainTexture = lt;
			// The return target is forced to the game form, so a dialog opened over the tip
			// records frmgame as its oldbackwindow.
			backwindow = "frmgame";
			showwindow("frmtip");
		}
	}

	/// <summary>
	/// Time.timeScale is local to this client, so it is frozen only offline; online the match keeps
	/// running, and BTPause_OnClick only takes control away from the players.
	/// </summary>
	public void GotoPause() {
		if (PhotonNetwork.offlineMode) {
			Time.timeScale = 0f;
		}
		backwindow = "frmgame";
		showwindow("frmpause");
	}

	/// <summary>
	/// The next three methods store the form they show in backwindow. A dialog opened later copies
	/// that value into oldbackwindow, and a dialog with an OK callback returns to oldbackwindow.
	/// </summary>
	public void GotoGame() {
		backwindow = "frmgame";
		showwindow(backwindow);
	}

	/// <summary>
	/// Shows the game-over form and records it as the back target, so a later dialog can fall back
	/// to it.
	/// </summary>
	public void GotoGameOver() {
		backwindow = "frmgameover";
		showwindow(backwindow);
	}

	/// <summary>
	/// Shows the next-level form and records it as the back target in the same way.
	/// </summary>
	public void GotoNextLevel() {
		backwindow = "frmnextlevel";
		showwindow(backwindow);
	}

	/// <summary>
	/// Disables control for each player, online or offline, before showing the pause form; whether
	/// time also freezes is decided in GotoPause.
	/// </summary>
	public void BTPause_OnClick() {
		for (int i = 0; i < NetworkGameController.CurrentGameController.Players.Count; i++) {
			NetworkGameController.CurrentGameController.Players[i].Controller.ControlEnable = false;
		}
		PauseGame = true;
		CurrentGuiManager.GotoPause();
	}

	/// <summary>
	/// Reverses BTPause_OnClick: restores player control, sets timeScale back to 1 only offline to
	/// match GotoPause, and returns to the game form.
	/// </summary>
	public void BTResume_OnClick() {
		PauseGame = false;
		for (int i = 0; i < NetworkGameController.CurrentGameController.Players.Count; i++) {
			NetworkGameController.CurrentGameController.Players[i].Controller.ControlEnable = true;
		}
		if (PhotonNetwork.offlineMode) {
			Time.timeScale = 1f;
		}
		CurrentGuiManager.GotoGame();
	}
}

/*
 * Drives the main-menu GUI. Start finds every form and control under the GUIMenu object, gives the
 * buttons shared colours and click handlers, sizes them from per-form layout data, dresses the
 * dressing-room model and leaves only the main form on screen. Forms are never deactivated:
 * showwindow parks all of them far off-screen and moves the requested one to the origin, storing
 * its lowercase name in currentwindow. The backwindow and oldbackwindow strings, together with the
 * stored dialog callbacks, let the message dialogs return to the screen that opened them. Handlers
 * edit shared joypad, sound, screen-size and dress settings, and coroutines sync the dress with a
 * server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// One instance is expected in the menu scene. Start publishes it in CurrentGuiManager, and both
/// outside code and several handlers here reach the dialogs and navigation methods through that
/// static reference.
/// </summary>
public class GUIManagerMenu : MonoBehaviour
{

    public static bool DeveloperMode;

    //Pannello loading
    private UIPanel pnlloading;
    /// <summary>
    /// Animator of the loading spinner. ShowLoading and StartSyncDress enable it together with
    /// pnlloading, and the dress-sync coroutines switch both off when their request ends.
    /// </summary>
    private Animator animloading;
    /// <summary>
    /// Animator on the dressing-room model. Its integer parameter "action" receives
    /// CurrentDressAction when the dressing room opens and each time an action button is pressed.
    /// </summary>
    private Animator animdressing;
    /// <summary>
    /// Index of the animation shown in the dressing room. The action buttons keep it within 0..2,
    /// wrapping at both ends, and it keeps its value between visits to the dressing room.
    /// </summary>
    private int CurrentDressAction;
    /// <summary>
    /// Transform of the dressing-room model that dress pieces are attached below. Start and the
    /// save and cancel handlers park it at 10000 on every axis, and BTDressingRoom_OnClick brings
    /// it back to the origin.
    /// </summary>
    private Transform tdresscamaleonte;
    /// <summary>
    /// Rotation component on the model. Start enables it and BTStopDress_OnClick flips it on each
    /// press, so the model alternates between turning and standing still.
    /// </summary>
    private AutoRotate rdresscamaleonte;

    //Maschere
    private Transform tfrmmain;
    /// <summary>
    /// Root transforms of the forms, found by path in Start. A new form needs a field here, a
    /// lookup in Start, a case in GetTransform and a hide call in both Start and showwindow, or it
    /// will stay visible or stay unreachable by name.
    /// </summary>
    private Transform tfrmdialog;
    private Transform tfrmonline;
    private Transform tfrmnewaccount;
    private Transform tfrmdialogsinglemessage;
    private Transform tfrmloggedin;
    private Transform tfrmsendemail;
    private Transform tfrmsendpwd;
    private Transform tfrmcambiapwd;
    private Transform tfrmslotselection;
    private Transform tfrmslotsync;
    private Transform tfrmroomselection;
    private Transform tfrmcreateroom;
    private Transform tfrmwaitroom;
    private Transform tfrmfilterroom;
    private Transform tfrmjoinroom;
    private Transform tfrmsetupjoypad;
    private Transform tfrmloading;
    private Transform tfrmsound;
    private Transform tfrmdressingroom;
    private Transform tfrmtesting;
    private Transform tfrmscreensize;

    //Suoni
    public AudioSource IntroSound;
    /// <summary>
    /// Played at the start of most button handlers; the FX handlers play it after applying the new
    /// level instead.
    /// </summary>
    public AudioSource ClickSound;
    /// <summary>
    /// Mixer whose exposed parameters "MusicVolume" and "FXVolume" carry the two levels.
    /// ApplySoundSetting writes them, and BTSaveSound_OnClick reads them back into CurrentSound
    /// before saving.
    /// </summary>
    public AudioMixer CurrentMixer;

    //Dati
    public static GUIManagerMenu CurrentGuiManager;
    public static string CurrentSlot = "A";

    /// <summary>
    /// Form that back buttons and closing dialogs return to. Names are stored in mixed case, but
    /// showwindow and GetTransform lower-case them, so "frmSlotSelection" and "frmslotselection"
    /// pick the same form.
    /// </summary>
    private string backwindow = "frmmain";
    /// <summary>
    /// Copy of backwindow taken when a dialog opens. The dialog buttons put it back into
    /// backwindow, so one level of back history survives the dialog.
    /// </summary>
    private string oldbackwindow = "frmmain";
    /// <summary>
    /// Lowercase name of the form on screen, set by showwindow. showmessage and showyesnomessage
    /// copy it into backwindow so that closing the dialog returns here.
    /// </summary>
    private string currentwindow = "frmmain";

    /// <summary>
    /// fingerId of the finger dragging the fire preview during joypad setup, or -1 when no finger
    /// holds it. Update sets it when a touch begins over the button and resets it when that finger
    /// ends or is cancelled; touchindexjump does the same for the jump preview.
    /// </summary>
    private int touchindexfire = -1;
    private int touchindexjump = -1;
    /// <summary>
    /// Colours given to the default, hover and pressed states of every button set up in Start.
    /// </summary>
    private Color DefaultColor = Color.white;
    private Color DefaultHover = Color.yellow;
    private Color DefaultPressed = Color.red;


    //Controlli    
    //frmMessage
    private UILabel lmessage;
    //frmYesNomessage
    private UILabel lyesnomessage;
    //frmMain
    private UIWidget wbtstorymode;
    /// <summary>
    /// Controls are kept in pairs: the w-prefixed UIWidget is what the resizer sizes at the end of
    /// Start, and the UIButton gets the colours and click handlers. Both come from the same scene
    /// object.
    /// </summary>
    private UIButton btstorymode;
    private UIWidget wbtonlinemode;
    private UIButton btonlinemode;
    private UIWidget wbthalloffame;
    private UIButton bthalloffame;
    private UIWidget wbtcredits;
    private UIButton btcredits;
    private UIWidget wbttouchsettings;
    private UIButton bttouchsettings;
    private UIWidget wbtaudiosettings;
    private UIButton btaudiosettings;
    private UIWidget wbtdressingroom;
    private UIButton btdressingroom;
    private UIWidget wbtscreensize;
    private UIButton btscreensize;
    private UIWidget wbtbuy;
    private UIButton btbuy;

    //frmdialog
    private UIWidget wsfondodialog;
    private UIWidget wlmessage;
    private UIWidget wbtyes;
    private UIButton btyes;
    private UIWidget wbtno;
    private UIButton btno;

    //frmDialogSingleMessage
    private UIWidget wsfondodialogsinglemessage;
    private UIWidget wlmessagesinglemessage;
    private UIWidget wbtok;
    private UIButton btok;

    //frmOnline
    private UIWidget wluser;
    private UIWidget wsuser;
    private UIWidget wlpassword;
    private UIWidget wspassword;
    private UIWidget wlsavepassword;
    private UIWidget wchksavepassword;
    private UIWidget wbtlogin;
    private UIButton btlogin;
    private UIWidget wbtgotonewaccount;
    private UIButton btgotonewaccount;
    private UIWidget wbtforgotpassword;
    private UIButton btforgotpassword;
    private UIWidget wbtbackfrmonline;
    private UIButton btbackfrmonline;

    //frmNewAccount
    private UIWidget wlavatar;
    private UIWidget wsavatar;
    private UIWidget wlpassword1;
    private UIWidget wspassword1;
    private UIWidget wlpassword2;
    private UIWidget wspassword2;
    private UIWidget wlemail;
    private UIWidget wsemail;
    private UIWidget wlcaptcha;
    private UIWidget wtexcaptcha;
    private UIWidget wsack;
    private UIWidget wbtsignin;
    private UIButton btsignin;
    private UIWidget wbtbackfrmnewaccount;
    private UIButton btbackfrmnewaccount;

    //frmSendPwd
    private UIWidget wlsendpwd;
    private UIWidget wssendpwd;
    private UIWidget wbtsendpwd;
    private UIButton btsendpwd;
    private UIWidget wbtbackfrmsendpwd;
    private UIButton btbackfrmsendpwd;

    //frmSendEmail
    private UIWidget wlsendemail;
    private UIWidget wssendemail;
    private UIWidget wbtsendemail;
    private UIButton btsendemail;
    private UIWidget wbtbackfrmsendemail;
    private UIButton btbackfrmsendemail;

    //frmCambiaPwd
    private UIWidget wloldpassword;
    private UIWidget wsoldpassword;
    private UIWidget wlnewpassword1;
    private UIWidget wsnewpassword1;
    private UIWidget wlnewpassword2;
    private UIWidget wsnewpassword2;
    private UIWidget wbtconfirmcambiapwd;
    private UIButton btconfirmcambiapwd;
    private UIWidget wbtbackfrmcambiapwd;
    private UIButton btbackfrmcambiapwd;

    //frmLoggedIn
    private UIWidget wbtcambiapwd;
    private UIButton btcambiapwd;
    private UIWidget wbthelpnetwork;
    private UIButton bthelpnetwork;
    private UIWidget wbtroomselection;
    private UIButton btroomselection;
    private UIWidget wbtlogout;
    private UIButton btlogout;
    private UIWidget wbtbackfrmloggedin;
    private UIButton btbackfrmloggedin;
    private UIWidget wimguserinfo;
    private UIWidget wlmaxlevel;
    private UIWidget wlmaxscore;
    private UIWidget wbtshowremoveaccount;
    private UIButton btshowremoveaccount;
    private UIWidget wbtremoveaccount;
    private UIButton btremoveaccount;

    //frmSlotSelection
    private UIWidget wbtslota;
    private UIButton btslota;
    private UIWidget wbtslotb;
    private UIButton btslotb;
    private UIWidget wbtslotc;
    private UIButton btslotc;
    private UIWidget wbteraseslot;
    private UIButton bteraseslot;
    private UIWidget wbtsync;
    private UIButton btsync;
    private UIWidget wbtstartgame;
    private UIButton btstartgame;
    private UIWidget wldate;
    private UIWidget wllife;
    private UIWidget wlscore;
    private UIWidget wllevel;
    private UIWidget wlpowerup;
    private UIWidget wlcaramella;
    private UIWidget wlcoin;
    private UIWidget wimgslot;
    private UIWidget wimgcaramella;
    private UIWidget wimglettera5;
    private UIWidget wimglettera4;
    private UIWidget wimglettera3;
    private UIWidget wimglettera2;
    private UIWidget wimglettera1;
    private UIWidget wimglettera0;
    private UIWidget wbtbackfrmslotselection;
    private UIButton btbackfrmslotselection;
    private UIWidget wbtlevelupeditor;
    private UIButton btlevelupeditor;
    private UIWidget wbtleveldowneditor;
    private UIButton btleveldowneditor;

    //frmSlotSync
    private UIWidget wbtdevicetocloud;
    private UIButton btdevicetocloud;
    private UIWidget wbtcloudtodevice;
    private UIButton btcloudtodevice;
    private UIWidget wldevice;
    private UIWidget wimgdevice;
    private UIWidget wimgcloud;
    private UIWidget wlcloud;
    private UIWidget wbtbackfrmslotsync;
    private UIButton btbackfrmslotsync;

    //frmRoomSelection
    private UIWidget wbtpageup;
    private UIButton btpageup;
    private UIWidget wbtpagedown;
    private UIButton btpagedown;
    private UIWidget wlpagination;
    private UIWidget wbtcreateroom;
    private UIButton btcreateroom;
    private UIWidget wbtbackfrmroomselection;
    private UIButton btbackfrmroomselection;
    private UIWidget wbtfilterroom;
    private UIButton btfilterroom;
    private UIWidget wscritta0;
    private UIWidget wscritta1;
    private UIWidget wscritta2;
    private UIWidget wscritta3;
    private UIWidget wscritta4;
    private UIWidget wscritta5;
    private UIWidget wscritta6;
    private UIWidget wscritta7;
    private UIWidget wscritta8;
    private UIWidget wscritta9;
    private UIWidget wposizione0;
    /// <summary>
    /// Ten room-list slots, each with a scritta label beside it. Unlike the other controls they are
    /// sized through ResizeRoom rather than Resize.
    /// </summary>
    private UIButton posizione0;
    private UIWidget wposizione1;
    private UIButton posizione1;
    private UIWidget wposizione2;
    private UIButton posizione2;
    private UIWidget wposizione3;
    private UIButton posizione3;
    private UIWidget wposizione4;
    private UIButton posizione4;
    private UIWidget wposizione5;
    private UIButton posizione5;
    private UIWidget wposizione6;
    private UIButton posizione6;
    private UIWidget wposizione7;
    private UIButton posizione7;
    private UIWidget wposizione8;
    private UIButton posizione8;
    private UIWidget wposizione9;
    private UIButton posizione9;
    private UIWidget wbtrefreshroom;
    private UIButton btrefreshroom;

    //frmCreateRoom
    private UIWidget wlroomlevel;
    private UIWidget wsroomlevel;
    private UIWidget wbtlevelup;
    private UIButton btlevelup;
    private UIWidget wbtleveldown;
    private UIButton btleveldown;
    private UIWidget wlprivateroom;
    private UIWidget wchkprivateroom;
    private UIWidget wlroompassword;
    private UIWidget wsroompassword;
    private UIWidget wbtbackfrmcreateroom;
    private UIButton btbackfrmcreateroom;
    private UIWidget wbtcreateroomandwait;
    private UIButton btcreateroomandwait;

    //frmWaitRoomSelection
    private UIWidget wlroomname;
    private UIWidget wsroomname;
    private UIWidget wlroompassword2;
    private UIWidget wsroompassword2;
    private UIWidget wbtbackfrmwaitroom;
    private UIButton btbackfrmwaitroom;
    private UIWidget wbtshareroom;
    private UIButton btshareroom;
    private UIWidget wbtshareroom2;
    private UIButton btshareroom2;
    private UIWidget wbtstartnetworkgamegame;
    private UIButton btstartnetworkgamegame;
    private UIWidget wplayer1;
    private UIWidget wlplayer1;
    private UIWidget wplayer2;
    private UIWidget wlplayer2;
    private UIWidget wplayer3;
    private UIWidget wlplayer3;
    private UIWidget wplayer4;
    private UIWidget wlplayer4;
    private UIWidget wlwait;
    private UIWidget wlwaitadvice;

    //frmFilterRoom
    private UIWidget wlfilter;
    private UIWidget wsfilter;
    private UIWidget wlshowopen;
    private UIWidget wchkshowopen;
    private UIWidget wlshowprivate;
    private UIWidget wchkshowprivate;
    private UIWidget wlshowclosed;
    private UIWidget wchkshowclosed;
    private UIWidget wbtapply;
    private UIButton btapply;

    //frmJoinRoom
    private UIWidget wlenterroompassword;
    private UIWidget wsenterroompassword;
    private UIWidget wbtjoinroom;
    private UIButton btjoinroom;
    private UIWidget wbtbackfrmjoinroom;
    private UIButton btbackfrmjoinroom;

    //frmLoading
    private UIWidget wsfondoloading;
    private UITexture tsfondoloading;

    //frmSound
    private UIWidget wbtsavesound;
    private UIButton btsavesound;
    private UIWidget wbtcancelsound;
    private UIButton btcancelsound;
    private UIWidget wlmusic;
    private UIWidget wbtplusmusic;
    private UIButton btplusmusic;
    private UIWidget wbtlessmusic;
    private UIButton btlessmusic;
    private UIWidget wbtresetmusic;
    private UIButton btresetmusic;
    private UIWidget wbtmutemusic;
    private UIButton btmutemusic;
    private UIWidget wlfx;
    private UIWidget wbtplusfx;
    private UIButton btplusfx;
    private UIWidget wbtlessfx;
    private UIButton btlessfx;
    private UIWidget wbtresetfx;
    private UIButton btresetfx;
    private UIWidget wbtmutefx;
    private UIButton btmutefx;

    //frmDressingRoom
    private UIWidget wbtsavedress;
    private UIButton btsavedress;
    private UIWidget wbtcanceldress;
    private UIButton btcanceldress;
    private UIWidget wbtresetdress;
    private UIButton btresetdress;
    private UIWidget wbtresetsingledress;
    private UIButton btresetsingledress;
    private UIWidget wldressmessage;
    private UILabel ldressmessage;
    private UIWidget wbtpluszone;
    private UIButton btpluszone;
    private UIWidget wbtlesszone;
    private UIButton btlesszone;
    private UIWidget wimgzone;
    /// <summary>
    /// Texture that pictures the selected zone; DisplayCurrentDress sets it from
    /// DressManager.TexZone.
    /// </summary>
    private UITexture imgzone;
    private UIWidget wbtplusdress;
    private UIButton btplusdress;
    private UIWidget wbtlessdress;
    private UIButton btlessdress;
    private UIWidget wimgdress;
    /// <summary>
    /// Texture that pictures the piece chosen for the selected zone; DisplayCurrentDress sets it
    /// from DressManager.TexVestiti.
    /// </summary>
    private UITexture imgdress;
    private UIWidget wsfondodress;
    private UIWidget wbtplusaction1;
    private UIButton btplusaction1;
    private UIWidget wbtlessaction1;
    private UIButton btlessaction1;
    private UIWidget wbtsyncdress;
    private UIButton btsyncdress;
    private UIWidget wbtstopdress;
    private UIButton btstopdress;

    private UIWidget wbtsharedeviceid;
    private UIButton btsharedeviceid;
    private UIWidget wbtsendstat;
    private UIButton btsendstat;
    private UIWidget wbtsendcommand;
    private UIButton btsendcommand;
    private UIWidget wbtbackstat;
    private UIButton btbackstat;
    private UIWidget wldeviceid;
    private UIWidget wspasswordstat;
    private UILabel ldeviceid;
    private UIInput spasswordstat;

    //frmScreenSize
    private UIWidget wlscreensize;
    private UILabel lscreensize;
    private UIWidget wltitlescreensize;
    private UIWidget wbtplusscreensize;
    private UIButton btplusscreensize;
    private UIWidget wbtlessscreensize;
    private UIButton btlessscreensize;
    private UIWidget wbtconfirmscreensize;
    private UIButton btconfirmscreensize;

    //frmSetupJoypad
    private UIWidget wbtsave;
    private UIButton btsave;
    private UIWidget wbtcancel;
    private UIButton btcancel;
    private UIWidget wbtreset;
    private UIButton btreset;
    private UIWidget wlsizeknob;
    private UIWidget wlsizebutton;
    private UIWidget wlsensibility;
    private UIWidget wbtplussizeknob;
    private UIButton btplussizeknob;
    private UIWidget wbtlesssizeknob;
    private UIButton btlesssizeknob;
    private UIWidget wbtplussizebutton;
    private UIButton btplussizebutton;
    private UIWidget wbtlesssizebutton;
    private UIButton btlesssizebutton;
    private UIWidget wbtplussensibility;
    private UIButton btplussensibility;
    private UIWidget wbtlesssensibility;
    private UIButton btlesssensibility;
    private UIWidget wlinvertbuttons;
    private UIWidget wchkinvertbuttons;
    /// <summary>
    /// Button-swap checkbox. Its value is read on save only while its row is active, and
    /// SetJoypadTexture activates that row only when at least one gamepad name is reported.
    /// </summary>
    private UIToggle chkinvertbuttons;
    /// <summary>
    /// The label and checkbox objects are kept as GameObjects so SetJoypadTexture can show or hide
    /// the whole row.
    /// </summary>
    private GameObject goinvertbuttons;
    private GameObject gochkinvertbuttons;
    /// <summary>
    /// Preview of the on-screen joypad. SetJoypadTexture places the base and knob from the saved
    /// knob position and the fire and jump buttons from their saved positions, and Update lets the
    /// user drag fire and jump.
    /// </summary>
    private Transform tjbase;
    private Transform tjknob;
    private Transform tjfire;
    private Transform tjjump;
    private UITexture jbase;
    private UITexture jknob;
    private UITexture jfire;
    private UITexture jjump;
    /// <summary>
    /// Settings components taken from this same GameObject in Start; they hold the values loaded
    /// from and saved to their files, and the setup forms edit them in memory.
    /// </summary>
    private JoypadInfo CurrentJoypad;
    private SoundInfo CurrentSound;
    /// <summary>
    /// True only while the joypad setup form is open; Update ignores every touch otherwise.
    /// </summary>
    private bool SetupJoypadInProgress = false;
    /// <summary>
    /// Touch position after conversion to GUI coordinates, used only for the hit test on the fire
    /// and jump previews.
    /// </summary>
    private Vector2 temptouchpos;
    /// <summary>
    /// Screen position where a drag began (from touch.position). The matching *post fields hold the
    /// button's local position at that moment; Update adds the screen-pixel difference to them.
    /// </summary>
    private Vector3 startfirepos;
    private Vector3 startjumppos;
    private Vector3 startfirepost;
    private Vector3 startjumppost;
    /// <summary>
    /// Drag offset in whole pixels, recomputed for every touch event and clamped on x before it
    /// moves a button.
    /// </summary>
    private int dxtouch;
    private int dytouch;
    /// <summary>
    /// Resizer on the GUIMenu object; it supplies each form's layout data and sizes the widgets in
    /// Start.
    /// </summary>
    private GUIResizer CurrentResizer;
    //Funzioni
    private MessageFunction tmpok;
    private MessageFunction tmpyes;
    private MessageFunction tmpno;
    /// <summary>
    /// Camera that renders the GUI; Start keeps it off while it builds and places the forms and
    /// turns it on once only the main form is in view.
    /// </summary>
    private Camera GUICamera;
    /// <summary>
    /// Guard checked and set by the dress handlers around their body, so one handler's work does
    /// not start while another's is in progress; each sets it back to false when done.
    /// </summary>
    private bool BTActionInProgress =false;

    /// <summary>
    /// Shows or hides a form by moving it instead of deactivating it: a shown form sits at the
    /// origin and a hidden one at -10000 on every axis. Its objects therefore stay active and
    /// reachable by GameObject.Find. A null transform, such as GetTransform returns for an unknown
    /// name, is ignored.
    /// </summary>
    private void ApplyFormAction(Transform piT, bool piShow)
    {
        if (piT != null)
        {
            if (piShow)
            {
                piT.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                piT.localPosition = new Vector3(-10000, -10000, -10000);
            }
        }
    }



    // Use this for initialization
    void Start()
    {
		
        // Start fills every control reference, so every handler below depends on it having run.
        // The dress guard starts cleared.
        BTActionInProgress = false;
        NetworkGameController.NeverStandby();
        // GUIMenu must exist and carry a GUIResizer; all sizing in Start and the screen-size
        // handlers go through it.
        CurrentResizer = GameObject.Find("GUIMenu").GetComponent<GUIResizer>();

        //Startup
        CurrentGuiManager = this;
        // The static instance is published before any handler is wired. JoypadInfo and SoundInfo
        // are read from this GameObject, so they must be attached next to this script.
        CurrentJoypad = this.gameObject.GetComponent<JoypadInfo>();
        CurrentSound = this.gameObject.GetComponent<SoundInfo>();

        // The saved volumes are loaded and sent to the mixer before the intro starts, so the intro
        // plays at the stored levels.
        SetupSound();
        IntroSound.Play();
        // The GUI camera stays off until the end of Start, after every form has been placed.
        GUICamera = GameObject.Find("GUIMenu/Camera").GetComponent<Camera>();
        GUICamera.enabled = false;

        //riabilito tutto
        GameObject MyGUIMenu = GameObject.Find("GUIMenu");
        // GameObject.Find returns only active objects, so each direct child of GUIMenu is
        // activated before the many path lookups below. A form left inactive in the scene would
        // make its lookups return null.
        foreach (Transform MyObject in MyGUIMenu.transform) MyObject.gameObject.SetActive(true);

        //FrmMain
        wbtstorymode = GameObject.Find("GUIMenu/frmMain/btstorymode").GetComponent<UIWidget>();
        // Each button gets the three shared colours; the widget half of the pair is kept for the
        // resizing further down.
        btstorymode = GameObject.Find("GUIMenu/frmMain/btstorymode").GetComponent<UIButton>(); 
		btstorymode.defaultColor = DefaultColor;
		btstorymode.hover = DefaultHover;
		btstorymode.pressed = DefaultPressed;

        wbtonlinemode = GameObject.Find("GUIMenu/frmMain/btonlinemode").GetComponent<UIWidget>();
        btonlinemode = GameObject.Find("GUIMenu/frmMain/btonlinemode").GetComponent<UIButton>(); 
		btonlinemode.defaultColor = DefaultColor;
		btonlinemode.hover = DefaultHover;
		btonlinemode.pressed = DefaultPressed;

        wbthalloffame = GameObject.Find("GUIMenu/frmMain/bthalloffame").GetComponent<UIWidget>();
        bthalloffame = GameObject.Find("GUIMenu/frmMain/bthalloffame").GetComponent<UIButton>(); 
		bthalloffame.defaultColor = DefaultColor;
		bthalloffame.hover = DefaultHover;
		bthalloffame.pressed = DefaultPressed;

        wbtcredits= GameObject.Find("GUIMenu/frmMain/btcredits").GetComponent<UIWidget>();
        btcredits = GameObject.Find("GUIMenu/frmMain/btcredits").GetComponent<UIButton>(); 
		btcredits.defaultColor = DefaultColor;
		btcredits.hover = DefaultHover;
		btcredits.pressed = DefaultPressed;

        // The credits button becomes a leaderboard button whose label depends on the platform:
        // "game center" on iPhone and the OS X player, "hall of fame" elsewhere.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            btcredits.GetComponentInChildren<UILabel>().text = "game center";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            btcredits.GetComponentInChildren<UILabel>().text = "hall of fame";
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            btcredits.GetComponentInChildren<UILabel>().text = "game center";
        }
        else
        {
            btcredits.GetComponentInChildren<UILabel>().text = "hall of fame";
        }
        // The handler branches by platform too: on iPhone it shows the Game Center leaderboard,
        // and on every other platform, the OS X player included, it opens a web page.
        btcredits.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTGameCenter_OnClick)));

        // The hall-of-fame button is relabelled and then hidden, so it takes no part in the menu.
        bthalloffame.GetComponentInChildren<UILabel>().text = "restore purchase";
        bthalloffame.gameObject.SetActive(false);

        wbttouchsettings = GameObject.Find("GUIMenu/frmMain/bttouchsettings").GetComponent<UIWidget>();
        bttouchsettings = GameObject.Find("GUIMenu/frmMain/bttouchsettings").GetComponent<UIButton>(); 
		bttouchsettings.defaultColor = DefaultColor;
		bttouchsettings.hover = DefaultHover;
		bttouchsettings.pressed = DefaultPressed;

        // Touch settings opens the joypad setup form, and that handler lets only mobile platforms
        // in.
        bttouchsettings.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTSetupJoypad_OnClick)));


        wbtaudiosettings = GameObject.Find("GUIMenu/frmMain/btaudiosettings").GetComponent<UIWidget>();
        btaudiosettings = GameObject.Find("GUIMenu/frmMain/btaudiosettings").GetComponent<UIButton>(); 
		btaudiosettings.defaultColor = DefaultColor;
		btaudiosettings.hover = DefaultHover;
		btaudiosettings.pressed = DefaultPressed;

        btaudiosettings.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTAudioSettings_OnClick)));


        wbtdressingroom = GameObject.Find("GUIMenu/frmMain/btdressingroom").GetComponent<UIWidget>();
        btdressingroom = GameObject.Find("GUIMenu/frmMain/btdressingroom").GetComponent<UIButton>(); 
		btdressingroom.defaultColor = DefaultColor;
		btdressingroom.hover = DefaultHover;
		btdressingroom.pressed = DefaultPressed;

        btdressingroom.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTDressingRoom_OnClick)));


        wbtscreensize = GameObject.Find("GUIMenu/frmMain/btscreensize").GetComponent<UIWidget>();
        btscreensize = GameObject.Find("GUIMenu/frmMain/btscreensize").GetComponent<UIButton>(); 
		btscreensize.defaultColor = DefaultColor;
		btscreensize.hover = DefaultHover;
		btscreensize.pressed = DefaultPressed;

        btscreensize.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTScreenSize_OnClick)));


        wbtbuy = GameObject.Find("GUIMenu/frmMain/btbuy").GetComponent<UIWidget>();
        btbuy = GameObject.Find("GUIMenu/frmMain/btbuy").GetComponent<UIButton>(); 
		btbuy.defaultColor = DefaultColor;
		btbuy.hover = DefaultHover;
		btbuy.pressed = DefaultPressed;


        //FrmDialog
        wsfondodialog = GameObject.Find("GUIMenu/frmDialog/sfondodialog").GetComponent<UIWidget>();
        wlmessage = GameObject.Find("GUIMenu/frmDialog/lmessage").GetComponent<UIWidget>();
        wbtyes = GameObject.Find("GUIMenu/frmDialog/btyes").GetComponent<UIWidget>();
        btyes = GameObject.Find("GUIMenu/frmDialog/btyes").GetComponent<UIButton>(); 
		btyes.defaultColor = DefaultColor;
		btyes.hover = DefaultHover;
		btyes.pressed = DefaultPressed;

        // Yes and No close the two-button dialog and run the callbacks stored by showyesnomessage.
        btyes.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTYesDialogMessageOnClick)));


        wbtno = GameObject.Find("GUIMenu/frmDialog/btno").GetComponent<UIWidget>();
        btno = GameObject.Find("GUIMenu/frmDialog/btno").GetComponent<UIButton>(); 
		btno.defaultColor = DefaultColor;
		btno.hover = DefaultHover;
		btno.pressed = DefaultPressed;

        btno.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTNoDialogMessageOnClick)));


        //FrmDialogMesssge
        wsfondodialogsinglemessage = GameObject.Find("GUIMenu/frmDialogSingleMessage/sfondodialog").GetComponent<UIWidget>();
        wlmessagesinglemessage = GameObject.Find("GUIMenu/frmDialogSingleMessage/lmessage").GetComponent<UIWidget>();
        wbtok = GameObject.Find("GUIMenu/frmDialogSingleMessage/btok").GetComponent<UIWidget>();
        btok = GameObject.Find("GUIMenu/frmDialogSingleMessage/btok").GetComponent<UIButton>(); 
		btok.defaultColor = DefaultColor;
		btok.hover = DefaultHover;
		btok.pressed = DefaultPressed;

        // OK closes the single-message dialog; its handler decides where to return based on
        // whether a callback was stored.
        btok.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTOkDialogSingleMessageOnClick)));

        //FrmOnline
        wluser = GameObject.Find("GUIMenu/frmOnline/luser").GetComponent<UIWidget>();
        wsuser = GameObject.Find("GUIMenu/frmOnline/suser").GetComponent<UIWidget>();
        wlpassword = GameObject.Find("GUIMenu/frmOnline/lpassword").GetComponent<UIWidget>();
        wspassword = GameObject.Find("GUIMenu/frmOnline/spassword").GetComponent<UIWidget>();
        wlsavepassword = GameObject.Find("GUIMenu/frmOnline/lsavepassword").GetComponent<UIWidget>();
        wchksavepassword = GameObject.Find("GUIMenu/frmOnline/chksavepassword").GetComponent<UIWidget>();
        wbtlogin = GameObject.Find("GUIMenu/frmOnline/btlogin").GetComponent<UIWidget>();
        btlogin = GameObject.Find("GUIMenu/frmOnline/btlogin").GetComponent<UIButton>(); 
		btlogin.defaultColor = DefaultColor;
		btlogin.hover = DefaultHover;
		btlogin.pressed = DefaultPressed;

        wbtgotonewaccount = GameObject.Find("GUIMenu/frmOnline/btgotonewaccount").GetComponent<UIWidget>();
        btgotonewaccount = GameObject.Find("GUIMenu/frmOnline/btgotonewaccount").GetComponent<UIButton>(); 
		btgotonewaccount.defaultColor = DefaultColor;
		btgotonewaccount.hover = DefaultHover;
		btgotonewaccount.pressed = DefaultPressed;

		wbtforgotpassword = GameObject.Find("GUIMenu/frmOnline/btforgotpassword").GetComponent<UIWidget>();
        btforgotpassword = GameObject.Find("GUIMenu/frmOnline/btforgotpassword").GetComponent<UIButton>(); 
		btforgotpassword.defaultColor = DefaultColor;
		btforgotpassword.hover = DefaultHover;
		btforgotpassword.pressed = DefaultPressed;

        btforgotpassword.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTForgotPwd_OnClick)));


        wbtbackfrmonline = GameObject.Find("GUIMenu/frmOnline/btback").GetComponent<UIWidget>();
        btbackfrmonline = GameObject.Find("GUIMenu/frmOnline/btback").GetComponent<UIButton>(); 
		btbackfrmonline.defaultColor = DefaultColor;
		btbackfrmonline.hover = DefaultHover;
		btbackfrmonline.pressed = DefaultPressed;

        btbackfrmonline.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackOnline_OnClick)));

        //FrmNewAccount
        wlavatar = GameObject.Find("GUIMenu/frmNewAccount/lavatar").GetComponent<UIWidget>();
        wsavatar = GameObject.Find("GUIMenu/frmNewAccount/savatar").GetComponent<UIWidget>();
        wlpassword1 = GameObject.Find("GUIMenu/frmNewAccount/lpassword1").GetComponent<UIWidget>();
        wspassword1 = GameObject.Find("GUIMenu/frmNewAccount/spassword1").GetComponent<UIWidget>();
        wlpassword2 = GameObject.Find("GUIMenu/frmNewAccount/lpassword2").GetComponent<UIWidget>();
        wspassword2 = GameObject.Find("GUIMenu/frmNewAccount/spassword2").GetComponent<UIWidget>();
        wlemail = GameObject.Find("GUIMenu/frmNewAccount/lemail").GetComponent<UIWidget>();
        wsemail = GameObject.Find("GUIMenu/frmNewAccount/semail").GetComponent<UIWidget>();
        wlcaptcha = GameObject.Find("GUIMenu/frmNewAccount/lcaptcha").GetComponent<UIWidget>();
        wtexcaptcha = GameObject.Find("GUIMenu/frmNewAccount/texcaptcha").GetComponent<UIWidget>();
        wsack = GameObject.Find("GUIMenu/frmNewAccount/sack").GetComponent<UIWidget>();
        wbtsignin = GameObject.Find("GUIMenu/frmNewAccount/btsignin").GetComponent<UIWidget>();
        btsignin = GameObject.Find("GUIMenu/frmNewAccount/btsignin").GetComponent<UIButton>(); 
		btsignin.defaultColor = DefaultColor;
		btsignin.hover = DefaultHover;
		btsignin.pressed = DefaultPressed;

        wbtbackfrmnewaccount = GameObject.Find("GUIMenu/frmNewAccount/btback").GetComponent<UIWidget>();
        btbackfrmnewaccount = GameObject.Find("GUIMenu/frmNewAccount/btback").GetComponent<UIButton>(); 
		btbackfrmnewaccount.defaultColor = DefaultColor;
		btbackfrmnewaccount.hover = DefaultHover;
		btbackfrmnewaccount.pressed = DefaultPressed;

        btbackfrmnewaccount.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTNewAccountBack_OnClick)));

        //FrmSendPwd
        wlsendpwd = GameObject.Find("GUIMenu/frmSendPwd/lsendpwd").GetComponent<UIWidget>();
        wssendpwd = GameObject.Find("GUIMenu/frmSendPwd/ssendpwd").GetComponent<UIWidget>();
        wbtsendpwd = GameObject.Find("GUIMenu/frmSendPwd/btsendpwd").GetComponent<UIWidget>();
        btsendpwd = GameObject.Find("GUIMenu/frmSendPwd/btsendpwd").GetComponent<UIButton>(); 
		btsendpwd.defaultColor = DefaultColor;
		btsendpwd.hover = DefaultHover;
		btsendpwd.pressed = DefaultPressed;

        wbtbackfrmsendpwd = GameObject.Find("GUIMenu/frmSendPwd/btback").GetComponent<UIWidget>();
        btbackfrmsendpwd = GameObject.Find("GUIMenu/frmSendPwd/btback").GetComponent<UIButton>(); 
		btbackfrmsendpwd.defaultColor = DefaultColor;
		btbackfrmsendpwd.hover = DefaultHover;
		btbackfrmsendpwd.pressed = DefaultPressed;

        btbackfrmsendpwd.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackSendPwd_OnClick)));

        //FrmSendEmail
        wlsendemail = GameObject.Find("GUIMenu/frmSendEmail/lsendemail").GetComponent<UIWidget>();
        wssendemail = GameObject.Find("GUIMenu/frmSendEmail/ssendemail").GetComponent<UIWidget>();
        wbtsendemail = GameObject.Find("GUIMenu/frmSendEmail/btsendemail").GetComponent<UIWidget>();
        btsendemail = GameObject.Find("GUIMenu/frmSendEmail/btsendemail").GetComponent<UIButton>(); 
		btsendemail.defaultColor = DefaultColor;
		btsendemail.hover = DefaultHover;
		btsendemail.pressed = DefaultPressed;

        wbtbackfrmsendemail = GameObject.Find("GUIMenu/frmSendEmail/btback").GetComponent<UIWidget>();
        btbackfrmsendemail = GameObject.Find("GUIMenu/frmSendEmail/btback").GetComponent<UIButton>(); 
		btbackfrmsendemail.defaultColor = DefaultColor;
		btbackfrmsendemail.hover = DefaultHover;
		btbackfrmsendemail.pressed = DefaultPressed;

        btbackfrmsendemail.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackSendEmail_OnClick)));

        //FrmCambiaPwd
        wloldpassword = GameObject.Find("GUIMenu/frmCambiaPwd/loldpassword").GetComponent<UIWidget>();
        wsoldpassword = GameObject.Find("GUIMenu/frmCambiaPwd/soldpassword").GetComponent<UIWidget>();
        wlnewpassword1 = GameObject.Find("GUIMenu/frmCambiaPwd/lnewpassword1").GetComponent<UIWidget>();
        wsnewpassword1 = GameObject.Find("GUIMenu/frmCambiaPwd/snewpassword1").GetComponent<UIWidget>();
        wlnewpassword2 = GameObject.Find("GUIMenu/frmCambiaPwd/lnewpassword2").GetComponent<UIWidget>();
        wsnewpassword2 = GameObject.Find("GUIMenu/frmCambiaPwd/snewpassword2").GetComponent<UIWidget>();
        wbtconfirmcambiapwd = GameObject.Find("GUIMenu/frmCambiaPwd/btconfirmcambiapwd").GetComponent<UIWidget>();
        btconfirmcambiapwd = GameObject.Find("GUIMenu/frmCambiaPwd/btconfirmcambiapwd").GetComponent<UIButton>(); 
		btconfirmcambiapwd.defaultColor = DefaultColor;
		btconfirmcambiapwd.hover = DefaultHover;
		btconfirmcambiapwd.pressed = DefaultPressed;

        wbtbackfrmcambiapwd = GameObject.Find("GUIMenu/frmCambiaPwd/btback").GetComponent<UIWidget>();
        btbackfrmcambiapwd = GameObject.Find("GUIMenu/frmCambiaPwd/btback").GetComponent<UIButton>(); 
		btbackfrmcambiapwd.defaultColor = DefaultColor;
		btbackfrmcambiapwd.hover = DefaultHover;
		btbackfrmcambiapwd.pressed = DefaultPressed;

        btbackfrmcambiapwd.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackCambiaPwd_OnClick)));

        //FrmLoggedIn
        wbtcambiapwd = GameObject.Find("GUIMenu/frmLoggedIn/btcambiapwd").GetComponent<UIWidget>();
        btcambiapwd = GameObject.Find("GUIMenu/frmLoggedIn/btcambiapwd").GetComponent<UIButton>(); 
		btcambiapwd.defaultColor = DefaultColor;
		btcambiapwd.hover = DefaultHover;
		btcambiapwd.pressed = DefaultPressed;

        btcambiapwd.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTCambiaPwd_OnClick)));


        wbtroomselection = GameObject.Find("GUIMenu/frmLoggedIn/btroomselection").GetComponent<UIWidget>();
        btroomselection = GameObject.Find("GUIMenu/frmLoggedIn/btroomselection").GetComponent<UIButton>(); 
		btroomselection.defaultColor = DefaultColor;
		btroomselection.hover = DefaultHover;
		btroomselection.pressed = DefaultPressed;

		wbtlogout = GameObject.Find("GUIMenu/frmLoggedIn/btlogout").GetComponent<UIWidget>();
        btlogout = GameObject.Find("GUIMenu/frmLoggedIn/btlogout").GetComponent<UIButton>(); 
		btlogout.defaultColor = DefaultColor;
		btlogout.hover = DefaultHover;
		btlogout.pressed = DefaultPressed;

        wbtbackfrmloggedin = GameObject.Find("GUIMenu/frmLoggedIn/btback").GetComponent<UIWidget>();
        btbackfrmloggedin = GameObject.Find("GUIMenu/frmLoggedIn/btback").GetComponent<UIButton>(); 
		btbackfrmloggedin.defaultColor = DefaultColor;
		btbackfrmloggedin.hover = DefaultHover;
		btbackfrmloggedin.pressed = DefaultPressed;

        btbackfrmloggedin.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackLoggedIn_OnClick)));

        wimguserinfo = GameObject.Find("GUIMenu/frmLoggedIn/imguserinfo").GetComponent<UIWidget>();
        wlmaxlevel = GameObject.Find("GUIMenu/frmLoggedIn/lmaxlevel").GetComponent<UIWidget>();
        wlmaxscore = GameObject.Find("GUIMenu/frmLoggedIn/lmaxscore").GetComponent<UIWidget>();

        wbthelpnetwork = GameObject.Find("GUIMenu/frmLoggedIn/bthelpnetwork").GetComponent<UIWidget>();
        bthelpnetwork = GameObject.Find("GUIMenu/frmLoggedIn/bthelpnetwork").GetComponent<UIButton>(); 
		bthelpnetwork.defaultColor = DefaultColor;
		bthelpnetwork.hover = DefaultHover;
		bthelpnetwork.pressed = DefaultPressed;

        bthelpnetwork.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTHelpNetwork_OnClick)));

        wbtshowremoveaccount = GameObject.Find("GUIMenu/frmLoggedIn/btshowremoveaccount").GetComponent<UIWidget>();
        btshowremoveaccount = GameObject.Find("GUIMenu/frmLoggedIn/btshowremoveaccount").GetComponent<UIButton>(); 
		btshowremoveaccount.defaultColor = DefaultColor;
		btshowremoveaccount.hover = DefaultHover;
		btshowremoveaccount.pressed = DefaultPressed;

        wbtremoveaccount = GameObject.Find("GUIMenu/frmLoggedIn/btremoveaccount").GetComponent<UIWidget>();
        btremoveaccount = GameObject.Find("GUIMenu/frmLoggedIn/btremoveaccount").GetComponent<UIButton>(); 
		btremoveaccount.defaultColor = DefaultColor;
		btremoveaccount.hover = DefaultHover;
		btremoveaccount.pressed = DefaultPressed;

        //FrmSlotSelection    
        wldate = GameObject.Find("GUIMenu/frmSlotSelection/ldate").GetComponent<UIWidget>();
        wlscore = GameObject.Find("GUIMenu/frmSlotSelection/lscore").GetComponent<UIWidget>();
        wllife = GameObject.Find("GUIMenu/frmSlotSelection/llife").GetComponent<UIWidget>();
        wlcoin = GameObject.Find("GUIMenu/frmSlotSelection/lcoin").GetComponent<UIWidget>();
        wllevel = GameObject.Find("GUIMenu/frmSlotSelection/llevel").GetComponent<UIWidget>();
        wlpowerup = GameObject.Find("GUIMenu/frmSlotSelection/lpowerup").GetComponent<UIWidget>();
        wlcaramella = GameObject.Find("GUIMenu/frmSlotSelection/lcaramella").GetComponent<UIWidget>();
        wimgslot = GameObject.Find("GUIMenu/frmSlotSelection/imgslot").GetComponent<UIWidget>();
        wimgcaramella = GameObject.Find("GUIMenu/frmSlotSelection/imgcaramella").GetComponent<UIWidget>();
        wimglettera5 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera5").GetComponent<UIWidget>();
        wimglettera4 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera4").GetComponent<UIWidget>();
        wimglettera3 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera3").GetComponent<UIWidget>();
        wimglettera2 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera2").GetComponent<UIWidget>();
        wimglettera1 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera1").GetComponent<UIWidget>();
        wimglettera0 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera0").GetComponent<UIWidget>();
        wbtslota = GameObject.Find("GUIMenu/frmSlotSelection/btslota").GetComponent<UIWidget>();
        btslota = GameObject.Find("GUIMenu/frmSlotSelection/btslota").GetComponent<UIButton>(); 
		btslota.defaultColor = DefaultColor;
		btslota.hover = DefaultHover;
		btslota.pressed = DefaultPressed;

        wbtslotb = GameObject.Find("GUIMenu/frmSlotSelection/btslotb").GetComponent<UIWidget>();
        btslotb = GameObject.Find("GUIMenu/frmSlotSelection/btslotb").GetComponent<UIButton>(); 
		btslotb.defaultColor = DefaultColor;
		btslotb.hover = DefaultHover;
		btslotb.pressed = DefaultPressed;

        wbtslotc = GameObject.Find("GUIMenu/frmSlotSelection/btslotc").GetComponent<UIWidget>();
        btslotc = GameObject.Find("GUIMenu/frmSlotSelection/btslotc").GetComponent<UIButton>(); 
		btslotc.defaultColor = DefaultColor;
		btslotc.hover = DefaultHover;
		btslotc.pressed = DefaultPressed;

        wbtstartgame = GameObject.Find("GUIMenu/frmSlotSelection/btstartgame").GetComponent<UIWidget>();
        btstartgame = GameObject.Find("GUIMenu/frmSlotSelection/btstartgame").GetComponent<UIButton>(); 
		btstartgame.defaultColor = DefaultColor;
		btstartgame.hover = DefaultHover;
		btstartgame.pressed = DefaultPressed;

        wbtsync = GameObject.Find("GUIMenu/frmSlotSelection/btsync").GetComponent<UIWidget>();
        btsync = GameObject.Find("GUIMenu/frmSlotSelection/btsync").GetComponent<UIButton>(); 
		btsync.defaultColor = DefaultColor;
		btsync.hover = DefaultHover;
		btsync.pressed = DefaultPressed;

        wbteraseslot = GameObject.Find("GUIMenu/frmSlotSelection/bteraseslot").GetComponent<UIWidget>();
        bteraseslot = GameObject.Find("GUIMenu/frmSlotSelection/bteraseslot").GetComponent<UIButton>(); 
		bteraseslot.defaultColor = DefaultColor;
		bteraseslot.hover = DefaultHover;
		bteraseslot.pressed = DefaultPressed;

        wbtbackfrmslotselection = GameObject.Find("GUIMenu/frmSlotSelection/btback").GetComponent<UIWidget>();
        btbackfrmslotselection = GameObject.Find("GUIMenu/frmSlotSelection/btback").GetComponent<UIButton>(); 
		btbackfrmslotselection.defaultColor = DefaultColor;
		btbackfrmslotselection.hover = DefaultHover;
		btbackfrmslotselection.pressed = DefaultPressed;

        btbackfrmslotselection.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackSlotSelection_OnClick)));

        wbtlevelupeditor = GameObject.Find("GUIMenu/frmSlotSelection/btlevelup").GetComponent<UIWidget>();
        btlevelupeditor = GameObject.Find("GUIMenu/frmSlotSelection/btlevelup").GetComponent<UIButton>(); 
		btlevelupeditor.defaultColor = DefaultColor;
		btlevelupeditor.hover = DefaultHover;
		btlevelupeditor.pressed = DefaultPressed;

        wbtleveldowneditor = GameObject.Find("GUIMenu/frmSlotSelection/btleveldown").GetComponent<UIWidget>();
        btleveldowneditor = GameObject.Find("GUIMenu/frmSlotSelection/btleveldown").GetComponent<UIButton>(); 
		btleveldowneditor.defaultColor = DefaultColor;
		btleveldowneditor.hover = DefaultHover;
		btleveldowneditor.pressed = DefaultPressed;

        //frmSlotSync
        wldevice = GameObject.Find("GUIMenu/frmSlotSync/ldevice").GetComponent<UIWidget>();
        wlcloud = GameObject.Find("GUIMenu/frmSlotSync/lcloud").GetComponent<UIWidget>();
        wimgdevice = GameObject.Find("GUIMenu/frmSlotSync/imgdevice").GetComponent<UIWidget>();
        wimgcloud = GameObject.Find("GUIMenu/frmSlotSync/imgcloud").GetComponent<UIWidget>();
        wbtdevicetocloud = GameObject.Find("GUIMenu/frmSlotSync/btdevicetocloud").GetComponent<UIWidget>();
        btdevicetocloud = GameObject.Find("GUIMenu/frmSlotSync/btdevicetocloud").GetComponent<UIButton>(); 
		btdevicetocloud.defaultColor = DefaultColor;
		btdevicetocloud.hover = DefaultHover;
		btdevicetocloud.pressed = DefaultPressed;

        wbtcloudtodevice = GameObject.Find("GUIMenu/frmSlotSync/btcloudtodevice").GetComponent<UIWidget>();
        btcloudtodevice = GameObject.Find("GUIMenu/frmSlotSync/btcloudtodevice").GetComponent<UIButton>(); 
		btcloudtodevice.defaultColor = DefaultColor;
		btcloudtodevice.hover = DefaultHover;
		btcloudtodevice.pressed = DefaultPressed;

        wbtbackfrmslotsync = GameObject.Find("GUIMenu/frmSlotSync/btback").GetComponent<UIWidget>();
        btbackfrmslotsync = GameObject.Find("GUIMenu/frmSlotSync/btback").GetComponent<UIButton>(); 
		btbackfrmslotsync.defaultColor = DefaultColor;
		btbackfrmslotsync.hover = DefaultHover;
		btbackfrmslotsync.pressed = DefaultPressed;

        btbackfrmslotsync.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackSlotSync_OnClick)));

        //frmRoomSelection
        wbtrefreshroom = GameObject.Find("GUIMenu/frmRoomSelection/btrefreshroom").GetComponent<UIWidget>();
        btrefreshroom = GameObject.Find("GUIMenu/frmRoomSelection/btrefreshroom").GetComponent<UIButton>(); 
		btrefreshroom.defaultColor = DefaultColor;
		btrefreshroom.hover = DefaultHover;
		btrefreshroom.pressed = DefaultPressed;

        wbtcreateroom = GameObject.Find("GUIMenu/frmRoomSelection/btcreateroom").GetComponent<UIWidget>();
        btcreateroom = GameObject.Find("GUIMenu/frmRoomSelection/btcreateroom").GetComponent<UIButton>(); 
		btcreateroom.defaultColor = DefaultColor;
		btcreateroom.hover = DefaultHover;
		btcreateroom.pressed = DefaultPressed;


        wbtbackfrmroomselection = GameObject.Find("GUIMenu/frmRoomSelection/btback").GetComponent<UIWidget>();
        btbackfrmroomselection = GameObject.Find("GUIMenu/frmRoomSelection/btback").GetComponent<UIButton>(); 
		btbackfrmroomselection.defaultColor = DefaultColor;
		btbackfrmroomselection.hover = DefaultHover;
		btbackfrmroomselection.pressed = DefaultPressed;

        btbackfrmroomselection.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackRoomSelection_OnClick)));


        wbtpageup = GameObject.Find("GUIMenu/frmRoomSelection/btpageup").GetComponent<UIWidget>();
        btpageup = GameObject.Find("GUIMenu/frmRoomSelection/btpageup").GetComponent<UIButton>(); 
		btpageup.defaultColor = DefaultColor;
		btpageup.hover = DefaultHover;
		btpageup.pressed = DefaultPressed;

        wbtpagedown = GameObject.Find("GUIMenu/frmRoomSelection/btpagedown").GetComponent<UIWidget>();
        btpagedown = GameObject.Find("GUIMenu/frmRoomSelection/btpagedown").GetComponent<UIButton>(); 
		btpagedown.defaultColor = DefaultColor;
		btpagedown.hover = DefaultHover;
		btpagedown.pressed = DefaultPressed;

        wbtfilterroom = GameObject.Find("GUIMenu/frmRoomSelection/btfilterroom").GetComponent<UIWidget>();
        btfilterroom = GameObject.Find("GUIMenu/frmRoomSelection/btfilterroom").GetComponent<UIButton>(); 
		btfilterroom.defaultColor = DefaultColor;
		btfilterroom.hover = DefaultHover;
		btfilterroom.pressed = DefaultPressed;


        wlpagination = GameObject.Find("GUIMenu/frmRoomSelection/lpagination").GetComponent<UIWidget>();

        wscritta0 = GameObject.Find("GUIMenu/frmRoomSelection/scritta0").GetComponent<UIWidget>();
        wscritta1 = GameObject.Find("GUIMenu/frmRoomSelection/scritta1").GetComponent<UIWidget>();
        wscritta2 = GameObject.Find("GUIMenu/frmRoomSelection/scritta2").GetComponent<UIWidget>();
        wscritta3 = GameObject.Find("GUIMenu/frmRoomSelection/scritta3").GetComponent<UIWidget>();
        wscritta4 = GameObject.Find("GUIMenu/frmRoomSelection/scritta4").GetComponent<UIWidget>();
        wscritta5 = GameObject.Find("GUIMenu/frmRoomSelection/scritta5").GetComponent<UIWidget>();
        wscritta6 = GameObject.Find("GUIMenu/frmRoomSelection/scritta6").GetComponent<UIWidget>();
        wscritta7 = GameObject.Find("GUIMenu/frmRoomSelection/scritta7").GetComponent<UIWidget>();
        wscritta8 = GameObject.Find("GUIMenu/frmRoomSelection/scritta8").GetComponent<UIWidget>();
        wscritta9 = GameObject.Find("GUIMenu/frmRoomSelection/scritta9").GetComponent<UIWidget>();

        wposizione0 = GameObject.Find("GUIMenu/frmRoomSelection/posizione0").GetComponent<UIWidget>();
        posizione0 = GameObject.Find("GUIMenu/frmRoomSelection/posizione0").GetComponent<UIButton>(); 
		posizione0.defaultColor = DefaultColor;
		posizione0.hover = DefaultHover;
		posizione0.pressed = DefaultPressed;

        wposizione1 = GameObject.Find("GUIMenu/frmRoomSelection/posizione1").GetComponent<UIWidget>();
        posizione1 = GameObject.Find("GUIMenu/frmRoomSelection/posizione1").GetComponent<UIButton>(); 
		posizione1.defaultColor = DefaultColor;
		posizione1.hover = DefaultHover;
		posizione1.pressed = DefaultPressed;

        wposizione2 = GameObject.Find("GUIMenu/frmRoomSelection/posizione2").GetComponent<UIWidget>();
        posizione2 = GameObject.Find("GUIMenu/frmRoomSelection/posizione2").GetComponent<UIButton>(); 
		posizione2.defaultColor = DefaultColor;
		posizione2.hover = DefaultHover;
		posizione2.pressed = DefaultPressed;

        wposizione3 = GameObject.Find("GUIMenu/frmRoomSelection/posizione3").GetComponent<UIWidget>();
        posizione3 = GameObject.Find("GUIMenu/frmRoomSelection/posizione3").GetComponent<UIButton>(); 
		posizione3.defaultColor = DefaultColor;
		posizione3.hover = DefaultHover;
		posizione3.pressed = DefaultPressed;

        wposizione4 = GameObject.Find("GUIMenu/frmRoomSelection/posizione4").GetComponent<UIWidget>();
        posizione4 = GameObject.Find("GUIMenu/frmRoomSelection/posizione4").GetComponent<UIButton>(); 
		posizione4.defaultColor = DefaultColor;
		posizione4.hover = DefaultHover;
		posizione4.pressed = DefaultPressed;

        wposizione5 = GameObject.Find("GUIMenu/frmRoomSelection/posizione5").GetComponent<UIWidget>();
        posizione5 = GameObject.Find("GUIMenu/frmRoomSelection/posizione5").GetComponent<UIButton>(); 
		posizione5.defaultColor = DefaultColor;
		posizione5.hover = DefaultHover;
		posizione5.pressed = DefaultPressed;

        wposizione6 = GameObject.Find("GUIMenu/frmRoomSelection/posizione6").GetComponent<UIWidget>();
        posizione6 = GameObject.Find("GUIMenu/frmRoomSelection/posizione6").GetComponent<UIButton>(); 
		posizione6.defaultColor = DefaultColor;
		posizione6.hover = DefaultHover;
		posizione6.pressed = DefaultPressed;

        wposizione7 = GameObject.Find("GUIMenu/frmRoomSelection/posizione7").GetComponent<UIWidget>();
        posizione7 = GameObject.Find("GUIMenu/frmRoomSelection/posizione7").GetComponent<UIButton>(); 
		posizione7.defaultColor = DefaultColor;
		posizione7.hover = DefaultHover;
		posizione7.pressed = DefaultPressed;

        wposizione8 = GameObject.Find("GUIMenu/frmRoomSelection/posizione8").GetComponent<UIWidget>();
        posizione8 = GameObject.Find("GUIMenu/frmRoomSelection/posizione8").GetComponent<UIButton>(); 
		posizione8.defaultColor = DefaultColor;
		posizione8.hover = DefaultHover;
		posizione8.pressed = DefaultPressed;

        wposizione9 = GameObject.Find("GUIMenu/frmRoomSelection/posizione9").GetComponent<UIWidget>();
        posizione9 = GameObject.Find("GUIMenu/frmRoomSelection/posizione9").GetComponent<UIButton>(); 
		posizione9.defaultColor = DefaultColor;
		posizione9.hover = DefaultHover;
		posizione9.pressed = DefaultPressed;


        //frmCreateRoom
        wlroomlevel = GameObject.Find("GUIMenu/frmCreateRoom/lroomlevel").GetComponent<UIWidget>();
        wsroomlevel = GameObject.Find("GUIMenu/frmCreateRoom/sroomlevel").GetComponent<UIWidget>();
        wbtlevelup = GameObject.Find("GUIMenu/frmCreateRoom/btlevelup").GetComponent<UIWidget>();
        btlevelup = GameObject.Find("GUIMenu/frmCreateRoom/btlevelup").GetComponent<UIButton>(); 
		btlevelup.defaultColor = DefaultColor;
		btlevelup.hover = DefaultHover;
		btlevelup.pressed = DefaultPressed;

        wbtleveldown = GameObject.Find("GUIMenu/frmCreateRoom/btleveldown").GetComponent<UIWidget>();
        btleveldown = GameObject.Find("GUIMenu/frmCreateRoom/btleveldown").GetComponent<UIButton>(); 
		btleveldown.defaultColor = DefaultColor;
		btleveldown.hover = DefaultHover;
		btleveldown.pressed = DefaultPressed;

        wchkprivateroom = GameObject.Find("GUIMenu/frmCreateRoom/chkprivateroom").GetComponent<UIWidget>();
        wlprivateroom = GameObject.Find("GUIMenu/frmCreateRoom/lprivateroom").GetComponent<UIWidget>();
        wlroompassword = GameObject.Find("GUIMenu/frmCreateRoom/lroompassword").GetComponent<UIWidget>();
        wsroompassword = GameObject.Find("GUIMenu/frmCreateRoom/sroompassword").GetComponent<UIWidget>();
        wbtbackfrmcreateroom = GameObject.Find("GUIMenu/frmCreateRoom/btback").GetComponent<UIWidget>();
        btbackfrmcreateroom = GameObject.Find("GUIMenu/frmCreateRoom/btback").GetComponent<UIButton>(); 
		btbackfrmcreateroom.defaultColor = DefaultColor;
		btbackfrmcreateroom.hover = DefaultHover;
		btbackfrmcreateroom.pressed = DefaultPressed;

        btbackfrmcreateroom.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackCreateRoom_OnClick)));

        wbtcreateroomandwait = GameObject.Find("GUIMenu/frmCreateRoom/btcreateroomandwait").GetComponent<UIWidget>();
        btcreateroomandwait = GameObject.Find("GUIMenu/frmCreateRoom/btcreateroomandwait").GetComponent<UIButton>(); 
		btcreateroomandwait.defaultColor = DefaultColor;
		btcreateroomandwait.hover = DefaultHover;
		btcreateroomandwait.pressed = DefaultPressed;


        //fmrWaitRoom
        wlroomname = GameObject.Find("GUIMenu/frmWaitRoom/lroomname").GetComponent<UIWidget>();
        wsroomname = GameObject.Find("GUIMenu/frmWaitRoom/sroomname").GetComponent<UIWidget>();
        wlroompassword2 = GameObject.Find("GUIMenu/frmWaitRoom/lroompassword").GetComponent<UIWidget>();
        wsroompassword2 = GameObject.Find("GUIMenu/frmWaitRoom/sroompassword").GetComponent<UIWidget>();
        wbtbackfrmwaitroom = GameObject.Find("GUIMenu/frmWaitRoom/btback").GetComponent<UIWidget>();
        btbackfrmwaitroom = GameObject.Find("GUIMenu/frmWaitRoom/btback").GetComponent<UIButton>(); 
		btbackfrmwaitroom.defaultColor = DefaultColor;
		btbackfrmwaitroom.hover = DefaultHover;
		btbackfrmwaitroom.pressed = DefaultPressed;

        wbtshareroom = GameObject.Find("GUIMenu/frmWaitRoom/btshareroom").GetComponent<UIWidget>();
        btshareroom = GameObject.Find("GUIMenu/frmWaitRoom/btshareroom").GetComponent<UIButton>(); 
		btshareroom.defaultColor = DefaultColor;
		btshareroom.hover = DefaultHover;
		btshareroom.pressed = DefaultPressed;

        wbtshareroom2 = GameObject.Find("GUIMenu/frmWaitRoom/btshareroom2").GetComponent<UIWidget>();
        btshareroom2 = GameObject.Find("GUIMenu/frmWaitRoom/btshareroom2").GetComponent<UIButton>(); 
		btshareroom2.defaultColor = DefaultColor;
		btshareroom2.hover = DefaultHover;
		btshareroom2.pressed = DefaultPressed;

        wbtstartnetworkgamegame = GameObject.Find("GUIMenu/frmWaitRoom/btstartnetworkgame").GetComponent<UIWidget>();
        btstartnetworkgamegame = GameObject.Find("GUIMenu/frmWaitRoom/btstartnetworkgame").GetComponent<UIButton>(); 
		btstartnetworkgamegame.defaultColor = DefaultColor;
		btstartnetworkgamegame.hover = DefaultHover;
		btstartnetworkgamegame.pressed = DefaultPressed;

        wlplayer1 = GameObject.Find("GUIMenu/frmWaitRoom/lplayer1").GetComponent<UIWidget>();
        wlplayer2 = GameObject.Find("GUIMenu/frmWaitRoom/lplayer2").GetComponent<UIWidget>();
        wlplayer3 = GameObject.Find("GUIMenu/frmWaitRoom/lplayer3").GetComponent<UIWidget>();
        wlplayer4 = GameObject.Find("GUIMenu/frmWaitRoom/lplayer4").GetComponent<UIWidget>();
        wplayer1 = GameObject.Find("GUIMenu/frmWaitRoom/player1").GetComponent<UIWidget>();
        wplayer2 = GameObject.Find("GUIMenu/frmWaitRoom/player2").GetComponent<UIWidget>();
        wplayer3 = GameObject.Find("GUIMenu/frmWaitRoom/player3").GetComponent<UIWidget>();
        wplayer4 = GameObject.Find("GUIMenu/frmWaitRoom/player4").GetComponent<UIWidget>();
        wlwait = GameObject.Find("GUIMenu/frmWaitRoom/lwait").GetComponent<UILabel>();
        wlwaitadvice = GameObject.Find("GUIMenu/frmWaitRoom/lwaitadvice").GetComponent<UILabel>();

        //frmFilterRoom
        wlfilter = GameObject.Find("GUIMenu/frmFilterRoom/lfilter").GetComponent<UIWidget>();
        wsfilter = GameObject.Find("GUIMenu/frmFilterRoom/sfilter").GetComponent<UIWidget>();
        wlshowopen = GameObject.Find("GUIMenu/frmFilterRoom/lshowopen").GetComponent<UIWidget>();
        wchkshowopen = GameObject.Find("GUIMenu/frmFilterRoom/chkshowopen").GetComponent<UIWidget>();
        wlshowprivate = GameObject.Find("GUIMenu/frmFilterRoom/lshowprivate").GetComponent<UIWidget>();
        wchkshowprivate = GameObject.Find("GUIMenu/frmFilterRoom/chkshowprivate").GetComponent<UIWidget>();
        wlshowclosed = GameObject.Find("GUIMenu/frmFilterRoom/lshowclosed").GetComponent<UIWidget>();
        wchkshowclosed = GameObject.Find("GUIMenu/frmFilterRoom/chkshowclosed").GetComponent<UIWidget>();
        wbtapply = GameObject.Find("GUIMenu/frmFilterRoom/btapply").GetComponent<UIWidget>();
        btapply = GameObject.Find("GUIMenu/frmFilterRoom/btapply").GetComponent<UIButton>(); 
		btapply.defaultColor = DefaultColor;
		btapply.hover = DefaultHover;
		btapply.pressed = DefaultPressed;

        //frmJoinRoom
        wlenterroompassword = GameObject.Find("GUIMenu/frmJoinRoom/lenterroompassword").GetComponent<UIWidget>();
        wsenterroompassword = GameObject.Find("GUIMenu/frmJoinRoom/senterroompassword").GetComponent<UIWidget>();
        wbtjoinroom = GameObject.Find("GUIMenu/frmJoinRoom/btjoinroom").GetComponent<UIWidget>();
        btjoinroom = GameObject.Find("GUIMenu/frmJoinRoom/btjoinroom").GetComponent<UIButton>(); 
		btjoinroom.defaultColor = DefaultColor;
		btjoinroom.hover = DefaultHover;
		btjoinroom.pressed = DefaultPressed;

        wbtbackfrmjoinroom = GameObject.Find("GUIMenu/frmJoinRoom/btback").GetComponent<UIWidget>();
        btbackfrmjoinroom = GameObject.Find("GUIMenu/frmJoinRoom/btback").GetComponent<UIButton>(); 
		btbackfrmjoinroom.defaultColor = DefaultColor;
		btbackfrmjoinroom.hover = DefaultHover;
		btbackfrmjoinroom.pressed = DefaultPressed;

        btbackfrmjoinroom.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTBackJoinRoom_OnClick)));


        //frmSetupJoypad
        wlinvertbuttons = GameObject.Find("GUIMenu/frmSetupJoypad/linvertbuttons").GetComponent<UIWidget>();
        wchkinvertbuttons = GameObject.Find("GUIMenu/frmSetupJoypad/chkinvertbuttons").GetComponent<UIWidget>();
        // The checkbox and its label are found both as components and as GameObjects: the
        // components give the value, the GameObjects let SetJoypadTexture hide the row.
        chkinvertbuttons = GameObject.Find("GUIMenu/frmSetupJoypad/chkinvertbuttons").GetComponent<UIToggle>();
        goinvertbuttons = GameObject.Find("GUIMenu/frmSetupJoypad/linvertbuttons");
        gochkinvertbuttons = GameObject.Find("GUIMenu/frmSetupJoypad/chkinvertbuttons");
        wlsizeknob = GameObject.Find("GUIMenu/frmSetupJoypad/lsizeknob").GetComponent<UIWidget>();
        wlsizebutton = GameObject.Find("GUIMenu/frmSetupJoypad/lsizebutton").GetComponent<UIWidget>();
        wlsensibility = GameObject.Find("GUIMenu/frmSetupJoypad/lsensibility").GetComponent<UIWidget>();
        wbtsave = GameObject.Find("GUIMenu/frmSetupJoypad/btsave").GetComponent<UIWidget>();
        btsave = GameObject.Find("GUIMenu/frmSetupJoypad/btsave").GetComponent<UIButton>(); 
		btsave.defaultColor = DefaultColor;
		btsave.hover = DefaultHover;
		btsave.pressed = DefaultPressed;

        btsave.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTSaveSetupJoypad_OnClick)));
        wbtcancel = GameObject.Find("GUIMenu/frmSetupJoypad/btcancel").GetComponent<UIWidget>();
        btcancel = GameObject.Find("GUIMenu/frmSetupJoypad/btcancel").GetComponent<UIButton>(); 
		btcancel.defaultColor = DefaultColor;
		btcancel.hover = DefaultHover;
		btcancel.pressed = DefaultPressed;

        btcancel.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTCancelSetupJoypad_OnClick)));
        wbtreset = GameObject.Find("GUIMenu/frmSetupJoypad/btreset").GetComponent<UIWidget>();
        btreset = GameObject.Find("GUIMenu/frmSetupJoypad/btreset").GetComponent<UIButton>(); 
		btreset.defaultColor = DefaultColor;
		btreset.hover = DefaultHover;
		btreset.pressed = DefaultPressed;

        btreset.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTResetJoypad_OnClick)));

        wbtplussizeknob = GameObject.Find("GUIMenu/frmSetupJoypad/btplussizeknob").GetComponent<UIWidget>();
        btplussizeknob = GameObject.Find("GUIMenu/frmSetupJoypad/btplussizeknob").GetComponent<UIButton>(); 
		btplussizeknob.defaultColor = DefaultColor;
		btplussizeknob.hover = DefaultHover;
		btplussizeknob.pressed = DefaultPressed;

        btplussizeknob.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusSizeKnob_OnClick)));
        wbtlesssizeknob = GameObject.Find("GUIMenu/frmSetupJoypad/btlesssizeknob").GetComponent<UIWidget>();
        btlesssizeknob = GameObject.Find("GUIMenu/frmSetupJoypad/btlesssizeknob").GetComponent<UIButton>(); 
		btlesssizeknob.defaultColor = DefaultColor;
		btlesssizeknob.hover = DefaultHover;
		btlesssizeknob.pressed = DefaultPressed;

        btlesssizeknob.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessSizeKnob_OnClick)));
        wbtplussizebutton = GameObject.Find("GUIMenu/frmSetupJoypad/btplussizebutton").GetComponent<UIWidget>();
        btplussizebutton = GameObject.Find("GUIMenu/frmSetupJoypad/btplussizebutton").GetComponent<UIButton>(); 
		btplussizebutton.defaultColor = DefaultColor;
		btplussizebutton.hover = DefaultHover;
		btplussizebutton.pressed = DefaultPressed;

        btplussizebutton.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusSizeButton_OnClick)));
        wbtlesssizebutton = GameObject.Find("GUIMenu/frmSetupJoypad/btlesssizebutton").GetComponent<UIWidget>();
        btlesssizebutton = GameObject.Find("GUIMenu/frmSetupJoypad/btlesssizebutton").GetComponent<UIButton>(); 
		btlesssizebutton.defaultColor = DefaultColor;
		btlesssizebutton.hover = DefaultHover;
		btlesssizebutton.pressed = DefaultPressed;

        btlesssizebutton.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessSizeButton_OnClick)));
        wbtplussensibility = GameObject.Find("GUIMenu/frmSetupJoypad/btplussensibility").GetComponent<UIWidget>();
        btplussensibility = GameObject.Find("GUIMenu/frmSetupJoypad/btplussensibility").GetComponent<UIButton>(); 
		btplussensibility.defaultColor = DefaultColor;
		btplussensibility.hover = DefaultHover;
		btplussensibility.pressed = DefaultPressed;

        btplussensibility.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusSensibility_OnClick)));
        wbtlesssensibility = GameObject.Find("GUIMenu/frmSetupJoypad/btlesssensibility").GetComponent<UIWidget>();
        btlesssensibility = GameObject.Find("GUIMenu/frmSetupJoypad/btlesssensibility").GetComponent<UIButton>(); 
		btlesssensibility.defaultColor = DefaultColor;
		btlesssensibility.hover = DefaultHover;
		btlesssensibility.pressed = DefaultPressed;

        btlesssensibility.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessSensibility_OnClick)));
        // Transforms of the joypad preview move the pieces; the UITextures below set their width
        // and height from the joypad sizes.
        tjbase = GameObject.Find("GUIMenu/frmSetupJoypad/jbase").transform;
        tjknob = GameObject.Find("GUIMenu/frmSetupJoypad/jknob").transform;
        tjfire = GameObject.Find("GUIMenu/frmSetupJoypad/jfire").transform;
        tjjump = GameObject.Find("GUIMenu/frmSetupJoypad/jjump").transform;
        jbase = GameObject.Find("GUIMenu/frmSetupJoypad/jbase").GetComponent<UITexture>();
        jknob = GameObject.Find("GUIMenu/frmSetupJoypad/jknob").GetComponent<UITexture>();
        jfire = GameObject.Find("GUIMenu/frmSetupJoypad/jfire").GetComponent<UITexture>();
        jjump = GameObject.Find("GUIMenu/frmSetupJoypad/jjump").GetComponent<UITexture>();


        //frmSound
        wbtsavesound = GameObject.Find("GUIMenu/frmSound/btsave").GetComponent<UIWidget>();
        btsavesound = GameObject.Find("GUIMenu/frmSound/btsave").GetComponent<UIButton>(); 
		btsavesound.defaultColor = DefaultColor;
		btsavesound.hover = DefaultHover;
		btsavesound.pressed = DefaultPressed;

        btsavesound.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTSaveSound_OnClick)));
        wbtcancelsound = GameObject.Find("GUIMenu/frmSound/btcancel").GetComponent<UIWidget>();
        btcancelsound = GameObject.Find("GUIMenu/frmSound/btcancel").GetComponent<UIButton>(); 
		btcancelsound.defaultColor = DefaultColor;
		btcancelsound.hover = DefaultHover;
		btcancelsound.pressed = DefaultPressed;

        btcancelsound.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTCancelSound_OnClick)));
        wlmusic = GameObject.Find("GUIMenu/frmSound/lmusic").GetComponent<UIWidget>();
        wbtplusmusic = GameObject.Find("GUIMenu/frmSound/btplusmusic").GetComponent<UIWidget>();
        btplusmusic = GameObject.Find("GUIMenu/frmSound/btplusmusic").GetComponent<UIButton>(); 
		btplusmusic.defaultColor = DefaultColor;
		btplusmusic.hover = DefaultHover;
		btplusmusic.pressed = DefaultPressed;

        btplusmusic.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusMusic_OnClick)));
        wbtlessmusic = GameObject.Find("GUIMenu/frmSound/btlessmusic").GetComponent<UIWidget>();
        btlessmusic = GameObject.Find("GUIMenu/frmSound/btlessmusic").GetComponent<UIButton>(); 
		btlessmusic.defaultColor = DefaultColor;
		btlessmusic.hover = DefaultHover;
		btlessmusic.pressed = DefaultPressed;

        btlessmusic.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessMusic_OnClick)));
        wbtresetmusic = GameObject.Find("GUIMenu/frmSound/btresetmusic").GetComponent<UIWidget>();
        btresetmusic = GameObject.Find("GUIMenu/frmSound/btresetmusic").GetComponent<UIButton>(); 
		btresetmusic.defaultColor = DefaultColor;
		btresetmusic.hover = DefaultHover;
		btresetmusic.pressed = DefaultPressed;

        btresetmusic.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTResetMusic_OnClick)));
        wbtmutemusic = GameObject.Find("GUIMenu/frmSound/btmutemusic").GetComponent<UIWidget>();
        btmutemusic = GameObject.Find("GUIMenu/frmSound/btmutemusic").GetComponent<UIButton>(); 
		btmutemusic.defaultColor = DefaultColor;
		btmutemusic.hover = DefaultHover;
		btmutemusic.pressed = DefaultPressed;

        btmutemusic.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTMuteMusic_OnClick)));
        wlfx = GameObject.Find("GUIMenu/frmSound/lfx").GetComponent<UIWidget>();
        wbtplusfx = GameObject.Find("GUIMenu/frmSound/btplusfx").GetComponent<UIWidget>();
        btplusfx = GameObject.Find("GUIMenu/frmSound/btplusfx").GetComponent<UIButton>(); 
		btplusfx.defaultColor = DefaultColor;
		btplusfx.hover = DefaultHover;
		btplusfx.pressed = DefaultPressed;

        btplusfx.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusFX_OnClick)));
        wbtlessfx = GameObject.Find("GUIMenu/frmSound/btlessfx").GetComponent<UIWidget>();
        btlessfx = GameObject.Find("GUIMenu/frmSound/btlessfx").GetComponent<UIButton>(); 
		btlessfx.defaultColor = DefaultColor;
		btlessfx.hover = DefaultHover;
		btlessfx.pressed = DefaultPressed;

        btlessfx.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessFX_OnClick)));
        wbtresetfx = GameObject.Find("GUIMenu/frmSound/btresetfx").GetComponent<UIWidget>();
        btresetfx = GameObject.Find("GUIMenu/frmSound/btresetfx").GetComponent<UIButton>(); 
		btresetfx.defaultColor = DefaultColor;
		btresetfx.hover = DefaultHover;
		btresetfx.pressed = DefaultPressed;

        btresetfx.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTResetFX_OnClick)));
        wbtmutefx = GameObject.Find("GUIMenu/frmSound/btmutefx").GetComponent<UIWidget>();
        btmutefx = GameObject.Find("GUIMenu/frmSound/btmutefx").GetComponent<UIButton>(); 
		btmutefx.defaultColor = DefaultColor;
		btmutefx.hover = DefaultHover;
		btmutefx.pressed = DefaultPressed;

        btmutefx.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTMuteFX_OnClick)));


        //frmDressingRoom
        wbtsavedress = GameObject.Find("GUIMenu/frmDressingRoom/btsavedress").GetComponent<UIWidget>();
        btsavedress = GameObject.Find("GUIMenu/frmDressingRoom/btsavedress").GetComponent<UIButton>(); 
		btsavedress.defaultColor = DefaultColor;
		btsavedress.hover = DefaultHover;
		btsavedress.pressed = DefaultPressed;

        btsavedress.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTSaveDress_OnClick)));
        wbtcanceldress = GameObject.Find("GUIMenu/frmDressingRoom/btcanceldress").GetComponent<UIWidget>();
        btcanceldress = GameObject.Find("GUIMenu/frmDressingRoom/btcanceldress").GetComponent<UIButton>(); 
		btcanceldress.defaultColor = DefaultColor;
		btcanceldress.hover = DefaultHover;
		btcanceldress.pressed = DefaultPressed;

        btcanceldress.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTCancelDress_OnClick)));
        wbtresetdress = GameObject.Find("GUIMenu/frmDressingRoom/btresetdress").GetComponent<UIWidget>();
        btresetdress = GameObject.Find("GUIMenu/frmDressingRoom/btresetdress").GetComponent<UIButton>(); 
		btresetdress.defaultColor = DefaultColor;
		btresetdress.hover = DefaultHover;
		btresetdress.pressed = DefaultPressed;

        btresetdress.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTResetDress_OnClick)));
        wbtresetsingledress = GameObject.Find("GUIMenu/frmDressingRoom/btresetsingledress").GetComponent<UIWidget>();
        btresetsingledress = GameObject.Find("GUIMenu/frmDressingRoom/btresetsingledress").GetComponent<UIButton>(); 
		btresetsingledress.defaultColor = DefaultColor;
		btresetsingledress.hover = DefaultHover;
		btresetsingledress.pressed = DefaultPressed;

        btresetsingledress.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTResetSingleDress_OnClick)));
        wldressmessage = GameObject.Find("GUIMenu/frmDressingRoom/ldressmessage").GetComponent<UIWidget>();
        ldressmessage = GameObject.Find("GUIMenu/frmDressingRoom/ldressmessage").GetComponent<UILabel>();
        // Cleared at startup; this class writes no other text into it.
        ldressmessage.text = String.Empty;
        wbtpluszone = GameObject.Find("GUIMenu/frmDressingRoom/btpluszone").GetComponent<UIWidget>();
        btpluszone = GameObject.Find("GUIMenu/frmDressingRoom/btpluszone").GetComponent<UIButton>(); 
		btpluszone.defaultColor = DefaultColor;
		btpluszone.hover = DefaultHover;
		btpluszone.pressed = DefaultPressed;

        btpluszone.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusZone_OnClick)));
        wbtlesszone = GameObject.Find("GUIMenu/frmDressingRoom/btlesszone").GetComponent<UIWidget>();
        btlesszone = GameObject.Find("GUIMenu/frmDressingRoom/btlesszone").GetComponent<UIButton>(); 
		btlesszone.defaultColor = DefaultColor;
		btlesszone.hover = DefaultHover;
		btlesszone.pressed = DefaultPressed;

        btlesszone.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessZone_OnClick)));
        wimgzone = GameObject.Find("GUIMenu/frmDressingRoom/imgzone").GetComponent<UIWidget>();
        imgzone = GameObject.Find("GUIMenu/frmDressingRoom/imgzone").GetComponent<UITexture>();
        wsfondodress = GameObject.Find("GUIMenu/frmDressingRoom/sfondodress").GetComponent<UIWidget>();
        wbtplusdress = GameObject.Find("GUIMenu/frmDressingRoom/btplusdress").GetComponent<UIWidget>();
        btplusdress = GameObject.Find("GUIMenu/frmDressingRoom/btplusdress").GetComponent<UIButton>(); 
		btplusdress.defaultColor = DefaultColor;
		btplusdress.hover = DefaultHover;
		btplusdress.pressed = DefaultPressed;

        btplusdress.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusDress_OnClick)));
        wbtlessdress = GameObject.Find("GUIMenu/frmDressingRoom/btlessdress").GetComponent<UIWidget>();
        btlessdress = GameObject.Find("GUIMenu/frmDressingRoom/btlessdress").GetComponent<UIButton>(); 
		btlessdress.defaultColor = DefaultColor;
		btlessdress.hover = DefaultHover;
		btlessdress.pressed = DefaultPressed;

        btlessdress.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessDress_OnClick)));
        wimgdress = GameObject.Find("GUIMenu/frmDressingRoom/imgdress").GetComponent<UIWidget>();
        imgdress = GameObject.Find("GUIMenu/frmDressingRoom/imgdress").GetComponent<UITexture>();
        wbtplusaction1 = GameObject.Find("GUIMenu/frmDressingRoom/btplusaction1").GetComponent<UIWidget>();
        btplusaction1 = GameObject.Find("GUIMenu/frmDressingRoom/btplusaction1").GetComponent<UIButton>(); 
		btplusaction1.defaultColor = DefaultColor;
		btplusaction1.hover = DefaultHover;
		btplusaction1.pressed = DefaultPressed;

        btplusaction1.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusAction1_OnClick)));
        wbtlessaction1 = GameObject.Find("GUIMenu/frmDressingRoom/btlessaction1").GetComponent<UIWidget>();
        btlessaction1 = GameObject.Find("GUIMenu/frmDressingRoom/btlessaction1").GetComponent<UIButton>(); 
		btlessaction1.defaultColor = DefaultColor;
		btlessaction1.hover = DefaultHover;
		btlessaction1.pressed = DefaultPressed;

        btlessaction1.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessAction1_OnClick)));
        wbtstopdress = GameObject.Find("GUIMenu/frmDressingRoom/btstopdress").GetComponent<UIWidget>();
        btstopdress = GameObject.Find("GUIMenu/frmDressingRoom/btstopdress").GetComponent<UIButton>(); 
		btstopdress.defaultColor = DefaultColor;
		btstopdress.hover = DefaultHover;
		btstopdress.pressed = DefaultPressed;

        btstopdress.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTStopDress_OnClick)));
        wbtsyncdress = GameObject.Find("GUIMenu/frmDressingRoom/btsyncdress").GetComponent<UIWidget>();
        btsyncdress = GameObject.Find("GUIMenu/frmDressingRoom/btsyncdress").GetComponent<UIButton>(); 
		btsyncdress.defaultColor = DefaultColor;
		btsyncdress.hover = DefaultHover;
		btsyncdress.pressed = DefaultPressed;
     

        //frmScreenSize
        wlscreensize = GameObject.Find("GUIMenu/frmScreenSize/lscreensize").GetComponent<UIWidget>();
        lscreensize = GameObject.Find("GUIMenu/frmScreenSize/lscreensize").GetComponent<UILabel>();
        wltitlescreensize = GameObject.Find("GUIMenu/frmScreenSize/ltitlescreensize").GetComponent<UIWidget>();
        wbtlessscreensize = GameObject.Find("GUIMenu/frmScreenSize/btlessscreensize").GetComponent<UIWidget>();
        btlessscreensize = GameObject.Find("GUIMenu/frmScreenSize/btlessscreensize").GetComponent<UIButton>(); 
		btlessscreensize.defaultColor = DefaultColor;
		btlessscreensize.hover = DefaultHover;
		btlessscreensize.pressed = DefaultPressed;

        btlessscreensize.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLessScreenSize_OnClick)));
        wbtplusscreensize = GameObject.Find("GUIMenu/frmScreenSize/btplusscreensize").GetComponent<UIWidget>();
        btplusscreensize = GameObject.Find("GUIMenu/frmScreenSize/btplusscreensize").GetComponent<UIButton>(); 
		btplusscreensize.defaultColor = DefaultColor;
		btplusscreensize.hover = DefaultHover;
		btplusscreensize.pressed = DefaultPressed;

        btplusscreensize.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTPlusScreenSize_OnClick)));
        wbtconfirmscreensize = GameObject.Find("GUIMenu/frmScreenSize/btconfirmscreensize").GetComponent<UIWidget>();
        btconfirmscreensize = GameObject.Find("GUIMenu/frmScreenSize/btconfirmscreensize").GetComponent<UIButton>(); 
		btconfirmscreensize.defaultColor = DefaultColor;
		btconfirmscreensize.hover = DefaultHover;
		btconfirmscreensize.pressed = DefaultPressed;

        btconfirmscreensize.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTConfirmScreenSize_OnClick)));
        // The saved screen size is loaded before it is shown. The label shows a tenth of the
        // stored integer with one decimal, so a stored 100 reads "10.0" and 45 reads "4.5".
        GUIResizer.CaricaScreenSizeAndroid();
        lscreensize.text = (GUIResizer.ScreenSizeAndroid * 0.1f).ToString("0.0");


        //Disabilito
        btdressingroom.gameObject.SetActive(true);
        btbuy.gameObject.SetActive(false);

        //Pannello Loading
        wsfondoloading = GameObject.Find("GUIMenu/frmLoading/sfondoloading").GetComponent<UIWidget>();
        tsfondoloading = GameObject.Find("GUIMenu/frmLoading/sfondoloading").GetComponent<UITexture>();


        //Resize di tutti i controlli
        Boomlagoon.JSON.JSONArray mydata;

        // GetBlueprint returns the layout array for one form by name, and that array is passed
        // with each of the form's widgets to Resize. A widget added to a form must be resized
        // while that form's data is loaded in mydata.
        mydata = CurrentResizer.GetBlueprint("frmMain");
        CurrentResizer.Resize(wbtstorymode, mydata);
        CurrentResizer.Resize(wbtonlinemode, mydata);
        CurrentResizer.Resize(wbthalloffame, mydata);
        CurrentResizer.Resize(wbtcredits, mydata);
        CurrentResizer.Resize(wbttouchsettings, mydata);
        CurrentResizer.Resize(wbtaudiosettings, mydata);
        CurrentResizer.Resize(wbtdressingroom, mydata);
        CurrentResizer.Resize(wbtscreensize, mydata);
        CurrentResizer.Resize(wbtbuy, mydata);

        mydata = CurrentResizer.GetBlueprint("frmDialog");
        CurrentResizer.Resize(wlmessage, mydata);
        // Dialog backgrounds are sized through ResizeSfondo, which takes no layout data.
        CurrentResizer.ResizeSfondo(wsfondodialog);
        CurrentResizer.Resize(wbtyes, mydata);
        CurrentResizer.Resize(wbtno, mydata);

        mydata = CurrentResizer.GetBlueprint("frmDialogSingleMessage");
        CurrentResizer.Resize(wlmessagesinglemessage, mydata);
        CurrentResizer.ResizeSfondo(wsfondodialogsinglemessage);
        CurrentResizer.Resize(wbtok, mydata);

        mydata = CurrentResizer.GetBlueprint("frmOnline");
        CurrentResizer.Resize(wluser, mydata);
        CurrentResizer.Resize(wsuser, mydata);
        CurrentResizer.Resize(wlpassword, mydata);
        CurrentResizer.Resize(wspassword, mydata);
        CurrentResizer.Resize(wlsavepassword, mydata);
        CurrentResizer.Resize(wchksavepassword, mydata);
        CurrentResizer.Resize(wbtlogin, mydata);
        CurrentResizer.Resize(wbtgotonewaccount, mydata);
        CurrentResizer.Resize(wbtforgotpassword, mydata);
        CurrentResizer.Resize(wbtbackfrmonline, mydata);

        mydata = CurrentResizer.GetBlueprint("frmNewAccount");
        CurrentResizer.Resize(wlavatar, mydata);
        CurrentResizer.Resize(wsavatar, mydata);
        CurrentResizer.Resize(wlpassword1, mydata);
        CurrentResizer.Resize(wspassword1, mydata);
        CurrentResizer.Resize(wlpassword2, mydata);
        CurrentResizer.Resize(wspassword2, mydata);
        CurrentResizer.Resize(wlemail, mydata);
        CurrentResizer.Resize(wsemail, mydata);
        CurrentResizer.Resize(wlcaptcha, mydata);
        CurrentResizer.Resize(wtexcaptcha, mydata);
        CurrentResizer.Resize(wsack, mydata);
        CurrentResizer.Resize(wbtsignin, mydata);
        CurrentResizer.Resize(wbtbackfrmnewaccount, mydata);

        mydata = CurrentResizer.GetBlueprint("frmSendPwd");
        CurrentResizer.Resize(wlsendpwd, mydata);
        CurrentResizer.Resize(wssendpwd, mydata);
        CurrentResizer.Resize(wbtsendpwd, mydata);
        CurrentResizer.Resize(wbtbackfrmsendpwd, mydata);

        mydata = CurrentResizer.GetBlueprint("frmSendEmail");
        CurrentResizer.Resize(wlsendemail, mydata);
        CurrentResizer.Resize(wssendemail, mydata);
        CurrentResizer.Resize(wbtsendemail, mydata);
        CurrentResizer.Resize(wbtbackfrmsendemail, mydata);

        mydata = CurrentResizer.GetBlueprint("frmCambiaPwd");
        CurrentResizer.Resize(wloldpassword, mydata);
        CurrentResizer.Resize(wsoldpassword, mydata);
        CurrentResizer.Resize(wlnewpassword1, mydata);
        CurrentResizer.Resize(wsnewpassword1, mydata);
        CurrentResizer.Resize(wlnewpassword2, mydata);
        CurrentResizer.Resize(wsnewpassword2, mydata);
        CurrentResizer.Resize(wbtconfirmcambiapwd, mydata);
        CurrentResizer.Resize(wbtbackfrmcambiapwd, mydata);

        mydata = CurrentResizer.GetBlueprint("frmLoggedIn");
        CurrentResizer.Resize(wbtcambiapwd, mydata);
        CurrentResizer.Resize(wbtroomselection, mydata);
        CurrentResizer.Resize(wbtlogout, mydata);
        CurrentResizer.Resize(wbtbackfrmloggedin, mydata);
        CurrentResizer.Resize(wimguserinfo, mydata);
        CurrentResizer.Resize(wlmaxlevel, mydata);
        CurrentResizer.Resize(wlmaxscore, mydata);
        CurrentResizer.Resize(wbthelpnetwork, mydata);
        CurrentResizer.Resize(wbtshowremoveaccount, mydata);
        CurrentResizer.Resize(wbtremoveaccount, mydata);

        //FrmSlotSelection    
        mydata = CurrentResizer.GetBlueprint("frmSlotSelection");
        CurrentResizer.Resize(wbtslota, mydata);
        CurrentResizer.Resize(wbtslotb, mydata);
        CurrentResizer.Resize(wbtslotc, mydata);
        CurrentResizer.Resize(wbteraseslot, mydata);
        CurrentResizer.Resize(wbtstartgame, mydata);
        CurrentResizer.Resize(wbtsync, mydata);
        CurrentResizer.Resize(wldate, mydata);
        CurrentResizer.Resize(wlscore, mydata);
        CurrentResizer.Resize(wllife, mydata);
        CurrentResizer.Resize(wllevel, mydata);
        CurrentResizer.Resize(wlpowerup, mydata);
        CurrentResizer.Resize(wlcaramella, mydata);
        CurrentResizer.Resize(wlcoin, mydata);
        CurrentResizer.Resize(wlcoin, mydata);
        CurrentResizer.Resize(wimgslot, mydata);
        CurrentResizer.Resize(wimgcaramella, mydata);
        CurrentResizer.Resize(wimglettera5, mydata);
        CurrentResizer.Resize(wimglettera4, mydata);
        CurrentResizer.Resize(wimglettera3, mydata);
        CurrentResizer.Resize(wimglettera2, mydata);
        CurrentResizer.Resize(wimglettera1, mydata);
        CurrentResizer.Resize(wimglettera0, mydata);
        CurrentResizer.Resize(wbtbackfrmslotselection, mydata);
        CurrentResizer.Resize(wbtlevelupeditor, mydata);
        CurrentResizer.Resize(wbtleveldowneditor, mydata);

        //FrmSlotSync
        mydata = CurrentResizer.GetBlueprint("frmSlotSync");
        CurrentResizer.Resize(wimgdevice, mydata);
        CurrentResizer.Resize(wldevice, mydata);
        CurrentResizer.Resize(wimgcloud, mydata);
        CurrentResizer.Resize(wlcloud, mydata);
        CurrentResizer.Resize(wbtdevicetocloud, mydata);
        CurrentResizer.Resize(wbtcloudtodevice, mydata);
        CurrentResizer.Resize(wbtbackfrmslotsync, mydata);


        //FrmRoomSelection
        mydata = CurrentResizer.GetBlueprint("frmRoomSelection");
        CurrentResizer.Resize(wbtrefreshroom, mydata);
        CurrentResizer.Resize(wbtcreateroom, mydata);
        CurrentResizer.Resize(wbtbackfrmroomselection, mydata);

        CurrentResizer.Resize(wbtpageup, mydata);
        CurrentResizer.Resize(wbtpagedown, mydata);
        CurrentResizer.Resize(wbtfilterroom, mydata);

        CurrentResizer.Resize(wlpagination, mydata);
        CurrentResizer.Resize(wscritta0, mydata);
        CurrentResizer.Resize(wscritta1, mydata);
        CurrentResizer.Resize(wscritta2, mydata);
        CurrentResizer.Resize(wscritta3, mydata);
        CurrentResizer.Resize(wscritta4, mydata);
        CurrentResizer.Resize(wscritta5, mydata);
        CurrentResizer.Resize(wscritta6, mydata);
        CurrentResizer.Resize(wscritta7, mydata);
        CurrentResizer.Resize(wscritta8, mydata);
        CurrentResizer.Resize(wscritta9, mydata);

        // Room slots go through ResizeRoom with the room-selection data instead of Resize.
        CurrentResizer.ResizeRoom(wposizione0, mydata);
        CurrentResizer.ResizeRoom(wposizione1, mydata);
        CurrentResizer.ResizeRoom(wposizione2, mydata);
        CurrentResizer.ResizeRoom(wposizione3, mydata);
        CurrentResizer.ResizeRoom(wposizione4, mydata);
        CurrentResizer.ResizeRoom(wposizione5, mydata);
        CurrentResizer.ResizeRoom(wposizione6, mydata);
        CurrentResizer.ResizeRoom(wposizione7, mydata);
        CurrentResizer.ResizeRoom(wposizione8, mydata);
        CurrentResizer.ResizeRoom(wposizione9, mydata);



        //FrmCreateRoom
        mydata = CurrentResizer.GetBlueprint("frmCreateRoom");
        CurrentResizer.Resize(wlroomlevel, mydata);
        CurrentResizer.Resize(wsroomlevel, mydata);
        CurrentResizer.Resize(wbtlevelup, mydata);
        CurrentResizer.Resize(wbtleveldown, mydata);
        CurrentResizer.Resize(wlprivateroom, mydata);
        CurrentResizer.Resize(wchkprivateroom, mydata);
        CurrentResizer.Resize(wlroompassword, mydata);
        CurrentResizer.Resize(wsroompassword, mydata);
        CurrentResizer.Resize(wbtbackfrmcreateroom, mydata);
        CurrentResizer.Resize(wbtcreateroomandwait, mydata);

        //frmWaitRoom
        mydata = CurrentResizer.GetBlueprint("frmWaitRoom");
        CurrentResizer.Resize(wlroomname, mydata);
        CurrentResizer.Resize(wsroomname, mydata);
        CurrentResizer.Resize(wlroompassword2, mydata);
        CurrentResizer.Resize(wsroompassword2, mydata);
        CurrentResizer.Resize(wbtbackfrmwaitroom, mydata);
        CurrentResizer.Resize(wbtshareroom, mydata);
        CurrentResizer.Resize(wbtshareroom2, mydata);
        CurrentResizer.Resize(wbtstartnetworkgamegame, mydata);
        CurrentResizer.Resize(wlplayer1, mydata);
        CurrentResizer.Resize(wlplayer2, mydata);
        CurrentResizer.Resize(wlplayer3, mydata);
        CurrentResizer.Resize(wlplayer4, mydata);
        CurrentResizer.Resize(wplayer1, mydata);
        CurrentResizer.Resize(wplayer2, mydata);
        CurrentResizer.Resize(wplayer3, mydata);
        CurrentResizer.Resize(wplayer4, mydata);
        CurrentResizer.Resize(wlwait, mydata);
        CurrentResizer.Resize(wlwaitadvice, mydata);

        //FrmFilterRoom
        mydata = CurrentResizer.GetBlueprint("frmFilterRoom");
        CurrentResizer.Resize(wlfilter, mydata);
        CurrentResizer.Resize(wsfilter, mydata);
        CurrentResizer.Resize(wlshowopen, mydata);
        CurrentResizer.Resize(wchkshowopen, mydata);
        CurrentResizer.Resize(wlshowprivate, mydata);
        CurrentResizer.Resize(wchkshowprivate, mydata);
        CurrentResizer.Resize(wlshowclosed, mydata);
        CurrentResizer.Resize(wchkshowclosed, mydata);
        CurrentResizer.Resize(wbtapply, mydata);

        //frmJoinRoom
        mydata = CurrentResizer.GetBlueprint("frmJoinRoom");
        CurrentResizer.Resize(wlenterroompassword, mydata);
        CurrentResizer.Resize(wsenterroompassword, mydata);
        CurrentResizer.Resize(wbtjoinroom, mydata);
        CurrentResizer.Resize(wbtbackfrmjoinroom, mydata);

        //frmSetupJoypad
        mydata = CurrentResizer.GetBlueprint("frmSetupJoypad");
        CurrentResizer.Resize(wlsizeknob, mydata);
        CurrentResizer.Resize(wlsizebutton, mydata);
        CurrentResizer.Resize(wlsensibility, mydata);
        CurrentResizer.Resize(wbtsave, mydata);
        CurrentResizer.Resize(wbtcancel, mydata);
        CurrentResizer.Resize(wbtreset, mydata);
        CurrentResizer.Resize(wbtplussizeknob, mydata);
        CurrentResizer.Resize(wbtlesssizeknob, mydata);
        CurrentResizer.Resize(wbtplussizebutton, mydata);
        CurrentResizer.Resize(wbtlesssizebutton, mydata);
        CurrentResizer.Resize(wbtplussensibility, mydata);
        CurrentResizer.Resize(wbtlesssensibility, mydata);
        CurrentResizer.Resize(wlinvertbuttons, mydata);
        CurrentResizer.Resize(wchkinvertbuttons, mydata);


        //frmCLoading
        mydata = CurrentResizer.GetBlueprint("frmLoading");
        CurrentResizer.Resize(wsfondoloading, mydata);

        //frmSound
        mydata = CurrentResizer.GetBlueprint("frmSound");
        CurrentResizer.Resize(wbtsavesound, mydata);
        CurrentResizer.Resize(wbtcancelsound, mydata);
        CurrentResizer.Resize(wlmusic, mydata);
        CurrentResizer.Resize(wbtplusmusic, mydata);
        CurrentResizer.Resize(wbtlessmusic, mydata);
        CurrentResizer.Resize(wbtresetmusic, mydata);
        CurrentResizer.Resize(wbtmutemusic, mydata);
        CurrentResizer.Resize(wlfx, mydata);
        CurrentResizer.Resize(wbtplusfx, mydata);
        CurrentResizer.Resize(wbtlessfx, mydata);
        CurrentResizer.Resize(wbtresetfx, mydata);
        CurrentResizer.Resize(wbtmutefx, mydata);

        //frmDressingRoom
        mydata = CurrentResizer.GetBlueprint("frmDressingRoom");
        CurrentResizer.Resize(wbtsavedress, mydata);
        CurrentResizer.Resize(wbtcanceldress, mydata);
        CurrentResizer.Resize(wbtresetdress, mydata);
        CurrentResizer.Resize(wbtresetsingledress, mydata);
        CurrentResizer.Resize(wldressmessage, mydata);
        CurrentResizer.Resize(wbtpluszone, mydata);
        CurrentResizer.Resize(wbtlesszone, mydata);
        CurrentResizer.Resize(wimgzone, mydata);
        CurrentResizer.Resize(wbtplusdress, mydata);
        CurrentResizer.Resize(wbtlessdress, mydata);
        CurrentResizer.Resize(wimgdress, mydata);
        CurrentResizer.Resize(wsfondodress, mydata);
        CurrentResizer.Resize(wbtplusaction1, mydata);
        CurrentResizer.Resize(wbtlessaction1, mydata);
        CurrentResizer.Resize(wbtstopdress, mydata);
        CurrentResizer.Resize(wbtsyncdress, mydata);


        //frmScreenSize
        mydata = CurrentResizer.GetBlueprint("frmScreenSize");
        CurrentResizer.Resize(wltitlescreensize, mydata);
        CurrentResizer.Resize(wlscreensize, mydata);
        CurrentResizer.Resize(wbtlessscreensize, mydata);
        CurrentResizer.Resize(wbtplusscreensize, mydata);
        CurrentResizer.Resize(wbtconfirmscreensize, mydata);



        // The editor level buttons are found by path here, after resizing, because GameObject.Find
        // cannot reach them once they are inactive. They are hidden, yet their click handlers are
        // still attached through the fields found earlier.
        GameObject.Find("GUIMenu/frmSlotSelection/btlevelup").SetActive(false);
        GameObject.Find("GUIMenu/frmSlotSelection/btleveldown").SetActive(false);
        btlevelupeditor.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLevelUp_OnClick)));
        btleveldowneditor.onClick.Add(new EventDelegate(new EventDelegate.Callback(BTLevelDown_OnClick)));


        // The loading panel and its spinner start off; ShowLoading and StartSyncDress turn them
        // on.
        pnlloading = GameObject.Find("GUIMenu/pnlloading").GetComponent<UIPanel>();
        pnlloading.enabled = false;

        //Loading
        animloading = GameObject.Find("GUIMenu/pnlloading/sloading/spriteloading").GetComponent<Animator>();
        animloading.enabled = false;

        //Dress
        tdresscamaleonte = GameObject.Find("camaleonte").transform;
        // The model named "camaleonte" is found by name in the scene. Its animator stays off until
        // the dressing room opens, and the model is parked far away so it is not seen over the
        // menu.
        animdressing = GameObject.Find("camaleonte").GetComponent<Animator>();
        animdressing.enabled = false;
        tdresscamaleonte.localPosition = Vector3.one * 10000;
        // The model's rotation starts enabled; BTStopDress_OnClick toggles it.
        rdresscamaleonte = GameObject.Find("camaleonte").GetComponent<AutoRotate>();
        rdresscamaleonte.enabled = true;
        // DressManager's static state is set up here: zone textures, then one row per zone for the
        // piece textures and prefab paths, and the selected zone reset to the first one.
        DressManager.TexZone = DressManager.CaricaTexZone();
        // Five rows, one per zone, matching the 0..4 range that the zone buttons cycle through.
        DressManager.TexVestiti = new Texture[5][];
        DressManager.PathVestiti = new string[5][];
        DressManager.CurrentDressIndex = 0;


        // Startup loads the stored indexes with true, while the dressing-room handlers use false.
        // Every zone is then applied so the model wears the stored outfit, and the preview
        // textures for zone 0 are shown.
        DressManager.CaricaDressIndex(true);

        for (int q = 0; q < DressManager.DressIndexis.Length; q++)
        {
            ApplicaDress(q);
        }

        DisplayCurrentDress();

        //Preparo i transform delle maschere
        tfrmmain = GameObject.Find("GUIMenu/frmMain").transform;
        // Roots of all forms, found by path while they are still active.
        tfrmdialog = GameObject.Find("GUIMenu/frmDialog").transform;
        tfrmonline = GameObject.Find("GUIMenu/frmOnline").transform;
        tfrmnewaccount = GameObject.Find("GUIMenu/frmNewAccount").transform;
        tfrmdialogsinglemessage = GameObject.Find("GUIMenu/frmDialogSingleMessage").transform;
        tfrmloggedin = GameObject.Find("GUIMenu/frmLoggedIn").transform;
        tfrmsendemail = GameObject.Find("GUIMenu/frmSendEmail").transform;
        tfrmsendpwd = GameObject.Find("GUIMenu/frmSendPwd").transform;
        tfrmcambiapwd = GameObject.Find("GUIMenu/frmCambiaPwd").transform;
        tfrmslotselection = GameObject.Find("GUIMenu/frmSlotSelection").transform;
        tfrmslotsync = GameObject.Find("GUIMenu/frmSlotSync").transform;
        tfrmroomselection = GameObject.Find("GUIMenu/frmRoomSelection").transform;
        tfrmcreateroom = GameObject.Find("GUIMenu/frmCreateRoom").transform;
        tfrmwaitroom = GameObject.Find("GUIMenu/frmWaitRoom").transform;
        tfrmfilterroom = GameObject.Find("GUIMenu/frmFilterRoom").transform;
        tfrmjoinroom = GameObject.Find("GUIMenu/frmJoinRoom").transform;
        tfrmsetupjoypad = GameObject.Find("GUIMenu/frmSetupJoypad").transform;
        tfrmloading = GameObject.Find("GUIMenu/frmLoading").transform;
        tfrmsound = GameObject.Find("GUIMenu/frmSound").transform;
        tfrmdressingroom = GameObject.Find("GUIMenu/frmDressingRoom").transform;
        tfrmtesting = GameObject.Find("GUIMenu/frmTesting").transform;
        tfrmscreensize = GameObject.Find("GUIMenu/frmScreenSize").transform;

        //Disattivo tutte le maschere
        ApplyFormAction(tfrmmain, false);
        // Every form is parked off-screen, and then only the main form is moved back.
        ApplyFormAction(tfrmdialog, false);
        ApplyFormAction(tfrmonline, false);
        ApplyFormAction(tfrmnewaccount, false);
        ApplyFormAction(tfrmdialogsinglemessage, false);
        ApplyFormAction(tfrmloggedin, false);
        ApplyFormAction(tfrmsendemail, false);
        ApplyFormAction(tfrmsendpwd, false);
        ApplyFormAction(tfrmcambiapwd, false);
        ApplyFormAction(tfrmslotselection, false);
        ApplyFormAction(tfrmslotsync, false);
        ApplyFormAction(tfrmroomselection, false);
        ApplyFormAction(tfrmcreateroom, false);
        ApplyFormAction(tfrmwaitroom, false);
        ApplyFormAction(tfrmfilterroom, false);
        ApplyFormAction(tfrmjoinroom, false);
        ApplyFormAction(tfrmsetupjoypad, false);
        ApplyFormAction(tfrmloading, false);
        ApplyFormAction(tfrmsound, false);
        ApplyFormAction(tfrmdressingroom, false);
        ApplyFormAction(tfrmtesting, false);
        ApplyFormAction(tfrmscreensize, false);

        //Attivo il frmmain
        ApplyFormAction(tfrmmain, true);

        //Mostro la Camera
        GUICamera.enabled = true;


        //Label Portabili
        lmessage = GameObject.Find("GUIMenu/frmDialogSingleMessage/lmessage").GetComponent<UILabel>();
        lmessage.text = String.Empty;
        lyesnomessage = GameObject.Find("GUIMenu/frmDialog/lmessage").GetComponent<UILabel>();
        lyesnomessage.text = String.Empty;


        // The dress-sync button is hidden; StartSyncDress also toggles its enabled flag while a
        // sync runs.
        btsyncdress.gameObject.SetActive(false);


        // Clears the shared network game info whenever the menu scene starts.
        NetworkGameController.CurrentGameInfo = null;

        // On Android the screen-size button is shown and, when GUIResizer reports a first run, the
        // screen-size form opens right away. On every other platform the button is hidden.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (GUIResizer.FirstTimeScreenSizeAndroid())
            {
                BTScreenSize_OnClick();
            }
            btscreensize.gameObject.SetActive(true);
        }
        else
        {
            btscreensize.gameObject.SetActive(false);
        }
    }



    // Update is called once per frame
    void Update()
    {
        // Touch drag for the joypad setup form. Every touch is tested each frame: a touch
        // beginning over fire or jump captures it, moves drag it, and ending or cancelling drops
        // it at the last position.
        if (SetupJoypadInProgress)
        {
            int j = 0;
            foreach (Touch touch in Input.touches)
            {
                // Converted to GUI coordinates for the hit test only; the drag itself is measured
                // on the raw touch.position.
                temptouchpos = BubbleUtility.TouchToNGUI(touch.position);
                if (touch.phase == TouchPhase.Began)
                {
                    //Cerco se è stato toccato il fire
                    if (temptouchpos.x >= tjfire.transform.localPosition.x - (int)(CurrentJoypad.sizebutton * 0.5f))
                    {
                        // A touch captures a button when it begins inside the square of side
                        // sizebutton centred on it, the half-side rounded down by the int cast:
                        // with sizebutton 101 the half is 50, so x and y must each lie within 50
                        // of the centre. Both buttons are tested, so a touch inside both squares
                        // captures both.
                        if (temptouchpos.x <= tjfire.transform.localPosition.x + (int)(CurrentJoypad.sizebutton * 0.5f))
                        {
                            if (temptouchpos.y >= tjfire.transform.localPosition.y - (int)(CurrentJoypad.sizebutton * 0.5f))
                            {
                                if (temptouchpos.y <= tjfire.transform.localPosition.y + (int)(CurrentJoypad.sizebutton * 0.5f))
                                {
                                    // The finger, its screen start point and the button's start
                                    // position are recorded; later events use all three.
                                    touchindexfire = touch.fingerId;
                                    startfirepos = touch.position;
                                    startfirepost = tjfire.localPosition;
                                }
                            }
                        }
                    }
                    //Cerco se è stato toccato il jump
                    if (temptouchpos.x >= tjjump.transform.localPosition.x - (int)(CurrentJoypad.sizebutton * 0.5f))
                    {
                        if (temptouchpos.x <= tjjump.transform.localPosition.x + (int)(CurrentJoypad.sizebutton * 0.5f))
                        {
                            if (temptouchpos.y >= tjjump.transform.localPosition.y - (int)(CurrentJoypad.sizebutton * 0.5f))
                            {
                                if (temptouchpos.y <= tjjump.transform.localPosition.y + (int)(CurrentJoypad.sizebutton * 0.5f))
                                {
                                    touchindexjump = touch.fingerId;
                                    startjumppos = touch.position;
                                    startjumppost = tjjump.localPosition;
                                }
                            }
                        }
                    }

                }

                // While the capturing finger moves, the button follows by the screen-pixel offset
                // from where the touch began.
                if (touch.phase == TouchPhase.Moved)
                {
                    if (touch.fingerId == touchindexfire)
                    {
                        dxtouch = (int)(touch.position.x - startfirepos.x);
                        dytouch = (int)(touch.position.y - startfirepos.y);
                        // Keeps the new x at or above sizebutton. Example: start x 120, sizebutton
                        // 100 and a drag of -50 give 70 - 100 < 0, so dxtouch becomes -120 + 100 =
                        // -20 and x ends at 100. The y offset has no limit.
                        if (startfirepost.x + dxtouch - CurrentJoypad.sizebutton < 0)
                        {
                            dxtouch = (int)-startfirepost.x + CurrentJoypad.sizebutton;
                        }
                        // The two-argument Vector3 constructor gives z 0.
                        tjfire.localPosition = new Vector3(startfirepost.x + dxtouch, startfirepost.y + dytouch);

                    }
                    if (touch.fingerId == touchindexjump)
                    {
                        dxtouch = (int)(touch.position.x - startjumppos.x);
                        dytouch = (int)(touch.position.y - startjumppos.y);
                        if (startjumppost.x + dxtouch - CurrentJoypad.sizebutton < 0)
                        {
                            dxtouch = (int)-startjumppost.x + CurrentJoypad.sizebutton;
                        }
                        tjjump.localPosition = new Vector3(startjumppost.x + dxtouch, startjumppost.y + dytouch);
                    }

                }
                // The final position is applied once more on release, and the capture is cleared
                // so the next touch can take the button.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (touch.fingerId == touchindexfire)
                    {
                        dxtouch = (int)(touch.position.x - startfirepos.x);
                        dytouch = (int)(touch.position.y - startfirepos.y);
                        if (startfirepost.x + dxtouch - CurrentJoypad.sizebutton < 0)
                        {
                            dxtouch = (int)-startfirepost.x + CurrentJoypad.sizebutton;
                        }
                        tjfire.localPosition = new Vector3(startfirepost.x + dxtouch, startfirepost.y + dytouch);
                        touchindexfire = -1;
                    }
                    if (touch.fingerId == touchindexjump)
                    {
                        dxtouch = (int)(touch.position.x - startjumppos.x);
                        dytouch = (int)(touch.position.y - startjumppos.y);
                        if (startjumppost.x + dxtouch - CurrentJoypad.sizebutton < 0)
                        {
                            dxtouch = (int)-startjumppost.x + CurrentJoypad.sizebutton;
                        }
                        tjjump.localPosition = new Vector3(startjumppost.x + dxtouch, startjumppost.y + dytouch);
                        touchindexjump = -1;
                    }

                }
                j++;
            }
        }
    }

    /// <summary>
    /// Maps a form name, compared in lower case, to its root transform. Any other name returns
    /// null, which ApplyFormAction ignores.
    /// </summary>
    private Transform GetTransform(string window)
    {
        Transform ret = null;

        switch (window.ToLower())
        {
            case "frmmain":
                {
                    ret = tfrmmain;
                    break;
                }
            case "frmdialog":
                {
                    ret = tfrmdialog;
                    break;
                }
            case "frmonline":
                {
                    ret = tfrmonline;
                    break;
                }
            case "frmnewaccount":
                {
                    ret = tfrmnewaccount;
                    break;
                }
            case "frmdialogsinglemessage":
                {
                    ret = tfrmdialogsinglemessage;
                    break;
                }
            case "frmloggedin":
                {
                    ret = tfrmloggedin;
                    break;
                }
            case "frmsendemail":
                {
                    ret = tfrmsendemail;
                    break;
                }
            case "frmsendpwd":
                {
                    ret = tfrmsendpwd;
                    break;
                }
            case "frmcambiapwd":
                {
                    ret = tfrmcambiapwd;
                    break;
                }
            case "frmslotselection":
                {
                    ret = tfrmslotselection;
                    break;
                }
            case "frmslotsync":
                {
                    ret = tfrmslotsync;
                    break;
                }
            case "frmroomselection":
                {
                    ret = tfrmroomselection;
                    break;
                }
            case "frmcreateroom":
                {
                    ret = tfrmcreateroom;
                    break;
                }
            case "frmwaitroom":
                {
                    ret = tfrmwaitroom;
                    break;
                }
            case "frmfilterroom":
                {
                    ret = tfrmfilterroom;
                    break;
                }
            case "frmjoinroom":
                {
                    ret = tfrmjoinroom;
                    break;
                }
            case "frmsetupjoypad":
                {
                    ret = tfrmsetupjoypad;
                    break;
                }
            case "frmloading":
                {
                    ret = tfrmloading;
                    break;
                }
            case "frmsound":
                {
                    ret = tfrmsound;
                    break;
                }
            case "frmdressingroom":
                {
                    ret = tfrmdressingroom;
                    break;
                }
            case "frmtesting":
                {
                    ret = tfrmtesting;
                    break;
                }
            case "frmscreensize":
                {
                    ret = tfrmscreensize;
                    break;
                }
        }

        return ret;
    }

    /// <summary>
    /// Hides every form, then shows the requested one, so at most one form is on screen.
    /// currentwindow takes the lowercase name even when no form matches, in which case every form
    /// stays hidden.
    /// </summary>
    private void showwindow(string window)
    {
        //Disattivo tutte le maschere
        ApplyFormAction(tfrmmain, false);
        ApplyFormAction(tfrmdialog, false);
        ApplyFormAction(tfrmonline, false);
        ApplyFormAction(tfrmnewaccount, false);
        ApplyFormAction(tfrmdialogsinglemessage, false);
        ApplyFormAction(tfrmloggedin, false);
        ApplyFormAction(tfrmsendemail, false);
        ApplyFormAction(tfrmsendpwd, false);
        ApplyFormAction(tfrmcambiapwd, false);
        ApplyFormAction(tfrmslotselection, false);
        ApplyFormAction(tfrmslotsync, false);
        ApplyFormAction(tfrmroomselection, false);
        ApplyFormAction(tfrmcreateroom, false);
        ApplyFormAction(tfrmwaitroom, false);
        ApplyFormAction(tfrmfilterroom, false);
        ApplyFormAction(tfrmjoinroom, false);
        ApplyFormAction(tfrmsetupjoypad, false);
        ApplyFormAction(tfrmloading, false);
        ApplyFormAction(tfrmsound, false);
        ApplyFormAction(tfrmdressingroom, false);
        ApplyFormAction(tfrmtesting, false);
        ApplyFormAction(tfrmscreensize, false);

        //Attivo la maschera richiesta
        currentwindow = window.ToLower();
        // GetTransform lower-cases the name too, so callers may pass any casing.
        ApplyFormAction(GetTransform(window), true);
    }

    /// <summary>
    /// Resources.Load returns null when no texture exists at that path, so a level without a
    /// matching image still shows the loading form, but with no background texture.
    /// </summary>
    public void GotoLoading(int piLevel)
    {
        Texture2D tmpimg = Resources.Load<Texture2D>("Rendering/" + LevelManager.LevelToString(piLevel));
        tsfondoloading.mainTexture = tmpimg;
        showwindow("frmloading");
    }

    /// <summary>
    /// Closes the single-message dialog. Example: from frmonline with backwindow "frmmain",
    /// showmessage sets oldbackwindow "frmmain" and backwindow "frmonline". Without a callback OK
    /// shows frmonline and restores "frmmain"; with one, OK shows frmmain, leaves backwindow as
    /// "frmonline" and then runs the callback.
    /// </summary>
    public void BTOkDialogSingleMessageOnClick()
    {
        ClickSound.Play();
        lmessage.text = String.Empty;
        if (tmpok != null)
        {
            // With a callback, the form saved before the dialog is shown first, so the callback
            // runs with that form on screen and may switch to another.
            showwindow(oldbackwindow);
            tmpok();
        }
        else
        {
            showwindow(backwindow);
            backwindow = oldbackwindow;
        }
    }

    /// <summary>
    /// Signature of the dialog callbacks: no arguments and no result.
    /// </summary>
    public delegate void MessageFunction();


    /// <summary>
    /// Pushes one level of back history and opens the single-message dialog. A second dialog opened
    /// before this one closes overwrites oldbackwindow, so only one level is kept.
    /// </summary>
    public void showmessage(string pimessage, MessageFunction f = null)
    {
        tmpok = f;
        lmessage.text = pimessage;
        oldbackwindow = backwindow;
        backwindow = currentwindow;
        showwindow("frmdialogsinglemessage");
    }

    /// <summary>
    /// Same history handling as showmessage, but for the two-button dialog; both callbacks are
    /// optional.
    /// </summary>
    public void showyesnomessage(string pimessage, MessageFunction fyes = null, MessageFunction fno = null)
    {
        tmpyes = fyes;
        tmpno = fno;
        lyesnomessage.text = pimessage;
        oldbackwindow = backwindow;
        backwindow = currentwindow;
        showwindow("frmdialog");

    }

    /// <summary>
    /// The dialog closes and the history is restored before the callback runs, so a callback that
    /// opens a form or another dialog sees the restored state and its own screen stays up.
    /// </summary>
    public void BTYesDialogMessageOnClick()
    {
        ClickSound.Play();
        lyesnomessage.text = String.Empty;
        showwindow(backwindow);
        backwindow = oldbackwindow;
        if (tmpyes != null)
        {
            tmpyes();
        }
    }

    /// <summary>
    /// Mirrors the Yes handler with the No callback.
    /// </summary>
    public void BTNoDialogMessageOnClick()
    {
        ClickSound.Play();
        lyesnomessage.text = String.Empty;
        showwindow(backwindow);
        backwindow = oldbackwindow;
        if (tmpno != null)
        {
            tmpno();
        }
    }

    /// <summary>
    /// Applies CurrentJoypad to the setup preview. FlagSkipLoad false reloads the settings from
    /// file first; piResetPosition true moves fire and jump back to their stored positions, while
    /// false keeps wherever the user dragged them.
    /// </summary>
    public void SetJoypadTexture(bool FlagSkipLoad, bool piResetPosition)
    {
        if (!FlagSkipLoad)
        {
            // checkfile runs before Load on every reload path in this class, the sound settings
            // included.
            CurrentJoypad.checkfile();
            CurrentJoypad.Load();
        }

        //Se è rilevato un gamepad faccio vedere l'opzione di inversione dei pulsanti
        string[] tmpgamepads = Input.GetJoystickNames();
        if (tmpgamepads.Length > 0)
        {
            goinvertbuttons.SetActive(true);
            gochkinvertbuttons.SetActive(true);
            if (CurrentJoypad.invertbuttons == 1)
            {
                chkinvertbuttons.value = true;
            }
            else
            {
                chkinvertbuttons.value = false;
            }
        }
        else
        {
            goinvertbuttons.SetActive(false);
            gochkinvertbuttons.SetActive(false);
        }

        //Applico le proprieta alle tm

        tjbase.localPosition = new Vector3(CurrentJoypad.xknob, CurrentJoypad.yknob);
        // The base sits at the saved knob position and the knob is shifted right by sensibility,
        // so each +5 on sensibility moves the knob 5 further from the base centre.
        tjknob.localPosition = new Vector3(CurrentJoypad.xknob + CurrentJoypad.sensibility, CurrentJoypad.yknob);

        // Size and sensibility handlers pass false here, so a resize keeps the dragged fire and
        // jump positions.
        if (piResetPosition)
        {
            tjfire.localPosition = new Vector3(CurrentJoypad.xfire, CurrentJoypad.yfire);
            tjjump.localPosition = new Vector3(CurrentJoypad.xjump, CurrentJoypad.yjump);
        }

        // Scale is forced to 1 because the size comes from each texture's width and height: the
        // base and knob use sizeknob, fire and jump use sizebutton.
        tjbase.localScale = Vector3.one;
        tjknob.localScale = Vector3.one;
        tjfire.localScale = Vector3.one;
        tjjump.localScale = Vector3.one;

        jbase.width = CurrentJoypad.sizeknob;
        jbase.height = CurrentJoypad.sizeknob;
        jknob.width = CurrentJoypad.sizeknob;
        jknob.height = CurrentJoypad.sizeknob;
        jfire.width = CurrentJoypad.sizebutton;
        jjump.width = CurrentJoypad.sizebutton;
        jfire.height = CurrentJoypad.sizebutton;
        jjump.height = CurrentJoypad.sizebutton;
    }

    /// <summary>
    /// Joypad setup is allowed only where MyNetworkManager reports a mobile platform; elsewhere a
    /// message is shown instead.
    /// </summary>
    public void BTSetupJoypad_OnClick()
    {
		
        ClickSound.Play();

        if (MyNetworkManager.IsMobilePlatform())
        {
            // Turning the flag on makes Update start handling drags; the save and cancel handlers
            // turn it off again.
            SetupJoypadInProgress = true;
            //Carico il joypad e lo applico
            SetJoypadTexture(false, true);
            //Cambio form
            backwindow = "frmmain";
            showwindow("frmsetupjoypad");
        }
        else
        {
            //Se non sono su una piattaforma mobile informo l'utente
            showmessage("this function is available only on mobile platform");
        }

    }

    /// <summary>
    /// Puts the defaults into memory and shows them; nothing reaches the file until save.
    /// </summary>
    public void BTResetJoypad_OnClick()
    {
        ClickSound.Play();
        CurrentJoypad.SetDefaultValue();
        SetJoypadTexture(true, true);
    }

    /// <summary>
    /// Stores the dragged positions, truncated to whole numbers by the int casts, then the swap
    /// option, then writes the file.
    /// </summary>
    public void BTSaveSetupJoypad_OnClick()
    {
        ClickSound.Play();
        CurrentJoypad.xfire = (int)tjfire.localPosition.x;
        CurrentJoypad.yfire = (int)tjfire.localPosition.y;
        CurrentJoypad.xjump = (int)tjjump.localPosition.x;
        CurrentJoypad.yjump = (int)tjjump.localPosition.y;
        // When no gamepad was reported the row is hidden and the swap option is stored as 0,
        // whatever the checkbox holds.
        if (goinvertbuttons.GetActive())
        {
            if (chkinvertbuttons.value)
            {
                CurrentJoypad.invertbuttons = 1;
            }
            else
            {
                CurrentJoypad.invertbuttons = 0;
            }
        }
        else
        {
            CurrentJoypad.invertbuttons = 0;
        }

        CurrentJoypad.Save();
        SetupJoypadInProgress = false;
        backwindow = "frmmain";
        showwindow(backwindow);
    }

    /// <summary>
    /// Leaves without saving. The edits stay in CurrentJoypad until the next open reloads them from
    /// file.
    /// </summary>
    public void BTCancelSetupJoypad_OnClick()
    {
        ClickSound.Play();
        SetupJoypadInProgress = false;
        backwindow = "frmmain";
        showwindow(backwindow);
    }

    /// <summary>
    /// Grows the buttons by 5 with no upper limit; the file is not reloaded and dragged positions
    /// are kept.
    /// </summary>
    public void BTPlusSizeButton_OnClick()
    {
        ClickSound.Play();
        CurrentJoypad.sizebutton += 5;
        SetJoypadTexture(true, false);
    }

    /// <summary>
    /// Shrinks only while the size is above 10: 15 goes to 10 and then stops, and 12 goes to 7 and
    /// then stops, so the size never drops below 6 through this button.
    /// </summary>
    public void BTLessSizeButton_OnClick()
    {
        ClickSound.Play();
        if (CurrentJoypad.sizebutton > 10)
        {
            CurrentJoypad.sizebutton -= 5;
            SetJoypadTexture(true, false);
        }
    }

    /// <summary>
    /// Same +5 step for the knob and base size, with no upper limit.
    /// </summary>
    public void BTPlusSizeKnob_OnClick()
    {
        ClickSound.Play();
        CurrentJoypad.sizeknob += 5;
        SetJoypadTexture(true, false);
    }

    /// <summary>
    /// Same floor as the button size: a step is taken only from a value above 10.
    /// </summary>
    public void BTLessSizeKnob_OnClick()
    {
        ClickSound.Play();
        if (CurrentJoypad.sizeknob > 10)
        {
            CurrentJoypad.sizeknob -= 5;
            SetJoypadTexture(true, false);
        }
    }

    /// <summary>
    /// Sensibility grows by 5 with no upper limit and moves the knob preview further right.
    /// </summary>
    public void BTPlusSensibility_OnClick()
    {
        ClickSound.Play();
        CurrentJoypad.sensibility += 5;
        SetJoypadTexture(true, false);
    }

    /// <summary>
    /// Steps down only from values above 10, like the size handlers.
    /// </summary>
    public void BTLessSensibility_OnClick()
    {
        ClickSound.Play();
        if (CurrentJoypad.sensibility > 10)
        {
            CurrentJoypad.sensibility -= 5;
            SetJoypadTexture(true, false);
        }
    }

    /// <summary>
    /// The settings are reloaded from file on open, so the form always starts from the saved
    /// levels.
    /// </summary>
    public void BTAudioSettings_OnClick()
    {
        ClickSound.Play();
        SetupSound();
        backwindow = "frmmain";
        showwindow("frmsound");
    }

    /// <summary>
    /// Writes both levels straight to the mixer's exposed parameters with no clamping, so the plus
    /// and minus buttons can go beyond any limit the mixer does not enforce itself.
    /// </summary>
    public void ApplySoundSetting(float piMusic, float piFX)
    {

        CurrentMixer.SetFloat("MusicVolume", piMusic);
        CurrentMixer.SetFloat("FXVolume", piFX);
    }

    /// <summary>
    /// Loads the saved levels, creating the file first if checkfile needs to, and applies them.
    /// </summary>
    public void SetupSound()
    {
        CurrentSound.checkfile();
        CurrentSound.Load();
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
    }

    /// <summary>
    /// The levels are read back from the mixer and saved; they are then applied once more and the
    /// form returns to the main menu.
    /// </summary>
    public void BTSaveSound_OnClick()
    {
        ClickSound.Play();
        CurrentMixer.GetFloat("MusicVolume", out CurrentSound.music);
        CurrentMixer.GetFloat("FXVolume", out CurrentSound.fx);
        CurrentSound.Save();
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
        backwindow = "frmmain";
        showwindow(backwindow);
    }

    /// <summary>
    /// Discards the edits by reloading the file and reapplying it, so the mixer goes back to the
    /// saved levels.
    /// </summary>
    public void BTCancelSound_OnClick()
    {
        ClickSound.Play();
        CurrentSound.checkfile();
        CurrentSound.Load();
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
        backwindow = "frmmain";
        showwindow(backwindow);
    }

    /// <summary>
    /// Each press adds 2 to the music level and applies it at once; the value is saved only by the
    /// save button.
    /// </summary>
    public void BTPlusMusic_OnClick()
    {
        ClickSound.Play();
        CurrentSound.music = CurrentSound.music + 2.0f;
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
    }

    public void BTLessMusic_OnClick()
    {
        ClickSound.Play();
        CurrentSound.music = CurrentSound.music - 2.0f;
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
    }

    /// <summary>
    /// Reset and mute load fixed constants from SoundInfo into the music level.
    /// </summary>
    public void BTResetMusic_OnClick()
    {
        ClickSound.Play();
        CurrentSound.music = SoundInfo.DEFAULT_MUSIC;
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
    }

    public void BTMuteMusic_OnClick()
    {
        ClickSound.Play();
        CurrentSound.music = SoundInfo.DEFAULT_MUTEMUSIC;
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
    }

    /// <summary>
    /// The FX handlers apply the new level before playing the click, so the click is heard at the
    /// new effects level if it is routed through that parameter.
    /// </summary>
    public void BTPlusFX_OnClick()
    {
        CurrentSound.fx = CurrentSound.fx + 2.0f;
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
        ClickSound.Play();
    }

    public void BTLessFX_OnClick()
    {
        CurrentSound.fx = CurrentSound.fx - 2.0f;
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
        ClickSound.Play();
    }

    public void BTResetFX_OnClick()
    {
        CurrentSound.fx = SoundInfo.DEFAULT_FX;
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
        ClickSound.Play();
    }

    public void BTMuteFX_OnClick()
    {
        CurrentSound.fx = SoundInfo.DEFAULT_MUTEFX;
        ApplySoundSetting(CurrentSound.music, CurrentSound.fx);
        ClickSound.Play();
    }

    /// <summary>
    /// Lets other scripts play the shared click through CurrentGuiManager.
    /// </summary>
    public void PlayClickSound()
    {
        ClickSound.Play();
    }

    /// <summary>
    /// On iPhone an unauthenticated player gets a message instead of the leaderboard; every other
    /// platform opens the same web page in the system browser.
    /// </summary>
    public void BTGameCenter_OnClick()
    {
		
        ClickSound.Play();
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (GameCenterManager.IsPlayerAuthenticated)
            {
                GameCenterManager.ShowLeaderboard("L_SINGLEPLAYER");
            }
            else
            {
                CurrentGuiManager.showmessage("You need to login to Game Center");
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("http://www.gamesite.example/hf.php");
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            Application.OpenURL("http://www.gamesite.example/hf.php");
        }
        else
        {

            Application.OpenURL("http://www.gamesite.example/hf.php");
        }

    }

    /// <summary>
    /// Only plays the click; Start attaches BTSetupJoypad_OnClick to the touch-settings button
    /// instead.
    /// </summary>
    public void BTTouchSettings_OnClick()
    {
		
        ClickSound.Play();
    }

    /// <summary>
    /// Navigation helpers called from other scripts: each sets where back should return and then
    /// shows its target form.
    /// </summary>
    public void GoToSlotSync()
    {
        backwindow = "frmSlotSelection";
        showwindow("frmSlotSync");
    }

    public void GotoOnline()
    {
        backwindow = "frmmain";
        showwindow("frmonline");
    }

    public void GotoLoggedIn()
    {
        backwindow = "frmmain";
        showwindow("frmloggedin");
    }

    public void GoToSendEmail()
    {
        backwindow = "frmonline";
        showwindow("frmsendemail");
    }

    public void GoToMain()
    {
        backwindow = "frmmain";
        showwindow(backwindow);
    }

    public void GoToNewAccountForm()
    {
        backwindow = "frmonline";
        showwindow("frmnewaccount");
    }

    /// <summary>
    /// Goes through the static instance, which is this object once Start has run.
    /// </summary>
    public void BTBackOnline_OnClick()
    {
		
        ClickSound.Play();
        CurrentGuiManager.GoToMain();
    }

    /// <summary>
    /// Returns to whatever backwindow holds; GoToNewAccountForm sets it to "frmonline" before
    /// showing this form.
    /// </summary>
    public void BTNewAccountBack_OnClick()
    {
		
        ClickSound.Play();
        showwindow(backwindow);
    }

    /// <summary>
    /// Opens an external help page in the system browser.
    /// </summary>
    public void BTHelpNetwork_OnClick()
    {
		
        ClickSound.Play();
        Application.OpenURL("http://youtu.be/cuhljDWeZF4");
    }

    /// <summary>
    /// Leaving the logged-in form disconnects the network manager before returning to the main
    /// menu.
    /// </summary>
    public void BTBackLoggedIn_OnClick()
    {
		
        ClickSound.Play();
        MyNetworkManager.CurrentManager.Disconnect();
        backwindow = "frmmain";
        showwindow(backwindow);
    }

    public void BTCambiaPwd_OnClick()
    {
		
        ClickSound.Play();
        backwindow = "frmloggedin";
        showwindow("frmcambiapwd");
    }

    public void BTBackSendEmail_OnClick()
    {
		
        ClickSound.Play();
        backwindow = "frmonline";
        showwindow(backwindow);
    }

    public void BTBackSendPwd_OnClick()
    {
		
        ClickSound.Play();
        backwindow = "frmonline";
        showwindow(backwindow);
    }

    /// <summary>
    /// Relies on backwindow being "frmloggedin", as BTCambiaPwd_OnClick sets it.
    /// </summary>
    public void BTBackCambiaPwd_OnClick()
    {
		
        ClickSound.Play();
        showwindow(backwindow);
    }

    public void BTForgotPwd_OnClick()
    {
		
        ClickSound.Play();
        backwindow = "frmonline";
        showwindow("frmsendpwd");
    }

    public void GoToStoryMode()
    {
        backwindow = "frmmain";
        showwindow("frmSlotSelection");
    }

    public void BTBackSlotSelection_OnClick()
    {
		
        ClickSound.Play();
        backwindow = "frmmain";
        showwindow(backwindow);
    }

    /// <summary>
    /// Returns to slot selection and sets back to the main menu, so the next back press from slot
    /// selection goes there.
    /// </summary>
    public void BTBackSlotSync_OnClick()
    {
		
        ClickSound.Play();
        backwindow = "frmmain";
        showwindow("frmSlotSelection");
    }

    /// <summary>
    /// Back from room selection leads to the login form when the session id is empty and to the
    /// logged-in form otherwise.
    /// </summary>
    public void BTBackRoomSelection_OnClick()
    {
		
        ClickSound.Play();
        if (OnlineAccountController.currentid_session == string.Empty)
        {
            backwindow = "frmonline";
            showwindow(backwindow);
        }
        else
        {
            backwindow = "frmloggedin";
            showwindow(backwindow);
        }
    }

    public void GotoRoomSelection()
    {
        backwindow = "frmLoggedIn";
        showwindow("frmRoomSelection");
    }

    public void GoToCreateRoom()
    {
        backwindow = "frmRoomSelection";
        showwindow("frmCreateRoom");
    }

    public void GoToWaitRoom()
    {
        backwindow = "frmRoomSelection";
        showwindow("frmWaitRoom");
    }

    public void BTBackCreateRoom_OnClick()
    {
		
        ClickSound.Play();
        backwindow = "frmroomselection";
        showwindow(backwindow);
    }

    public void GoToFilterRoom()
    {
        backwindow = "frmroomselection";
        showwindow("frmFilterRoom");
    }

    /// <summary>
    /// Going back from join re-enters room selection through GotoRoomSelection, which also sets
    /// backwindow.
    /// </summary>
    public void BTBackJoinRoom_OnClick()
    {
		
        ClickSound.Play();
        GotoRoomSelection();
    }

    public void GoToJoinRoom()
    {
        backwindow = "frmRoomSelection";
        showwindow("frmJoinRoom");
    }

    /// <summary>
    /// Only turns the spinner on; this class turns it off only at the end of the dress-sync
    /// coroutines.
    /// </summary>
    public void ShowLoading()
    {
        pnlloading.enabled = true;
        animloading.enabled = true;
    }

    /// <summary>
    /// Start also calls this directly on an Android first run, so the click plays then too.
    /// </summary>
    public void BTScreenSize_OnClick()
    {
		
        ClickSound.Play();
        backwindow = "frmMain";
        showwindow("frmScreenSize");
    }

    /// <summary>
    /// The stored integer moves by 1 within 40..140, shown as 4.0..14.0: 139 becomes 140, and at
    /// 140 the press only refreshes the label.
    /// </summary>
    public void BTPlusScreenSize_OnClick()
    {
		
        ClickSound.Play();
        if (GUIResizer.ScreenSizeAndroid < 140)
            GUIResizer.ScreenSizeAndroid = GUIResizer.ScreenSizeAndroid + 1;

        lscreensize.text = (GUIResizer.ScreenSizeAndroid * 0.1f).ToString("0.0");
    }

    /// <summary>
    /// The lower bound is 40; a press at 40 leaves it unchanged.
    /// </summary>
    public void BTLessScreenSize_OnClick()
    {
		
        ClickSound.Play();
        if (GUIResizer.ScreenSizeAndroid > 40)
            GUIResizer.ScreenSizeAndroid = GUIResizer.ScreenSizeAndroid - 1;
        lscreensize.text = (GUIResizer.ScreenSizeAndroid * 0.1f).ToString("0.0");
    }

    /// <summary>
    /// The value is persisted only here; leaving by other means keeps it in memory but not on disk.
    /// </summary>
    public void BTConfirmScreenSize_OnClick()
    {
		
        ClickSound.Play();
        GUIResizer.SalvaScreenSizeAndroid();
        GoToMain();
    }

    /// <summary>
    /// Reloads the stored indexes, dresses the model from them, brings the model to the origin
    /// facing forward and restores the last chosen animation before showing the form.
    /// </summary>
    public void BTDressingRoom_OnClick()
    {
		
        animdressing.enabled = true;
        ClickSound.Play();

        DressManager.CaricaDressIndex(false);

        for (int q = 0; q < DressManager.DressIndexis.Length; q++)
        {
            ApplicaDress(q);
        }

        DisplayCurrentDress();

        tdresscamaleonte.localPosition = Vector3.zero;
        tdresscamaleonte.localRotation = Quaternion.identity;
        animdressing.SetInteger("action", CurrentDressAction);

        // Back points at this form itself; save and cancel leave through GoToMain instead.
        backwindow = "frmDressingRoom";
        showwindow("frmDressingRoom");
    }

    /// <summary>
    /// Counts a dress save toward an achievement whose goal is 10 saves, stores the indexes and
    /// their save date (the date that sync compares), parks the model and returns to the main menu.
    /// </summary>
    public void BTSaveDress_OnClick()
    {
		
        ClickSound.Play();
        AchievementController.AchievementCounter("ACH_DRESS", ref AchievementController.COUNTER_GOAL_DRESS, 10, ref AchievementController.STATUS_ACH_DRESS);
        DressManager.SaveDressIndex();
        DressManager.SaveDressIndexDate();
        tdresscamaleonte.localPosition = 10000 * Vector3.one;
        CurrentGuiManager.GoToMain();
    }

    /// <summary>
    /// Reloads the stored indexes and leaves. The pieces on the model are not re-applied here; the
    /// next BTDressingRoom_OnClick re-applies every zone from the reloaded indexes.
    /// </summary>
    public void BTCancelDress_OnClick()
    {
	    if (BTActionInProgress == false)
        {
            BTActionInProgress = true;
        ClickSound.Play();
        DressManager.CaricaDressIndex(false);
        tdresscamaleonte.localPosition = 10000 * Vector3.one;
        CurrentGuiManager.GoToMain();
            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Index 0 is the reset choice for the selected zone; its piece is re-attached and the preview
    /// refreshed.
    /// </summary>
    public void BTResetSingleDress_OnClick()
    {
        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;

            ClickSound.Play();
            DressManager.DressIndexis[DressManager.CurrentDressIndex] = 0;
            ApplicaDress(DressManager.CurrentDressIndex);
            DisplayCurrentDress();

            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Resets every zone through DressManager, then rebuilds all pieces on the model and refreshes
    /// the preview.
    /// </summary>
    public void BTResetDress_OnClick()
    {
        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;
            ClickSound.Play();
            DressManager.ResetDressIndex(false);
            for (int q = 0; q < DressManager.DressIndexis.Length; q++)
                ApplicaDress(q);
            DisplayCurrentDress();

            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Shows the selected zone and its chosen piece. Both indexes must be in range:
    /// CurrentDressIndex within 0..4 and the piece index below that zone's TexVestiti length.
    /// </summary>
    public void DisplayCurrentDress()
    {
        imgzone.mainTexture = DressManager.TexZone[DressManager.CurrentDressIndex];
        imgdress.mainTexture = DressManager.TexVestiti[DressManager.CurrentDressIndex][DressManager.DressIndexis[DressManager.CurrentDressIndex]];
    }

    /// <summary>
    /// Instantiates the prefab chosen for a zone and attaches it at that zone's mount point, named
    /// "dress" plus the zone number so the next call can find and replace it. Example: zone 2 with
    /// index 3 loads PathVestiti[2][3] and names the instance "dress2".
    /// </summary>
    public void ApplicaDress(int piZona)
    {
        int tmp = DressManager.DressIndexis[piZona];

        //Creo il gameobject scarico
        GameObject tmpgo = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(DressManager.PathVestiti[piZona][tmp]));

        //Do un nome al gameobject
        tmpgo.name = "dress" + piZona.ToString();

        //Cerco dove agganciare il nuovo gameobject
        string tmppath = DressManager.GetPathZona(piZona);

        //Cerco se esiste un punto 
        Transform tmptfind = tdresscamaleonte.FindChild(DressManager.GetPathZona(piZona));
        // With no mount point the new instance is left where Instantiate put it, unparented, and
        // no old piece is removed.
        if (tmptfind == null)
        {
        }
        else
        {

            //Se esiste un figlio diverso aggiorno l'abbigliamento visualizzato
            Transform tmpfindsub = tdresscamaleonte.FindChild(tmppath + "/" + tmpgo.name);


            //Se esiste devo distruggerlo
            if (tmpfindsub != null)
            {
                // Destroy takes effect at the end of the frame, so the old and new pieces coexist
                // briefly.
                Destroy(tmpfindsub.gameObject);
            }


            //Aggancio il nuovo abbigliamento
            tmpgo.transform.parent = tmptfind;
            // Resets the local transform so each piece sits exactly on its mount point whatever
            // its prefab held.
            tmpgo.transform.localPosition = new Vector3(0, 0, 0);
            tmpgo.transform.localRotation = Quaternion.identity;
            tmpgo.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Cycles the selected zone upward and wraps from 4 back to 0, then refreshes the preview only;
    /// the model is not changed.
    /// </summary>
    public void BTPlusZone_OnClick()
    {
        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;


            ClickSound.Play();
            if (DressManager.CurrentDressIndex < 4)

                DressManager.CurrentDressIndex++;
            else
                DressManager.CurrentDressIndex = 0;
            DisplayCurrentDress();
            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Cycles downward and wraps from 0 to 4.
    /// </summary>
    public void BTLessZone_OnClick()
    {
        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;
            ClickSound.Play();
            if (DressManager.CurrentDressIndex > 0)
                DressManager.CurrentDressIndex--;
            else
                DressManager.CurrentDressIndex = 4;
            DisplayCurrentDress();
            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Steps the piece of the selected zone forward and wraps on that zone's texture count: with
    /// three pieces, index 2 goes to 0. The model is then redressed for that zone and the preview
    /// refreshed.
    /// </summary>
    public void BTPlusDress_OnClick()
    {

        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;

        ClickSound.Play();
        int tmp = DressManager.DressIndexis[DressManager.CurrentDressIndex];
        if (tmp < DressManager.TexVestiti[DressManager.CurrentDressIndex].Length - 1)
            DressManager.DressIndexis[DressManager.CurrentDressIndex] = DressManager.DressIndexis[DressManager.CurrentDressIndex] + 1;
        else
            DressManager.DressIndexis[DressManager.CurrentDressIndex] = 0;
        ApplicaDress(DressManager.CurrentDressIndex);
        DisplayCurrentDress();

            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Steps backward, wrapping from 0 to the last piece of the zone.
    /// </summary>
    public void BTLessDress_OnClick()
    {
        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;

            ClickSound.Play();
            int tmp = DressManager.DressIndexis[DressManager.CurrentDressIndex];
            if (tmp > 0)
                DressManager.DressIndexis[DressManager.CurrentDressIndex] = DressManager.DressIndexis[DressManager.CurrentDressIndex] - 1;
            else
                DressManager.DressIndexis[DressManager.CurrentDressIndex] = DressManager.TexVestiti[DressManager.CurrentDressIndex].Length - 1;
        ApplicaDress(DressManager.CurrentDressIndex);
        DisplayCurrentDress();

            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Cycles the animation 0, 1, 2, 0 and sends it to the animator at once.
    /// </summary>
    public void BTPlusAction1_OnClick()
    {
        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;

            ClickSound.Play();
            CurrentDressAction = CurrentDressAction + 1;
            if (CurrentDressAction > 2)
                CurrentDressAction = 0;
            animdressing.SetInteger("action", CurrentDressAction);

            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Cycles the other way: 0 goes to 2.
    /// </summary>
    public void BTLessAction1_OnClick()
    {
        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;

            ClickSound.Play();
            CurrentDressAction = CurrentDressAction - 1;
            if (CurrentDressAction < 0)
                CurrentDressAction = 2;
            animdressing.SetInteger("action", CurrentDressAction);

            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// Starts or stops the model's automatic rotation.
    /// </summary>
    public void BTStopDress_OnClick()
    {
        if (BTActionInProgress == false)
        {
            BTActionInProgress = true;

            ClickSound.Play();
            rdresscamaleonte.enabled = !rdresscamaleonte.enabled;

            BTActionInProgress = false;

        }
    }

    /// <summary>
    /// A sync needs a logged-in session; otherwise a message asks the user to log in. With a
    /// session the user first chooses whether to save the current dress.
    /// </summary>
    public void BTSyncDress_OnClick()
    {
        ClickSound.Play();
        if (OnlineAccountController.currentid_session == String.Empty)
        {
            CurrentGuiManager.showmessage("you need to login before");
        }
        else
        {
            CurrentGuiManager.showyesnomessage("Do you want to save dress before sync?", SaveBeforeSyncYes, SaveBeforeSyncNo);
        }
    }

    /// <summary>
    /// Saving first also updates the stored dress date, which the sync compares with the server's.
    /// </summary>
    public void SaveBeforeSyncYes()
    {
        DressManager.SaveDressIndex();
        DressManager.SaveDressIndexDate();
        StartSyncDress();
    }

    public void SaveBeforeSyncNo()
    {
        StartSyncDress();
    }

    /// <summary>
    /// Disables the sync button and shows the spinner, then starts the status request with the
    /// session id and the serialised indexes.
    /// </summary>
    public void StartSyncDress()
    {
        btsyncdress.enabled = false;
        pnlloading.enabled = true;
        animloading.enabled = true;
        StartCoroutine(postdatadress(OnlineAccountController.currentid_session, DressManager.DressIndexesToString()));
    }

    /// <summary>
    /// Asks the server for the session's dress date and compares it with the date saved on the
    /// device to decide which side is newer. Only the session id is posted; the dress string is
    /// passed on to neither follow-up request.
    /// </summary>
    IEnumerator postdatadress(string piid_session, string pidress)
    {

        string url = OnlineAccountController.getbaseaddress("dresssyncstatus.php");

        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);


        // Create a download object
        WWW result = new WWW(url, form);
        // Wait until the download is done
        yield return result;

        // Any transport error ends with a message; no follow-up request is made.
        if (!string.IsNullOrEmpty(result.error))
        {
            CurrentGuiManager.showmessage("Error during connection to server");
        }
        else
        {
            Boomlagoon.JSON.JSONObject jsonObject = Boomlagoon.JSON.JSONObject.Parse(result.text);
            // A result field of 0 marks success; any other value is shown with the server's error
            // text.
            if (jsonObject.GetNumber("result") == 0)
            {
                int yyyy = (int)jsonObject.GetNumber("yyyy");
                int mm = (int)jsonObject.GetNumber("mm");
                int dd = (int)jsonObject.GetNumber("dd");
                int hh = (int)jsonObject.GetNumber("hh");
                int mi = (int)jsonObject.GetNumber("mi");
                int ss = (int)jsonObject.GetNumber("ss");


                // The cloud date is built from six numeric fields; DateHelper.GetDate turns them
                // into one comparable long.
                long cloudata = DateHelper.GetDate(yyyy, mm, dd, hh, mi, ss);

                int deviceyyyy = -1;
                int devicemm = -1;
                int devicedd = -1;
                int devicehh = -1;
                int devicemi = -1;
                int devicess = -1;
                // The device date is stored as six dash-separated numbers. When the string splits
                // into anything other than six parts, all six values stay -1 and go into GetDate
                // that way.
                string devicestringdata = DressManager.LoadDressDate();
                string[] split = devicestringdata.Split(new char[] { '-' });
                if (split.Length == 6)
                {
                    deviceyyyy = Int32.Parse(split[0]);
                    devicemm = Int32.Parse(split[1]);
                    devicedd = Int32.Parse(split[2]);
                    devicehh = Int32.Parse(split[3]);
                    devicemi = Int32.Parse(split[4]);
                    devicess = Int32.Parse(split[5]);
                }

                long devicedata = DateHelper.GetDate(deviceyyyy, devicemm, devicedd, devicehh, devicemi, devicess);

                bool clouddirection = false;

                // Equal dates mean nothing to do.
                if (cloudata == devicedata)
                {
                    CurrentGuiManager.showmessage("Dress already synced");
                }
                else
                {
                    // A cloud date of -1 or one older than the device's uploads the device dress;
                    // a newer cloud date downloads it.
                    if (cloudata == -1)
                    {
                        clouddirection = true;
                    }
                    else if (cloudata > devicedata)
                    {
                        clouddirection = false;
                    }
                    else
                    {
                        clouddirection = true;
                    }

                    if (clouddirection)
                    {
                        // The upload sends the device's own date fields, so afterwards both sides
                        // hold the same date and the next check reports them as synced.
                        StartCoroutine(postdatadresssyncset(OnlineAccountController.currentid_session, DressManager.DressIndexesToString(), deviceyyyy, devicemm, devicedd, devicehh, devicemi, devicess));
                    }
                    else
                    {
                        StartCoroutine(postdatadresssyncget(OnlineAccountController.currentid_session));
                    }
                }

            }
            else
            {
                // Shows the numeric result followed by the server's error text on a new line.
                CurrentGuiManager.showmessage("Error Id: " + jsonObject.GetNumber("result") + "\r\n" + jsonObject.GetString("error"));
            }


        }
        // Reached on every path: the button and spinner reset here even when a follow-up request
        // has just been started, and that request resets the spinner again when it ends.
        btsyncdress.enabled = true;
        pnlloading.enabled = false;
        animloading.enabled = false;
    }

    /// <summary>
    /// Uploads the dress and its device date; on success it shows a confirmation with a callback.
    /// </summary>
    IEnumerator postdatadresssyncset(string piid_session, string pidress, int piyyyy, int pimm, int pidd, int pihh, int pimi, int piss)
    {

        string url = OnlineAccountController.getbaseaddress("dresssyncset.php");



        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);
        form.AddField("dress", pidress);
        form.AddField("yyyy", piyyyy);
        form.AddField("mm", pimm);
        form.AddField("dd", pidd);
        form.AddField("hh", pihh);
        form.AddField("mi", pimi);
        form.AddField("ss", piss);


        // Create a download object
        WWW result = new WWW(url, form);
        // Wait until the download is done
        yield return result;

        if (!string.IsNullOrEmpty(result.error))
        {
            CurrentGuiManager.showmessage("Error during connection to server");
        }
        else
        {
            Boomlagoon.JSON.JSONObject jsonObject = Boomlagoon.JSON.JSONObject.Parse(result.text);

            if (jsonObject.GetNumber("result") == 0)
            {

                // Passing a callback, even an empty one, makes OK return to oldbackwindow instead
                // of backwindow.
                CurrentGuiManager.showmessage("Dress synced", OperazioneConclusaDressSyncSet);
            }
            else
            {
                CurrentGuiManager.showmessage("Error Id: " + jsonObject.GetNumber("result") + "\r\n" + jsonObject.GetString("error"));
            }
        }
        pnlloading.enabled = false;
        animloading.enabled = false;
    }

    /// <summary>
    /// Empty callback; it exists only to be passed to showmessage.
    /// </summary>
    public void OperazioneConclusaDressSyncSet()
    {

    }

    /// <summary>
    /// Downloads the server dress and its date, stores both on the device, reloads the indexes,
    /// redresses every zone and refreshes the preview.
    /// </summary>
    IEnumerator postdatadresssyncget(string piid_session)
    {

        string url = OnlineAccountController.getbaseaddress("dresssyncget.php");

        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);

        // Create a download object
        WWW result = new WWW(url, form);
        // Wait until the download is done
        yield return result;

        if (!string.IsNullOrEmpty(result.error))
        {
            CurrentGuiManager.showmessage("Error during connection to server");
        }
        else
        {
            Boomlagoon.JSON.JSONObject jsonObject = Boomlagoon.JSON.JSONObject.Parse(result.text);
            if (jsonObject.GetNumber("result") == 0)
            {
                string dress = jsonObject.GetString("dress");

                string yyyy = jsonObject.GetString("yyyy");
                string mm = jsonObject.GetString("mm");
                string dd = jsonObject.GetString("dd");
                string hh = jsonObject.GetString("hh");
                string mi = jsonObject.GetString("mi");
                string ss = jsonObject.GetString("ss");
                // Rebuilt in the same dash-separated six-part form that postdatadress splits, so
                // the next comparison reads this date back.
                string wdate = yyyy + "-" + mm + "-" + dd + "-" + hh + "-" + mi + "-" + ss;

                DressManager.OverwriteDressIndex(dress, wdate);
                DressManager.CaricaDressIndex(false);


                for (int q = 0; q < DressManager.DressIndexis.Length; q++)
                {
                    ApplicaDress(q);
                }

                DisplayCurrentDress();


                CurrentGuiManager.showmessage("Dress synced", OperazioneConclusaSlotSyncGet);
            }
            else
            {
                CurrentGuiManager.showmessage("Error Id: " + jsonObject.GetNumber("result") + "\r\n" + jsonObject.GetString("error"));
            }


        }
        pnlloading.enabled = false;
        animloading.enabled = false;
    }

    /// <summary>
    /// Empty callback used by the download confirmation.
    /// </summary>
    public void OperazioneConclusaSlotSyncGet()
    {

    }

    /// <summary>
    /// Both editor level handlers look up the SlotController on the object named "GUIManagerMenu"
    /// at every press and delegate to it.
    /// </summary>
    public void BTLevelUp_OnClick()
    {
		
        ClickSound.Play();
        SlotController mycont = GameObject.Find("GUIManagerMenu").GetComponent<SlotController>();
        mycont.LevelUp();
    }

    public void BTLevelDown_OnClick()
    {
		
        ClickSound.Play();
        SlotController mycont = GameObject.Find("GUIManagerMenu").GetComponent<SlotController>();
        mycont.LevelDown();
    }
}

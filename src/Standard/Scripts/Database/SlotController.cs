/*
 * Runs the story-mode slot screen. Start looks up every UI element by scene path and registers the
 * click handlers, so it must run before any other method here. Choosing slot a, b or c loads that
 * save into the shared StoryModeInfo component and shows its stats. Starting a game copies the
 * slot into NetworkGameController.CurrentGameInfo and enters an offline Photon room, whose join
 * callback loads the level. Cloud sync runs in two stages through WWW coroutines: a status request
 * compares timestamps and sets clouddirection, then the sync form's button uploads or downloads
 * the slot according to that direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;



using System;
using Boomlagoon.JSON;

public class SlotController : MonoBehaviour
{

    UIButton btstorymode;
    UIButton btslota;
    UIButton btslotb;
    UIButton btslotc;

    UILabel lscore;
    UILabel llife;
    UILabel llevel;
    UILabel lpowerup;
    UILabel lcaramella;
    UILabel lcoin;
    UILabel ldate;
    GameObject imglettera5;
    GameObject imglettera4;
    GameObject imglettera3;
    GameObject imglettera2;
    GameObject imglettera1;
    GameObject imglettera0;
    GameObject imgcaramella;

    UIButton btsync;
    UIButton btstartgame;

    UIPanel pnlloading;
    Animator animloading;

    UILabel lcloud;
    UILabel ldevice;

    UIButton bteraseslot;

    UIButton btdevicetocloud;
    UIButton btcloudtodevice;

    StoryModeInfo CurrentStory;

    /// <summary>
    /// Timestamps from DateHelper.GetDate, filled by the status request: clouddata for the server
    /// copy, devicedata for the local slot. A cloud value of -1 is treated as having no cloud copy.
    /// They are static, so they keep their last values across instances and later visits to the
    /// sync form.
    /// </summary>
    public static long clouddata = 0;
    public static long devicedata = 0;

    /// <summary>
    /// True means upload (device to cloud), false means download. Only the setter below should
    /// change it, so the two sync buttons stay in step with it.
    /// </summary>
    bool mclouddirection = false;
    /// <summary>
    /// The setter enables only the button that matches the direction. Both buttons call
    /// BTMultipleSync_OnClick, which reads this flag, so the enabled button always performs the
    /// action it names. It touches the buttons, so it must not be set before Start has assigned
    /// them.
    /// </summary>
    bool clouddirection
    {
        get { return mclouddirection; }
        set
        {
            mclouddirection = value;
            btcloudtodevice.isEnabled = !value;
            btdevicetocloud.isEnabled = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // GameObject.Find only returns active objects, so each direct child of GUIMenu is
        // activated first so the lookups below can reach the forms under it.
        GameObject GuiMenu = GameObject.Find("GUIMenu");
        foreach (Transform item in GuiMenu.transform)
        {
            item.gameObject.SetActive(true);
        }

        btstorymode = GameObject.Find("GUIMenu/frmMain/btstorymode").GetComponent<UIButton>();
        btslota = GameObject.Find("GUIMenu/frmSlotSelection/btslota").GetComponent<UIButton>();
        btslotb = GameObject.Find("GUIMenu/frmSlotSelection/btslotb").GetComponent<UIButton>();
        btslotc = GameObject.Find("GUIMenu/frmSlotSelection/btslotc").GetComponent<UIButton>();

        lscore = GameObject.Find("GUIMenu/frmSlotSelection/lscore").GetComponent<UILabel>();
        llife = GameObject.Find("GUIMenu/frmSlotSelection/llife").GetComponent<UILabel>();
        lcoin = GameObject.Find("GUIMenu/frmSlotSelection/lcoin").GetComponent<UILabel>();
        llevel = GameObject.Find("GUIMenu/frmSlotSelection/llevel").GetComponent<UILabel>();
        lpowerup = GameObject.Find("GUIMenu/frmSlotSelection/lpowerup").GetComponent<UILabel>();
        lcaramella = GameObject.Find("GUIMenu/frmSlotSelection/lcaramella").GetComponent<UILabel>();
        ldate = GameObject.Find("GUIMenu/frmSlotSelection/ldate").GetComponent<UILabel>();

        imglettera5 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera5");
        imglettera4 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera4");
        imglettera3 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera3");
        imglettera2 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera2");
        imglettera1 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera1");
        imglettera0 = GameObject.Find("GUIMenu/frmSlotSelection/imglettera0");
        imgcaramella = GameObject.Find("GUIMenu/frmSlotSelection/imgcaramella");

        CurrentStory = gameObject.GetComponent<StoryModeInfo>();

        lcloud = GameObject.Find("GUIMenu/frmSlotSync/lcloud").GetComponent<UILabel>();
        ldevice = GameObject.Find("GUIMenu/frmSlotSync/ldevice").GetComponent<UILabel>();

        btsync = GameObject.Find("GUIMenu/frmSlotSelection/btsync").GetComponent<UIButton>();
        bteraseslot = GameObject.Find("GUIMenu/frmSlotSelection/bteraseslot").GetComponent<UIButton>();

        btstartgame = GameObject.Find("GUIMenu/frmSlotSelection/btstartgame").GetComponent<UIButton>();

        btdevicetocloud = GameObject.Find("GUIMenu/frmSlotSync/btdevicetocloud").GetComponent<UIButton>();
        btcloudtodevice = GameObject.Find("GUIMenu/frmSlotSync/btcloudtodevice").GetComponent<UIButton>();

        // The loading panel and its animation stay off until a sync request starts; the coroutines
        // switch them off again when they finish.
        pnlloading = GameObject.Find("GUIMenu/pnlloading").GetComponent<UIPanel>();
        pnlloading.enabled = false;
        animloading = GameObject.Find("GUIMenu/pnlloading/sloading/spriteloading").GetComponent<Animator>();
        animloading.enabled = false;


        btstorymode.onClick.Add(new EventDelegate(BTStoryMode_OnClick));
        btslota.onClick.Add(new EventDelegate(BTSlotA_OnClick));
        btslotb.onClick.Add(new EventDelegate(BTSlotB_OnClick));
        btslotc.onClick.Add(new EventDelegate(BTSlotC_OnClick));

        btsync.onClick.Add(new EventDelegate(BTSync_OnClick));
        bteraseslot.onClick.Add(new EventDelegate(BTEraseSlot_OnClick));

        // Both sync buttons share one handler; the direction comes from clouddirection, not from
        // which button was clicked.
        btdevicetocloud.onClick.Add(new EventDelegate(BTMultipleSync_OnClick));
        btcloudtodevice.onClick.Add(new EventDelegate(BTMultipleSync_OnClick));

        btstartgame.onClick.Add(new EventDelegate(BTStartGame_OnClick));
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Changes only the in-memory level, with no upper limit. The slot is not saved here.
    /// </summary>
    public void LevelUp()
    {
        CurrentStory.level++;
        displaystory(CurrentStory);
    }


    /// <summary>
    /// Keeps the level at zero or above; at zero the call does nothing, not even a redraw.
    /// </summary>
    public void LevelDown()
    {
        if (CurrentStory.level > 0)
        {
            CurrentStory.level--;
            displaystory(CurrentStory);
        }
    }



    /// <summary>
    /// In developer mode it first shows the level up and down buttons. It then switches to the
    /// story-mode screen and opens slot A by default.
    /// </summary>
    public void BTStoryMode_OnClick()
    {
        if(GUIManagerMenu.DeveloperMode)
        {
            GameObject.Find("GUIMenu/frmSlotSelection/btlevelup").SetActive(true);
            GameObject.Find("GUIMenu/frmSlotSelection/btleveldown").SetActive(true);
        }
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        GUIManagerMenu.CurrentGuiManager.GoToStoryMode();
        GoToSlot("A");
    }
    public void BTSlotA_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        GoToSlot("A");
    }
    public void BTSlotB_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        GoToSlot("B");
    }
    public void BTSlotC_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        GoToSlot("C");
    }

    /// <summary>
    /// Copies the slot's values into the labels, using LevelManager and DateHelper to format the
    /// level and the save date. Each letter image is shown only when CollectLettera.IsCollected
    /// reports that letter for the story's letters value.
    /// </summary>
    private void displaystory(StoryModeInfo pistory)
    {
        lscore.text = pistory.score.ToString();
        llife.text = pistory.life.ToString();
        llevel.text = LevelManager.LevelToString(pistory.level);
        lpowerup.text = pistory.powerup.ToString();

        ldate.text = DateHelper.ToStringDate(pistory);

        lcoin.text = pistory.coin.ToString();
        imgcaramella.SetActive(true);

        lcaramella.text = pistory.fastcooldown.ToString();
        
        

        imglettera5.SetActive(CollectLettera.IsCollected(pistory.letters, CollectLettera.BUBBLE_5));
        imglettera4.SetActive(CollectLettera.IsCollected(pistory.letters, CollectLettera.BUBBLE_4));
        imglettera3.SetActive(CollectLettera.IsCollected(pistory.letters, CollectLettera.BUBBLE_3));
        imglettera2.SetActive(CollectLettera.IsCollected(pistory.letters, CollectLettera.BUBBLE_2));
        imglettera1.SetActive(CollectLettera.IsCollected(pistory.letters, CollectLettera.BUBBLE_1));
        imglettera0.SetActive(CollectLettera.IsCollected(pistory.letters, CollectLettera.BUBBLE_0));
    }
    /// <summary>
    /// CurrentStory.checkfile runs before anything else. All three slot buttons are reset to white,
    /// and only the chosen one is then turned yellow. The slot name is lowercased, so "A" and "a"
    /// both match. An unknown name matches no case: every button stays white and currentslot keeps
    /// its old value, so Load reloads the previous slot.
    /// </summary>
    private void GoToSlot(string piSlot)
    {
        CurrentStory.checkfile();

        btslota.defaultColor = Color.white;
        btslotb.defaultColor = Color.white;
        btslotc.defaultColor = Color.white;

        switch (piSlot.ToLower())
        {
            case "a":
                btslota.defaultColor = Color.yellow;
                // The slot is stored both in the story component, which Load and Save use, and in
                // GUIManagerMenu.CurrentSlot for other screens.
                CurrentStory.currentslot = "a";
                GUIManagerMenu.CurrentSlot = "a";
                break;
            case "b":
                btslotb.defaultColor = Color.yellow;
                CurrentStory.currentslot = "b";
                GUIManagerMenu.CurrentSlot = "b";
                break;
            case "c":
                btslotc.defaultColor = Color.yellow;
                CurrentStory.currentslot = "c";
                GUIManagerMenu.CurrentSlot = "c";
                break;
        }

        CurrentStory.Load();


        displaystory(CurrentStory);



    }

    /// <summary>
    /// Ends any live Photon connection before offline mode is switched on. The four player ids are
    /// then reset to -1 and the player setup flag is cleared, so nothing from an earlier session
    /// carries over.
    /// </summary>
    public void BTStartGame_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();

        if(PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }      
        NetworkGameController.CurrentPlayer1 = -1;
        NetworkGameController.CurrentPlayer2 = -1;
        NetworkGameController.CurrentPlayer3 = -1;
        NetworkGameController.CurrentPlayer4 = -1;
        NetworkGameController.SetupPlayerFinished = false;



        // Builds a fresh GameInfo from the current slot, so the level starts with the saved life,
        // score, letters, coins, power-ups and counters.
        NetworkGameController.CurrentGameInfo = new GameInfo();
        NetworkGameController.CurrentGameInfo.life = CurrentStory.life;
        NetworkGameController.CurrentGameInfo.score = CurrentStory.score;
        NetworkGameController.CurrentGameInfo.letters = CurrentStory.letters;
        NetworkGameController.CurrentGameInfo.level = CurrentStory.level;
        NetworkGameController.CurrentGameInfo.powerup = CurrentStory.powerup;
        NetworkGameController.CurrentGameInfo.coin = CurrentStory.coin;

        NetworkGameController.CurrentGameInfo.fastcooldown = CurrentStory.fastcooldown;



        NetworkGameController.CurrentGameInfo.bubblecounter = CurrentStory.bubblecounter;
        NetworkGameController.CurrentGameInfo.bubblecolor = CurrentStory.bubblecolor;
        NetworkGameController.CurrentGameInfo.bubblepointmultiplier = CurrentStory.bubblepointmultiplier;

        NetworkGameController.CurrentGameInfo.luckyquadrifoglio = CurrentStory.luckyquadrifoglio;
        NetworkGameController.CurrentGameInfo.luckyferrodicavallo = CurrentStory.luckyferrodicavallo;

        NetworkGameController.CurrentGameInfo.currentarealoader = CurrentStory.currentarealoader;
        // The depotenziamento state is not loaded from the slot: it always starts disabled, with
        // the default length.
        NetworkGameController.CurrentGameInfo.currentdepotenziamento = NetworkGameController.DEPOTENZIAMENTO_DISABLE;
        NetworkGameController.CurrentGameInfo.currentdepotenziamentotimelenght = NetworkGameController.DEPOTENZIAMENTO_DEFAULT_TIME;
        NetworkGameController.CurrentGameInfo.lasttimedepotenziamento = -30;

        NetworkGameController.CurrentGameInfo.moneteraccolte = CurrentStory.moneteraccolte;
        NetworkGameController.CurrentGameInfo.nemiciuccisi = CurrentStory.nemiciuccisi;

        NetworkGameController.CurrentGameInfo.zonefruttaesplose = CurrentStory.zonefruttaesplose;
        NetworkGameController.CurrentGameInfo.oggettiesplosi = CurrentStory.oggettiesplosi;

        NetworkGameController.CurrentGameInfo.FruitCollected = CurrentStory.FruitCollected;
        NetworkGameController.CurrentGameInfo.CoinCollected = CurrentStory.CoinCollected;
        NetworkGameController.CurrentGameInfo.EnemyKilled = CurrentStory.EnemyKilled;

        // isOffline is always true, so starting a game always takes the offline path. In offline
        // mode, JoinRandomRoom makes Photon call OnJoinedRoom below, and that is where the level
        // is loaded.
        bool isOffline = true;
        if (isOffline == true)
        {
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.JoinRandomRoom();
        }
    }
    /// <summary>
    /// Photon room-joined callback. Only in offline mode does it load the slot's level.
    /// </summary>
    void OnJoinedRoom()
    {
        if (PhotonNetwork.offlineMode)
        {
            //offlinemode, carico manualmente il livello
            LevelManager.CurrentManager.CaricaLivello(CurrentStory.level);
        }
    }
    /// <summary>
    /// Asks for confirmation first. Only the yes answer changes anything.
    /// </summary>
    public void BTEraseSlot_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        GUIManagerMenu.CurrentGuiManager.showyesnomessage("Do you really want to delete this slot", EraseYes, EraseNo);
    }
    /// <summary>
    /// Resets the current slot to its defaults, saves it over the stored slot, and redraws the
    /// screen.
    /// </summary>
    public void EraseYes()
    {
        CurrentStory.SetDefaultValue();
        CurrentStory.Save();
        displaystory(CurrentStory);

    }
    /// <summary>
    /// Does nothing; it gives the yes/no dialog a no callback.
    /// </summary>
    public void EraseNo()
    {
        return;
    }

    /// <summary>
    /// Sends the session id and slot name to the status endpoint. Yielding the WWW object pauses
    /// the coroutine until the request finishes. A connection error or a non-zero result only shows
    /// a message. In every outcome the sync button and loading panel are restored at the end.
    /// </summary>
    IEnumerator postdataslotsyncstatus(string piid_session, string pislot)
    {
        string url = OnlineAccountController.getbaseaddress("slotsyncstatus.php");
        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);
        form.AddField("slot", pislot);


        WWW result = new WWW(url, form);
        yield return result;


        if (!string.IsNullOrEmpty(result.error))
        {
            GUIManagerMenu.CurrentGuiManager.showmessage("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json.GetNumber("result") == 0)
            {
                // The server returns its save date as six separate fields. The same fields are
                // turned into a display string for the label and a long for comparison, and the
                // device date is handled the same way from CurrentStory.
                int yyyy = (int)json.GetNumber("yyyy");
                int mm = (int)json.GetNumber("mm");
                int dd = (int)json.GetNumber("dd");
                int hh = (int)json.GetNumber("hh");
                int mi = (int)json.GetNumber("mi");
                int ss = (int)json.GetNumber("ss");
                string clouddatadisplay = DateHelper.ToStringDate(yyyy, mm, dd, hh, mi, ss);
                string devicedatadisplay = DateHelper.ToStringDate(CurrentStory);
                clouddata = DateHelper.GetDate(yyyy, mm, dd, hh, mi, ss);
                devicedata = DateHelper.GetDate(CurrentStory.yyyy, CurrentStory.mm, CurrentStory.dd, CurrentStory.hh, CurrentStory.mi, CurrentStory.ss);
                lcloud.text = clouddatadisplay;
                ldevice.text = devicedatadisplay;
                // The equality test comes first, so matching dates (including both being -1) only
                // show a message and skip the sync form. No cloud copy means upload. A newer cloud
                // date means download. Otherwise the device is newer and is uploaded; for example,
                // cloud 100 and device 200 gives clouddirection true.
                if (clouddata == devicedata)
                {
                    //stessa data
                    GUIManagerMenu.CurrentGuiManager.showmessage("Slot already synced");
                }
                else if (clouddata == -1)
                {
                    clouddirection = true;
                    GUIManagerMenu.CurrentGuiManager.GoToSlotSync();
                }
                else if(clouddata > devicedata)
                {
                    clouddirection = false;
                    GUIManagerMenu.CurrentGuiManager.GoToSlotSync();
                }
                else
                {
                    clouddirection = true;
                    GUIManagerMenu.CurrentGuiManager.GoToSlotSync();
                }

            }
            else
            {
                GUIManagerMenu.CurrentGuiManager.showmessage("Error Id: " + json.GetNumber("result").ToString()+"\r\n" + json.GetString("error"));
            }
        }
        btsync.enabled = true;
        pnlloading.enabled = false;
        animloading.enabled = false;


    }
    /// <summary>
    /// Callback for the success message: returns to the story-mode screen once the upload is
    /// acknowledged.
    /// </summary>
    public void OperazioneConclusaSlotSyncSet()
    {
        GUIManagerMenu.CurrentGuiManager.GoToStoryMode();
    }

    /// <summary>
    /// Uploads the slot's save date as six form fields plus the raw slot bytes as binary data. On
    /// result 0 it shows "Slot synced" with the callback above; other results show the server's
    /// error id and text.
    /// </summary>
    IEnumerator postdataslotsyncset(string piid_session, string pislot, int piyyyy, int pimm, int pidd, int pihh, int pimi, int piss, byte[] pibuffer)
    {
        string url = OnlineAccountController.getbaseaddress("slotsyncset.php");

        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);
        form.AddField("slot", pislot);
        form.AddField("yyyy",piyyyy);
        form.AddField("mm", pimm);
        form.AddField("dd", pidd);
        form.AddField("hh", pihh);
        form.AddField("mi", pimi);
        form.AddField("ss", piss);
        form.AddBinaryData("slotbinary", pibuffer);

        WWW result = new WWW(url, form);
        yield return result;

        if (!string.IsNullOrEmpty(result.error))
        {
            GUIManagerMenu.CurrentGuiManager.showmessage("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json.GetNumber("result") == 0)
            {
                GUIManagerMenu.CurrentGuiManager.showmessage("Slot synced",OperazioneConclusaSlotSyncSet);
            }
            else
            {
                GUIManagerMenu.CurrentGuiManager.showmessage("Error Id: " + json.GetNumber("result").ToString() + "\r\n" + json.GetString("error"));
            }
        }
        // Runs in every outcome: turns the components of both sync buttons back on and hides the
        // loading panel.
        btdevicetocloud.enabled = true;
        btcloudtodevice.enabled = true;
        pnlloading.enabled = false;
        animloading.enabled = false;


    }
    public void OperazioneConclusaSlotSyncGet()
    {
        GUIManagerMenu.CurrentGuiManager.GoToStoryMode();
    }

    /// <summary>
    /// Downloads the slot. The savedata string is base64, decoded into bytes for
    /// CurrentStory.SaveBuffer before the screen is redrawn. The success message then leads back to
    /// story mode.
    /// </summary>
    IEnumerator postdataslotsyncget(string piid_session, string pislot)
    {
        string url = OnlineAccountController.getbaseaddress("slotsyncget.php");

        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);
        form.AddField("slot", pislot);

        WWW result = new WWW(url, form);
        yield return result;

        if (!string.IsNullOrEmpty(result.error))
        {
            GUIManagerMenu.CurrentGuiManager.showmessage("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json.GetNumber("result") == 0)
            {
                string slotdata = json.GetString("savedata");
                byte[] wbuffer = Convert.FromBase64String(slotdata);
                CurrentStory.SaveBuffer(wbuffer);
                displaystory(CurrentStory);            
                GUIManagerMenu.CurrentGuiManager.showmessage("Slot synced", OperazioneConclusaSlotSyncGet);
            }
            else
            {
                GUIManagerMenu.CurrentGuiManager.showmessage("Error Id: " + json.GetNumber("result").ToString() + "\r\n" + json.GetString("error"));
            }
        }
        // Runs in every outcome: re-enables the download button's component, leaves the upload
        // button's component off, and hides the loading indicator.
        btcloudtodevice.enabled = true;
        btdevicetocloud.enabled = false;
        pnlloading.enabled = false;
        animloading.enabled = false;
    }
    /// <summary>
    /// Sync requires a session id from the multiplayer login; an empty id only shows a message.
    /// Otherwise the sync button is disabled and the loading panel shown until
    /// postdataslotsyncstatus finishes and restores both.
    /// </summary>
    public void BTSync_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        if (OnlineAccountController.currentid_session == string.Empty)
        {
            GUIManagerMenu.CurrentGuiManager.showmessage("login to multiplayer zone if you want to use this feature");
        }
        else
        {
            btsync.enabled = false;
            pnlloading.enabled = true;
            animloading.enabled = true;
            StartCoroutine(postdataslotsyncstatus(OnlineAccountController.currentid_session, CurrentStory.currentslot));
        }
    }
    /// <summary>
    /// Forces an upload when there is no cloud copy and a download when the device timestamp is -1.
    /// Otherwise it flips the current direction, and the setter swaps which button is enabled.
    /// </summary>
    public void BTSyncDirection_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        if(clouddata == -1)
        {
            clouddirection = true;
        }
        else if(devicedata == -1)
        {
            clouddirection = false;
        }
        else
        {
            clouddirection = !clouddirection;
        }
    }
    /// <summary>
    /// Both button components are turned off first, so a second request cannot start while one is
    /// running; the coroutine turns them back on. An upload sends the current slot's date and the
    /// bytes from LoadBuffer; a download fetches the cloud copy into the current slot.
    /// </summary>
    public void BTMultipleSync_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        btcloudtodevice.enabled = false;
        btdevicetocloud.enabled = false;
        pnlloading.enabled = true;
        animloading.enabled = true;
        if (clouddirection)
        {            
            StartCoroutine(postdataslotsyncset(OnlineAccountController.currentid_session, CurrentStory.currentslot, CurrentStory.yyyy, CurrentStory.mm, CurrentStory.dd, CurrentStory.hh, CurrentStory.mi, CurrentStory.ss, CurrentStory.LoadBuffer()));
        }
        else
        {
            StartCoroutine(postdataslotsyncget(OnlineAccountController.currentid_session, CurrentStory.currentslot));
        }
    }

}

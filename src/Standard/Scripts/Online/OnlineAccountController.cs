/*
 * Links the menu's online forms to an account on the game server and to Photon multiplayer rooms.
 * Start finds each NGUI button under "GUIMenu" and wires it to a handler. Account handlers show
 * the wait panel, post a form to a server page in a coroutine, hide the panel on the reply and
 * read its JSON, where "result" 0 is success. Login fills the static session, user, level and
 * points, which later requests, the room list and room creation then use. Room handlers filter and
 * page Photon's lobby list into ten fixed slots, and the master starts a game by closing the room
 * and building a fresh GameInfo before loading the level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// L'utente del server di gioco
public class OnlineUserInfo
{
    /// <summary>
    /// The name the server returned at login; LoggedOut replaces the whole object, so it is
    /// string.Empty again after logout.
    /// </summary>
    public string user = string.Empty;
}

// Il conto online del giocatore (sessione sul server di gioco) e le maschere online del menu.
// L'indirizzo del server e' l'impostazione Resources/serversettings (la variabile d'ambiente
// CAMALEONTE_SERVER, se c'e', la sostituisce).
// La stanza multiplayer tiene in customProperties "password" la sua password (vuota o assente se e' pubblica),
// "level" il suo livello e "passwordcheck" la password cifrata (BubbleUtility.EncryptRoom), che con "level" va nella lobby.
public class OnlineAccountController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it refers to the instance that started last.
    /// </summary>
    public static OnlineAccountController CurrentController;

    // string.Empty finche' il giocatore non ha fatto login
    public static string currentid_session = string.Empty;
    /// <summary>
    /// Both come from the login reply and go back to 0 on logout; currentlevel caps the level of a
    /// new room and is handed to every room slot, and currentpoints becomes the starting score of a
    /// network game.
    /// </summary>
    public static long currentpoints = 0;
    public static int currentlevel = 0;

    // l'utente resta quello del login anche quando il menu viene ricaricato
    private static OnlineUserInfo mcurrentuser = new OnlineUserInfo();
    /// <summary>
    /// An instance property over a static field, so a reloaded menu's new instance still sees the
    /// logged-in user.
    /// </summary>
    public OnlineUserInfo currentuser { get { return mcurrentuser; } set { mcurrentuser = value; } }

    /// <summary>
    /// The number of slots "posizione0".."posizione9" in frmRoomSelection, and so the page size
    /// used by Pages and DisplayRooms.
    /// </summary>
    private const int RoomsPerPage = 10;
    /// <summary>
    /// The lobby rooms that passed the filter, rebuilt from scratch by each RefreshRooms.
    /// </summary>
    private List<CustomRoomInfo> rooms = new List<CustomRoomInfo>();
    /// <summary>
    /// Zero-based page shown; RefreshRooms clamps it and the page buttons keep it within
    /// 0..Pages()-1.
    /// </summary>
    private int roompage = 0;
    /// <summary>
    /// The level picked in frmCreateRoom, kept between 0 and currentlevel by the up and down
    /// buttons.
    /// </summary>
    private int roomlevel = 0;
    /// <summary>
    /// Remembered from the private room clicked, so BTJoinRoom can check the typed password and
    /// join by this name after the form switch.
    /// </summary>
    private string selectedroomname;
    private string selectedroompasswordcheck;
    /// <summary>
    /// Room slot controllers, filled in Start and reused for every page.
    /// </summary>
    private RoomController[] posizione = new RoomController[RoomsPerPage];

    /// <summary>
    /// Kept as fields although most are only wired once; btremoveaccount and btstartnetworkgame are
    /// shown and hidden later.
    /// </summary>
    private UIButton btonlinemode;
    private UIButton btlogin;
    private UIButton btgotonewaccount;
    private UIButton btsignin;
    private UIButton btsendpwd;
    private UIButton btsendemail;
    private UIButton btconfirmcambiapwd;
    private UIButton btlogout;
    private UIButton btshowremoveaccount;
    private UIButton btremoveaccount;
    private UIButton btroomselection;
    private UIButton btrefreshroom;
    private UIButton btpageup;
    private UIButton btpagedown;
    private UIButton btfilterroom;
    private UIButton btcreateroom;
    private UIButton btapply;
    private UIButton btlevelup;
    private UIButton btleveldown;
    private UIButton btcreateroomandwait;
    private UIButton btjoinroom;
    private UIButton btbackfrmwaitroom;
    private UIButton btstartnetworkgame;

    /// <summary>
    /// Runs once per menu load: it registers this instance, wires the handlers and sets the initial
    /// state of the forms.
    /// </summary>
    void Start()
    {
        CurrentController = this;

        // Each lookup goes through GameObject.Find under "GUIMenu"; a path missing from the scene
        // makes GetComponent fail on a null object here.
        btonlinemode = Button("frmMain/btonlinemode");
        btonlinemode.onClick.Add(new EventDelegate(BTOnlineMode_OnClick));
        btlogin = Button("frmOnline/btlogin");
        btlogin.onClick.Add(new EventDelegate(BTLogin_OnClick));
        btgotonewaccount = Button("frmOnline/btgotonewaccount");
        btgotonewaccount.onClick.Add(new EventDelegate(BTGotoNewAccount_OnClick));
        btsignin = Button("frmNewAccount/btsignin");
        btsignin.onClick.Add(new EventDelegate(BTSignIn_OnClick));
        btsendpwd = Button("frmSendPwd/btsendpwd");
        btsendpwd.onClick.Add(new EventDelegate(BTSendPwd_OnClick));
        btsendemail = Button("frmSendEmail/btsendemail");
        btsendemail.onClick.Add(new EventDelegate(BTSendEmail_OnClick));
        btconfirmcambiapwd = Button("frmCambiaPwd/btconfirmcambiapwd");
        btconfirmcambiapwd.onClick.Add(new EventDelegate(BTConfirmCambiaPwd_OnClick));
        btlogout = Button("frmLoggedIn/btlogout");
        btlogout.onClick.Add(new EventDelegate(BTLogout_OnClick));
        btshowremoveaccount = Button("frmLoggedIn/btshowremoveaccount");
        btshowremoveaccount.onClick.Add(new EventDelegate(BTShowRemoveAccount_OnClick));
        btremoveaccount = Button("frmLoggedIn/btremoveaccount");
        btremoveaccount.onClick.Add(new EventDelegate(BTRemoveAccount_OnClick));
        btroomselection = Button("frmLoggedIn/btroomselection");
        btroomselection.onClick.Add(new EventDelegate(BTRoomSelection_OnClick));
        btrefreshroom = Button("frmRoomSelection/btrefreshroom");
        btrefreshroom.onClick.Add(new EventDelegate(BTRefreshRoom_OnClick));
        btpageup = Button("frmRoomSelection/btpageup");
        btpageup.onClick.Add(new EventDelegate(BTPageUp_OnClick));
        btpagedown = Button("frmRoomSelection/btpagedown");
        btpagedown.onClick.Add(new EventDelegate(BTPageDown_OnClick));
        btfilterroom = Button("frmRoomSelection/btfilterroom");
        btfilterroom.onClick.Add(new EventDelegate(BTFilterRoom_OnClick));
        btcreateroom = Button("frmRoomSelection/btcreateroom");
        btcreateroom.onClick.Add(new EventDelegate(BTCreateRoom_OnClick));
        btapply = Button("frmFilterRoom/btapply");
        btapply.onClick.Add(new EventDelegate(BTApplyFilter_OnClick));
        btlevelup = Button("frmCreateRoom/btlevelup");
        btlevelup.onClick.Add(new EventDelegate(BTRoomLevelUp_OnClick));
        btleveldown = Button("frmCreateRoom/btleveldown");
        btleveldown.onClick.Add(new EventDelegate(BTRoomLevelDown_OnClick));
        btcreateroomandwait = Button("frmCreateRoom/btcreateroomandwait");
        btcreateroomandwait.onClick.Add(new EventDelegate(BTCreateRoomAndWait_OnClick));
        btjoinroom = Button("frmJoinRoom/btjoinroom");
        btjoinroom.onClick.Add(new EventDelegate(BTJoinRoom_OnClick));
        btbackfrmwaitroom = Button("frmWaitRoom/btback");
        btbackfrmwaitroom.onClick.Add(new EventDelegate(BTBackWaitRoom_OnClick));
        btstartnetworkgame = Button("frmWaitRoom/btstartnetworkgame");
        btstartnetworkgame.onClick.Add(new EventDelegate(BTStartNetworkGame_OnClick));
        // le posizioni della lista delle stanze: il click dice quale (UIButton.current)
        for (int i = 0; i < RoomsPerPage; i++)
        {
            // Each slot must carry a RoomController and a UIButton; BTPosizione_OnClick reads the
            // first from the clicked button.
            posizione[i] = GameObject.Find("GUIMenu/frmRoomSelection/posizione" + i.ToString()).GetComponent<RoomController>();
            // All ten slots share one handler, which tells them apart by UIButton.current.
            posizione[i].GetComponent<UIButton>().onClick.Add(new EventDelegate(BTPosizione_OnClick));
        }

        // Removing the account takes two clicks: btshowremoveaccount must first reveal this
        // button.
        btremoveaccount.gameObject.SetActive(false);
        // All three categories start ticked, so the first list shows every room.
        Toggle("frmFilterRoom/chkshowopen").value = true;
        Toggle("frmFilterRoom/chkshowprivate").value = true;
        Toggle("frmFilterRoom/chkshowclosed").value = true;
    }

    /// <summary>
    /// The helpers below take paths relative to "GUIMenu" and search the scene again on every call.
    /// </summary>
    private static UIButton Button(string pipath)
    {
        return GameObject.Find("GUIMenu/" + pipath).GetComponent<UIButton>();
    }

    /// <summary>
    /// The value is read at click time, so handlers always send what is typed in the field at that
    /// moment.
    /// </summary>
    private static string InputText(string pipath)
    {
        return GameObject.Find("GUIMenu/" + pipath).GetComponent<UIInput>().value;
    }

    private static UILabel Label(string pipath)
    {
        return GameObject.Find("GUIMenu/" + pipath).GetComponent<UILabel>();
    }

    private static UIToggle Toggle(string pipath)
    {
        return GameObject.Find("GUIMenu/" + pipath).GetComponent<UIToggle>();
    }

    /// <summary>
    /// Callers pass as f a step such as GotoOnline or ShowLoggedIn, handed to showmessage together
    /// with the text.
    /// </summary>
    private static void Message(string pimessage, GUIManagerMenu.MessageFunction f = null)
    {
        GUIManagerMenu.CurrentGuiManager.showmessage(pimessage, f);
    }

    /// <summary>
    /// A reply with result 3 and error "x" gives "Error Id: 3" and "x" on two lines, separated by
    /// CR LF.
    /// </summary>
    private static string ErrorText(JSONObject json)
    {
        return "Error Id: " + json.GetNumber("result").ToString() + "\r\n" + json.GetString("error");
    }

    /// <summary>
    /// An empty session means no login yet, so the login form opens; otherwise the logged-in form
    /// is filled and shown.
    /// </summary>
    public void BTOnlineMode_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        if (currentid_session == string.Empty)
            GUIManagerMenu.CurrentGuiManager.GotoOnline();
        else
            ShowLoggedIn();
    }

    public void BTLogin_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // The wait panel goes up before the request; the coroutine lowers it on every outcome,
        // right after the reply.
        ShowWait(true);
        StartCoroutine(postdatalogin(InputText("frmOnline/suser"), InputText("frmOnline/spassword")));
    }

    IEnumerator postdatalogin(string piuser, string pipassword)
    {
        WWWForm form = new WWWForm();
        form.AddField("user", piuser);
        form.AddField("password", pipassword);
        // getbaseaddress turns the page name into the full address of the server page.
        WWW result = new WWW(getbaseaddress("login.php"), form);
        // Yielding the WWW resumes the coroutine once the request has finished, with or without an
        // error.
        yield return result;
        ShowWait(false);
        // Checked in order: a transport error, then a reply that is not JSON, then the result
        // code.
        if (!string.IsNullOrEmpty(result.error))
        {
            Message("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json == null)
                Message("Error during connection to server");
            else if (json.GetNumber("result") == 0)
            {
                // The session id kept here is what change-password, logout and remove-account
                // later send back.
                currentid_session = json.GetString("id_session");
                currentuser = new OnlineUserInfo();
                currentuser.user = json.GetString("user");
                // GetNumber gives a double; the casts drop any fraction.
                currentlevel = (int)json.GetNumber("level");
                currentpoints = (long)json.GetNumber("points");
                ShowLoggedIn();
            }
            else if (json.GetNumber("result") == 2)
            {
                // un conto non ancora confermato puo' farsi rimandare l'e-mail di conferma
                Message(ErrorText(json), GUIManagerMenu.CurrentGuiManager.GoToSendEmail);
            }
            else
            {
                Message(ErrorText(json));
            }
        }
    }

    public void ShowLoggedIn()
    {
        // Fills the user, max level and max score labels from the static fields, then switches
        // form; it also serves as the callback after a password change.
        GameObject.Find("GUIMenu/frmLoggedIn/imguserinfo").GetComponentInChildren<UILabel>().text = currentuser.user;
        Label("frmLoggedIn/lmaxlevel").text = "max level " + LevelManager.LevelToString(currentlevel);
        Label("frmLoggedIn/lmaxscore").text = "max score " + currentpoints.ToString();
        GUIManagerMenu.CurrentGuiManager.GotoLoggedIn();
    }

    /// <summary>
    /// Clears every piece of login state and also drops the Photon connection.
    /// </summary>
    private void LoggedOut()
    {
        currentid_session = string.Empty;
        currentuser = new OnlineUserInfo();
        currentlevel = 0;
        currentpoints = 0;
        MyNetworkManager.CurrentManager.Disconnect();
    }

    public void BTGotoNewAccount_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        GUIManagerMenu.CurrentGuiManager.GoToNewAccountForm();
    }

    public void BTSignIn_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        ShowWait(true);
        // Both typed passwords go to the server as they are; this method does not compare them.
        StartCoroutine(postdatanewaccount(InputText("frmNewAccount/savatar"), InputText("frmNewAccount/spassword1"), InputText("frmNewAccount/spassword2"), InputText("frmNewAccount/semail")));
    }

    IEnumerator postdatanewaccount(string piuser, string pipassword1, string pipassword2, string piemail)
    {
        WWWForm form = new WWWForm();
        form.AddField("user", piuser);
        form.AddField("password1", pipassword1);
        form.AddField("password2", pipassword2);
        form.AddField("email", piemail);
        WWW result = new WWW(getbaseaddress("newaccount.php"), form);
        yield return result;
        ShowWait(false);
        if (!string.IsNullOrEmpty(result.error))
        {
            Message("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json == null)
                Message("Error during connection to server");
            else if (json.GetNumber("result") == 0)
                Message("Account created: confirm it from the e-mail we sent you", GUIManagerMenu.CurrentGuiManager.GotoOnline);
            else
                Message(ErrorText(json));
        }
    }

    public void BTSendPwd_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        ShowWait(true);
        StartCoroutine(postdatasendpwd(InputText("frmSendPwd/ssendpwd")));
    }

    IEnumerator postdatasendpwd(string piemail)
    {
        WWWForm form = new WWWForm();
        form.AddField("email", piemail);
        WWW result = new WWW(getbaseaddress("sendpwd.php"), form);
        yield return result;
        ShowWait(false);
        if (!string.IsNullOrEmpty(result.error))
        {
            Message("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json == null)
                Message("Error during connection to server");
            else if (json.GetNumber("result") == 0)
                Message("Your password has been sent to your e-mail", GUIManagerMenu.CurrentGuiManager.GotoOnline);
            else
                Message(ErrorText(json));
        }
    }

    public void BTSendEmail_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        ShowWait(true);
        StartCoroutine(postdatasendemail(InputText("frmSendEmail/ssendemail")));
    }

    IEnumerator postdatasendemail(string piemail)
    {
        WWWForm form = new WWWForm();
        form.AddField("email", piemail);
        WWW result = new WWW(getbaseaddress("sendemail.php"), form);
        yield return result;
        ShowWait(false);
        if (!string.IsNullOrEmpty(result.error))
        {
            Message("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json == null)
                Message("Error during connection to server");
            else if (json.GetNumber("result") == 0)
                Message("The confirmation e-mail has been sent again", GUIManagerMenu.CurrentGuiManager.GotoOnline);
            else
                Message(ErrorText(json));
        }
    }

    public void BTConfirmCambiaPwd_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        ShowWait(true);
        // Only the session identifies the account here; the old password goes with the new one
        // typed twice.
        StartCoroutine(postdatacambiapwd(currentid_session, InputText("frmCambiaPwd/soldpassword"), InputText("frmCambiaPwd/snewpassword1"), InputText("frmCambiaPwd/snewpassword2")));
    }

    IEnumerator postdatacambiapwd(string piid_session, string pioldpassword, string pinewpassword1, string pinewpassword2)
    {
        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);
        form.AddField("oldpassword", pioldpassword);
        form.AddField("newpassword1", pinewpassword1);
        form.AddField("newpassword2", pinewpassword2);
        WWW result = new WWW(getbaseaddress("cambiapwd.php"), form);
        yield return result;
        ShowWait(false);
        if (!string.IsNullOrEmpty(result.error))
        {
            Message("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json == null)
                Message("Error during connection to server");
            else if (json.GetNumber("result") == 0)
                Message("Password changed", ShowLoggedIn);
            else
                Message(ErrorText(json));
        }
    }

    public void BTLogout_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        ShowWait(true);
        StartCoroutine(postdatalogout(currentid_session));
    }

    IEnumerator postdatalogout(string piid_session)
    {
        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);
        WWW result = new WWW(getbaseaddress("logout.php"), form);
        yield return result;
        ShowWait(false);
        if (!string.IsNullOrEmpty(result.error))
        {
            Message("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json == null)
                Message("Error during connection to server");
            else if (json.GetNumber("result") == 0)
            {
                // Both branches log out locally, so the client forgets the session even when the
                // server replies with an error.
                LoggedOut();
                GUIManagerMenu.CurrentGuiManager.GotoOnline();
            }
            else
            {
                LoggedOut();
                Message(ErrorText(json), GUIManagerMenu.CurrentGuiManager.GotoOnline);
            }
        }
    }

    public void BTShowRemoveAccount_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // Each click flips the visibility of the confirm button.
        btremoveaccount.gameObject.SetActive(!btremoveaccount.gameObject.activeSelf);
    }

    public void BTRemoveAccount_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        ShowWait(true);
        StartCoroutine(postdataremoveaccount(currentid_session));
    }

    IEnumerator postdataremoveaccount(string piid_session)
    {
        WWWForm form = new WWWForm();
        form.AddField("id_session", piid_session);
        WWW result = new WWW(getbaseaddress("removeaccount.php"), form);
        yield return result;
        ShowWait(false);
        if (!string.IsNullOrEmpty(result.error))
        {
            Message("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json == null)
                Message("Error during connection to server");
            else if (json.GetNumber("result") == 0)
            {
                // The confirm button is hidden again, so a later login has to reveal it once more.
                LoggedOut();
                btremoveaccount.gameObject.SetActive(false);
                Message("Account removed", GUIManagerMenu.CurrentGuiManager.GotoOnline);
            }
            else
            {
                Message(ErrorText(json));
            }
        }
    }

    public void BTRoomSelection_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // Connecting is left to MyNetworkManager; the list then arrives through
        // OnReceivedRoomListUpdate.
        MyNetworkManager.CurrentManager.ConnectMultiPlayer();
    }

    // La lobby ha una nuova lista di stanze
    void OnReceivedRoomListUpdate()
    {
        RefreshRooms();
    }

    public void BTRefreshRoom_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        RefreshRooms();
    }

    // Le stanze della lobby che passano il filtro (livello, aperte, private, chiuse)
    public void RefreshRooms()
    {
        // The filter is a level name, compared to LevelToString of each room's level; an empty
        // filter matches every level.
        string filter = InputText("frmFilterRoom/sfilter").Trim();
        bool showopen = Toggle("frmFilterRoom/chkshowopen").value;
        bool showprivate = Toggle("frmFilterRoom/chkshowprivate").value;
        bool showclosed = Toggle("frmFilterRoom/chkshowclosed").value;
        rooms.Clear();
        foreach (RoomInfo info in PhotonNetwork.GetRoomList())
        {
            CustomRoomInfo room = new CustomRoomInfo();
            room.RoomName = info.name;
            // A room without these properties keeps CustomRoomInfo's own values for them.
            if (info.customProperties["level"] != null)
                room.Level = (int)info.customProperties["level"];
            if (info.customProperties["passwordcheck"] != null)
                room.PasswordCheck = (string)info.customProperties["passwordcheck"];
            room.PlayerCount = info.playerCount;
            // A closed room counts as playing, since BTStartNetworkGame closes the room when its
            // game starts.
            room.IsPlaying = !info.open;
            if (filter.Length > 0 && filter != LevelManager.LevelToString(room.Level))
                continue;
            // Each room falls in one category: closed goes by showclosed, else one with a
            // passwordcheck goes by showprivate, else showopen; an open room with an empty
            // passwordcheck is hidden only when showopen is unticked.
            if (room.IsPlaying ? !showclosed : (room.PasswordCheck.Length > 0 ? !showprivate : !showopen))
                continue;
            rooms.Add(room);
        }
        // Keeps the page valid after the list shrinks: on page index 2 with 12 rooms left, Pages
        // is 2 and the page becomes 1.
        roompage = Mathf.Clamp(roompage, 0, Pages() - 1);
        DisplayRooms();
    }

    private int Pages()
    {
        // Rounds up and never goes below one page: 0 rooms give 1, 10 give 1, 11 give 2.
        return Mathf.Max(1, (rooms.Count + RoomsPerPage - 1) / RoomsPerPage);
    }

    private void DisplayRooms()
    {
        for (int i = 0; i < RoomsPerPage; i++)
        {
            // The slot's room index: page 1, slot 3 shows room 13.
            int n = roompage * RoomsPerPage + i;
            // Slots beyond the last room are hidden, so a short final page shows only its rooms.
            posizione[i].gameObject.SetActive(n < rooms.Count);
            if (n < rooms.Count)
            {
                CustomRoomInfo room = rooms[n];
                // The player's own max level goes to the slot with the room's data.
                posizione[i].SetRoom(room.RoomName, room.Level, currentlevel, room.PlayerCount, room.PasswordCheck, room.IsPlaying);
            }
        }
        // An empty list reads "1/1", because Pages is never below 1.
        Label("frmRoomSelection/lpagination").text = (roompage + 1).ToString() + "/" + Pages().ToString();
    }

    public void BTPageUp_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // The page only moves within range, but the slots are redrawn either way.
        if (roompage > 0)
            roompage--;
        DisplayRooms();
    }

    public void BTPageDown_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        if (roompage < Pages() - 1)
            roompage++;
        DisplayRooms();
    }

    public void BTFilterRoom_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        GUIManagerMenu.CurrentGuiManager.GoToFilterRoom();
    }

    public void BTApplyFilter_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // A new filter starts from the first page before the list is rebuilt.
        roompage = 0;
        RefreshRooms();
        GUIManagerMenu.CurrentGuiManager.GotoRoomSelection();
    }

    public void BTPosizione_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // UIButton.current is the button whose onClick is running, that is the slot clicked.
        RoomController room = UIButton.current.GetComponent<RoomController>();
        // A non-empty Messaggio on the slot is shown instead of joining.
        if (room.Messaggio.Length > 0)
        {
            Message(room.Messaggio);
        }
        else if (room.PasswordCheck.Length > 0)
        {
            // A private room first asks for its password in frmJoinRoom, with the field cleared.
            selectedroomname = room.RoomName;
            selectedroompasswordcheck = room.PasswordCheck;
            GameObject.Find("GUIMenu/frmJoinRoom/senterroompassword").GetComponent<UIInput>().value = string.Empty;
            GUIManagerMenu.CurrentGuiManager.GoToJoinRoom();
        }
        else
        {
            // A public room is joined right away by name.
            PhotonNetwork.JoinRoom(room.RoomName);
        }
    }

    public void BTJoinRoom_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // Only the encrypted form is compared, because the lobby carries "passwordcheck" and not
        // "password".
        if (BubbleUtility.EncryptRoom(InputText("frmJoinRoom/senterroompassword")) == selectedroompasswordcheck)
            PhotonNetwork.JoinRoom(selectedroomname);
        else
            Message("Wrong room password");
    }

    public void BTCreateRoom_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // A new room starts at the player's max level, private off and with no password.
        roomlevel = currentlevel;
        Toggle("frmCreateRoom/chkprivateroom").value = false;
        GameObject.Find("GUIMenu/frmCreateRoom/sroompassword").GetComponent<UIInput>().value = string.Empty;
        Label("frmCreateRoom/sroomlevel").text = LevelManager.LevelToString(roomlevel);
        GUIManagerMenu.CurrentGuiManager.GoToCreateRoom();
    }

    // Il livello della stanza va da 0 al livello massimo del giocatore
    public void BTRoomLevelUp_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        if (roomlevel < currentlevel)
            roomlevel++;
        Label("frmCreateRoom/sroomlevel").text = LevelManager.LevelToString(roomlevel);
    }

    public void BTRoomLevelDown_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        if (roomlevel > 0)
            roomlevel--;
        Label("frmCreateRoom/sroomlevel").text = LevelManager.LevelToString(roomlevel);
    }

    public void BTCreateRoomAndWait_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        string password = string.Empty;
        // The password is read only when the room is private; otherwise it stays empty.
        if (Toggle("frmCreateRoom/chkprivateroom").value)
            password = InputText("frmCreateRoom/sroompassword");
        RoomOptions options = new RoomOptions();
        // Four players at most, matching the four rows of frmWaitRoom.
        options.maxPlayers = 4;
        options.customRoomProperties = new Hashtable();
        options.customRoomProperties["level"] = roomlevel;
        options.customRoomProperties["password"] = password;
        // A public room gets an empty passwordcheck, which is what makes RefreshRooms count it as
        // open.
        options.customRoomProperties["passwordcheck"] = password.Length > 0 ? BubbleUtility.EncryptRoom(password) : string.Empty;
        // Only these two properties reach the lobby list that RefreshRooms reads; "password" is
        // seen only inside the room, by DisplayWaitRoom.
        options.customRoomPropertiesForLobby = new string[] { "level", "passwordcheck" };
        // The room name comes from BubbleUtility.GenerateRandomRoomName, not from the player.
        PhotonNetwork.CreateRoom(BubbleUtility.GenerateRandomRoomName(), options, TypedLobby.Default);
    }

    public void BTBackWaitRoom_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // uscito dalla stanza si torna nella lobby (OnJoinedLobby)
        PhotonNetwork.LeaveRoom();
    }

    // Il master chiude la stanza e carica il suo livello per i giocatori della stanza
    public void BTStartNetworkGame_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        // The button is only shown to the master, so this runs on the master alone.
        Room room = PhotonNetwork.room;
        // A closed room can no longer be joined and shows as playing in the room lists.
        room.open = false;
        // Player slots go back to -1 and setup back to unfinished before the level loads.
        NetworkGameController.CurrentPlayer1 = -1;
        NetworkGameController.CurrentPlayer2 = -1;
        NetworkGameController.CurrentPlayer3 = -1;
        NetworkGameController.CurrentPlayer4 = -1;
        NetworkGameController.SetupPlayerFinished = false;
        GameInfo game = new GameInfo();
        // The level is the one stored in the room's properties, not roomlevel, so a player who
        // joined also starts the room's level.
        game.level = (int)room.customProperties["level"];
        // Lives are shared: with 3 players the game has three times TOTAL_LIFE_NETWORK.
        game.life = room.playerCount * GameInfo.TOTAL_LIFE_NETWORK;
        // The game's score starts from the account's points, with white bubbles and empty lists of
        // coins, enemies, fruit zones and objects.
        game.score = currentpoints;
        game.bubblecolor = NetworkGameController.COLOR_WHITE;
        game.moneteraccolte = new List<string>();
        game.nemiciuccisi = new List<string>();
        game.zonefruttaesplose = new List<string>();
        game.oggettiesplosi = new List<string>();
        NetworkGameController.CurrentGameInfo = game;
        LevelManager.CurrentManager.CaricaLivello(game.level);
    }

    public static string getbaseaddress(string pipage)
    {
        // The environment variable wins over the setting in Resources; one of the two must be
        // present.
        string address = Environment.GetEnvironmentVariable("CAMALEONTE_SERVER");
        if (string.IsNullOrEmpty(address))
        {
            address = Resources.Load<TextAsset>("serversettings").text;
        }
        // Whitespace and trailing slashes are trimmed, so a base ending in "/" still gives exactly
        // one slash before the page name.
        return address.Trim().TrimEnd('/') + "/" + pipage;
    }

    public void ShowWait(bool piShow)
    {
        // The panel and its spinner animation are switched on and off together.
        GameObject.Find("GUIMenu/pnlloading").GetComponent<UIPanel>().enabled = piShow;
        GameObject.Find("GUIMenu/pnlloading/sloading/spriteloading").GetComponent<Animator>().enabled = piShow;
    }

    // Dopo la caduta della connessione multiplayer: si torna alla maschera da cui ci si connette
    public void ForceDisconnect()
    {
        // The wait panel comes down first, then the form shown depends on whether a session
        // exists.
        ShowWait(false);
        if (currentid_session == string.Empty)
        {
            GUIManagerMenu.CurrentGuiManager.GotoOnline();
        }
        else
        {
            GUIManagerMenu.CurrentGuiManager.GotoLoggedIn();
        }
    }

    // Riempie frmWaitRoom con la stanza in cui si e' appena entrati
    public void DisplayWaitRoom()
    {
        // Reads PhotonNetwork.room, so it must only run while in a room.
        Room room = PhotonNetwork.room;
        Transform tfrmwaitroom = GameObject.Find("GUIMenu/frmWaitRoom").transform;

        tfrmwaitroom.Find("sroomname").GetComponent<UILabel>().text = room.name;
        // Cleared first, so a room without a "password" property shows no password left over from
        // an earlier room.
        tfrmwaitroom.Find("sroompassword").GetComponent<UILabel>().text = string.Empty;
        if (room.customProperties["password"] != null)
            tfrmwaitroom.Find("sroompassword").GetComponent<UILabel>().text = (string)room.customProperties["password"];

        PhotonPlayer[] players = PhotonNetwork.playerList;
        // Four rows always: the rows beyond the player count get an empty name and a disabled
        // widget.
        for (int i = 0; i < 4; i++)
        {
            bool present = i < players.Length;
            tfrmwaitroom.Find("lplayer" + (i + 1).ToString()).GetComponent<UILabel>().text = present ? players[i].name : string.Empty;
            tfrmwaitroom.Find("player" + (i + 1).ToString()).GetComponent<UIWidget>().enabled = present;
        }

        // With two players it reads "Waiting for players: 2/4".
        tfrmwaitroom.Find("lwait").GetComponent<UILabel>().text = "Waiting for players: " + room.playerCount.ToString() + "/4";
        // solo il master avvia la partita, quando c'e' almeno un altro giocatore: il suo livello aspetta l'Ack degli altri
        btstartnetworkgame.gameObject.SetActive(PhotonNetwork.isMasterClient && room.playerCount > 1);
    }

    // Un giocatore entra nella stanza o ne esce: la sala d'attesa si aggiorna
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        // Redrawn only while in a room, since DisplayWaitRoom reads PhotonNetwork.room.
        if (PhotonNetwork.inRoom)
            DisplayWaitRoom();
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        // A player leaving also redraws it, so the start button disappears once the master is
        // alone.
        if (PhotonNetwork.inRoom)
            DisplayWaitRoom();
    }
}

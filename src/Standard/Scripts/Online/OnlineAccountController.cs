using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// L'utente del server di gioco
public class OnlineUserInfo
{
    public string user = string.Empty;
}

// Il conto online del giocatore (sessione sul server di gioco) e le maschere online del menu.
// L'indirizzo del server e' l'impostazione Resources/serversettings (la variabile d'ambiente
// CAMALEONTE_SERVER, se c'e', la sostituisce).
// La stanza multiplayer tiene in customProperties "password" la sua password (vuota o assente se e' pubblica),
// "level" il suo livello e "passwordcheck" la password cifrata (BubbleUtility.EncryptRoom), che con "level" va nella lobby.
public class OnlineAccountController : MonoBehaviour
{
    public static OnlineAccountController CurrentController;

    // string.Empty finche' il giocatore non ha fatto login
    public static string currentid_session = string.Empty;
    public static long currentpoints = 0;
    public static int currentlevel = 0;

    // l'utente resta quello del login anche quando il menu viene ricaricato
    private static OnlineUserInfo mcurrentuser = new OnlineUserInfo();
    public OnlineUserInfo currentuser { get { return mcurrentuser; } set { mcurrentuser = value; } }

    private const int RoomsPerPage = 10;
    private List<CustomRoomInfo> rooms = new List<CustomRoomInfo>();
    private int roompage = 0;
    private int roomlevel = 0;
    private RoomController selectedroom;
    private GameObject[] posizione = new GameObject[RoomsPerPage];

    void Start()
    {
        CurrentController = this;

        Button("frmMain/btonlinemode", BTOnlineMode_OnClick);
        Button("frmOnline/btlogin", BTLogin_OnClick);
        Button("frmOnline/btgotonewaccount", BTGotoNewAccount_OnClick);
        Button("frmNewAccount/btsignin", BTSignIn_OnClick);
        Button("frmSendPwd/btsendpwd", BTSendPwd_OnClick);
        Button("frmSendEmail/btsendemail", BTSendEmail_OnClick);
        Button("frmCambiaPwd/btconfirmcambiapwd", BTConfirmCambiaPwd_OnClick);
        Button("frmLoggedIn/btlogout", BTLogout_OnClick);
        Button("frmLoggedIn/btshowremoveaccount", BTShowRemoveAccount_OnClick);
        Button("frmLoggedIn/btremoveaccount", BTRemoveAccount_OnClick);
        Button("frmLoggedIn/btroomselection", BTRoomSelection_OnClick);
        Button("frmRoomSelection/btrefreshroom", BTRefreshRoom_OnClick);
        Button("frmRoomSelection/btpageup", BTPageUp_OnClick);
        Button("frmRoomSelection/btpagedown", BTPageDown_OnClick);
        Button("frmRoomSelection/btfilterroom", BTFilterRoom_OnClick);
        Button("frmRoomSelection/btcreateroom", BTCreateRoom_OnClick);
        Button("frmFilterRoom/btapply", BTApplyFilter_OnClick);
        Button("frmCreateRoom/btlevelup", BTRoomLevelUp_OnClick);
        Button("frmCreateRoom/btleveldown", BTRoomLevelDown_OnClick);
        Button("frmCreateRoom/btcreateroomandwait", BTCreateRoomAndWait_OnClick);
        Button("frmJoinRoom/btjoinroom", BTJoinRoom_OnClick);
        Button("frmWaitRoom/btback", BTBackWaitRoom_OnClick);
        Button("frmWaitRoom/btstartnetworkgame", BTStartNetworkGame_OnClick);
        for (int i = 0; i < RoomsPerPage; i++)
        {
            int n = i;
            posizione[i] = Button("frmRoomSelection/posizione" + i.ToString(), () => BTPosizione_OnClick(n));
        }

        GameObject.Find("GUIMenu/frmLoggedIn/btremoveaccount").SetActive(false);
        Toggle("frmFilterRoom/chkshowopen").value = true;
        Toggle("frmFilterRoom/chkshowprivate").value = true;
        Toggle("frmFilterRoom/chkshowclosed").value = true;
    }

    private GameObject Button(string pipath, EventDelegate.Callback picallback)
    {
        GameObject go = GameObject.Find("GUIMenu/" + pipath);
        go.GetComponent<UIButton>().onClick.Add(new EventDelegate(picallback));
        return go;
    }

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

    private static void Message(string pimessage, GUIManagerMenu.MessageFunction f = null)
    {
        GUIManagerMenu.CurrentGuiManager.showmessage(pimessage, f);
    }

    // Invia il form alla pagina del server; con "result" 0 chiama piok, altrimenti piko (o mostra l'errore)
    private IEnumerator Post(string pipage, WWWForm piform, Action<JSONObject> piok, Action<JSONObject> piko = null)
    {
        ShowWait(true);
        WWW result = new WWW(getbaseaddress(pipage), piform);
        yield return result;
        ShowWait(false);
        if (!string.IsNullOrEmpty(result.error))
        {
            Message("Error during connection to server");
        }
        else
        {
            JSONObject json = JSONObject.Parse(result.text);
            if (json.GetNumber("result") == 0)
                piok(json);
            else if (piko != null)
                piko(json);
            else
                Message(ErrorText(json));
        }
    }

    private static string ErrorText(JSONObject json)
    {
        return "Error Id: " + json.GetNumber("result").ToString() + "\r\n" + json.GetString("error");
    }

    private WWWForm SessionForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("id_session", currentid_session);
        return form;
    }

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
        WWWForm form = new WWWForm();
        form.AddField("user", InputText("frmOnline/suser"));
        form.AddField("password", InputText("frmOnline/spassword"));
        StartCoroutine(Post("login.php", form, LoginOk, json =>
        {
            // un conto non ancora confermato puo' farsi rimandare l'e-mail di conferma
            GUIManagerMenu.MessageFunction f = null;
            if (json.GetNumber("result") == 2)
                f = GUIManagerMenu.CurrentGuiManager.GoToSendEmail;
            Message(ErrorText(json), f);
        }));
    }

    private void LoginOk(JSONObject json)
    {
        currentid_session = json.GetString("id_session");
        currentuser = new OnlineUserInfo();
        currentuser.user = json.GetString("user");
        currentlevel = (int)json.GetNumber("level");
        currentpoints = (long)json.GetNumber("points");
        ShowLoggedIn();
    }

    public void ShowLoggedIn()
    {
        GameObject.Find("GUIMenu/frmLoggedIn/imguserinfo").GetComponentInChildren<UILabel>().text = currentuser.user;
        Label("frmLoggedIn/lmaxlevel").text = "max level " + LevelManager.LevelToString(currentlevel);
        Label("frmLoggedIn/lmaxscore").text = "max score " + currentpoints.ToString();
        GUIManagerMenu.CurrentGuiManager.GotoLoggedIn();
    }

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
        WWWForm form = new WWWForm();
        form.AddField("user", InputText("frmNewAccount/savatar"));
        form.AddField("password1", InputText("frmNewAccount/spassword1"));
        form.AddField("password2", InputText("frmNewAccount/spassword2"));
        form.AddField("email", InputText("frmNewAccount/semail"));
        StartCoroutine(Post("newaccount.php", form, json => Message("Account created: confirm it from the e-mail we sent you", GUIManagerMenu.CurrentGuiManager.GotoOnline)));
    }

    public void BTSendPwd_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        WWWForm form = new WWWForm();
        form.AddField("email", InputText("frmSendPwd/ssendpwd"));
        StartCoroutine(Post("sendpwd.php", form, json => Message("Your password has been sent to your e-mail", GUIManagerMenu.CurrentGuiManager.GotoOnline)));
    }

    public void BTSendEmail_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        WWWForm form = new WWWForm();
        form.AddField("email", InputText("frmSendEmail/ssendemail"));
        StartCoroutine(Post("sendemail.php", form, json => Message("The confirmation e-mail has been sent again", GUIManagerMenu.CurrentGuiManager.GotoOnline)));
    }

    public void BTConfirmCambiaPwd_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        WWWForm form = SessionForm();
        form.AddField("oldpassword", InputText("frmCambiaPwd/soldpassword"));
        form.AddField("newpassword1", InputText("frmCambiaPwd/snewpassword1"));
        form.AddField("newpassword2", InputText("frmCambiaPwd/snewpassword2"));
        StartCoroutine(Post("cambiapwd.php", form, json => Message("Password changed", ShowLoggedIn)));
    }

    public void BTLogout_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        StartCoroutine(Post("logout.php", SessionForm(), json =>
        {
            LoggedOut();
            GUIManagerMenu.CurrentGuiManager.GotoOnline();
        }));
    }

    public void BTShowRemoveAccount_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        GameObject bt = GameObject.Find("GUIMenu/frmLoggedIn").transform.Find("btremoveaccount").gameObject;
        bt.SetActive(!bt.activeSelf);
    }

    public void BTRemoveAccount_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        StartCoroutine(Post("removeaccount.php", SessionForm(), json =>
        {
            LoggedOut();
            GameObject.Find("GUIMenu/frmLoggedIn/btremoveaccount").SetActive(false);
            Message("Account removed", GUIManagerMenu.CurrentGuiManager.GotoOnline);
        }));
    }

    public void BTRoomSelection_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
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
        string filter = InputText("frmFilterRoom/sfilter").Trim();
        bool showopen = Toggle("frmFilterRoom/chkshowopen").value;
        bool showprivate = Toggle("frmFilterRoom/chkshowprivate").value;
        bool showclosed = Toggle("frmFilterRoom/chkshowclosed").value;
        rooms.Clear();
        foreach (RoomInfo info in PhotonNetwork.GetRoomList())
        {
            CustomRoomInfo room = new CustomRoomInfo();
            room.RoomName = info.name;
            room.Level = info.customProperties["level"] is int ? (int)info.customProperties["level"] : 0;
            room.PasswordCheck = info.customProperties["passwordcheck"] as string ?? string.Empty;
            room.PlayerCount = info.playerCount;
            room.IsPlaying = !info.open;
            if (filter.Length > 0 && filter != LevelManager.LevelToString(room.Level))
                continue;
            if (room.IsPlaying ? !showclosed : (room.PasswordCheck.Length > 0 ? !showprivate : !showopen))
                continue;
            rooms.Add(room);
        }
        roompage = Mathf.Clamp(roompage, 0, Pages() - 1);
        DisplayRooms();
    }

    private int Pages()
    {
        return Mathf.Max(1, (rooms.Count + RoomsPerPage - 1) / RoomsPerPage);
    }

    private void DisplayRooms()
    {
        for (int i = 0; i < RoomsPerPage; i++)
        {
            int n = roompage * RoomsPerPage + i;
            posizione[i].SetActive(n < rooms.Count);
            if (n < rooms.Count)
            {
                CustomRoomInfo room = rooms[n];
                posizione[i].GetComponent<RoomController>().SetRoom(room.RoomName, room.Level, currentlevel, room.PlayerCount, room.PasswordCheck, room.IsPlaying);
            }
        }
        Label("frmRoomSelection/lpagination").text = (roompage + 1).ToString() + "/" + Pages().ToString();
    }

    public void BTPageUp_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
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
        roompage = 0;
        RefreshRooms();
        GUIManagerMenu.CurrentGuiManager.GotoRoomSelection();
    }

    public void BTPosizione_OnClick(int piposizione)
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        RoomController room = posizione[piposizione].GetComponent<RoomController>();
        if (room.Messaggio.Length > 0)
        {
            Message(room.Messaggio);
        }
        else if (room.PasswordCheck.Length > 0)
        {
            selectedroom = room;
            GameObject.Find("GUIMenu/frmJoinRoom/senterroompassword").GetComponent<UIInput>().value = string.Empty;
            GUIManagerMenu.CurrentGuiManager.GoToJoinRoom();
        }
        else
        {
            PhotonNetwork.JoinRoom(room.RoomName);
        }
    }

    public void BTJoinRoom_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
        if (BubbleUtility.EncryptRoom(InputText("frmJoinRoom/senterroompassword")) == selectedroom.PasswordCheck)
            PhotonNetwork.JoinRoom(selectedroom.RoomName);
        else
            Message("Wrong room password");
    }

    public void BTCreateRoom_OnClick()
    {
        GUIManagerMenu.CurrentGuiManager.PlayClickSound();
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
        if (Toggle("frmCreateRoom/chkprivateroom").value)
            password = InputText("frmCreateRoom/sroompassword");
        RoomOptions options = new RoomOptions();
        options.maxPlayers = 4;
        options.customRoomProperties = new Hashtable();
        options.customRoomProperties["level"] = roomlevel;
        options.customRoomProperties["password"] = password;
        options.customRoomProperties["passwordcheck"] = password.Length > 0 ? BubbleUtility.EncryptRoom(password) : string.Empty;
        options.customRoomPropertiesForLobby = new string[] { "level", "passwordcheck" };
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
        Room room = PhotonNetwork.room;
        room.open = false;
        NetworkGameController.CurrentPlayer1 = -1;
        NetworkGameController.CurrentPlayer2 = -1;
        NetworkGameController.CurrentPlayer3 = -1;
        NetworkGameController.CurrentPlayer4 = -1;
        NetworkGameController.SetupPlayerFinished = false;
        GameInfo game = new GameInfo();
        game.level = (int)room.customProperties["level"];
        game.life = room.playerCount * GameInfo.TOTAL_LIFE_NETWORK;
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
        string address = Environment.GetEnvironmentVariable("CAMALEONTE_SERVER");
        if (string.IsNullOrEmpty(address))
        {
            address = Resources.Load<TextAsset>("serversettings").text;
        }
        return address.Trim().TrimEnd('/') + "/" + pipage;
    }

    public void ShowWait(bool piShow)
    {
        GameObject.Find("GUIMenu/pnlloading").GetComponent<UIPanel>().enabled = piShow;
        GameObject.Find("GUIMenu/pnlloading/sloading/spriteloading").GetComponent<Animator>().enabled = piShow;
    }

    // Dopo la caduta della connessione multiplayer: si torna alla maschera da cui ci si connette
    public void ForceDisconnect()
    {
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
        Room room = PhotonNetwork.room;
        Transform tfrmwaitroom = GameObject.Find("GUIMenu/frmWaitRoom").transform;

        tfrmwaitroom.Find("sroomname").GetComponent<UILabel>().text = room.name;
        string password = room.customProperties["password"] as string;
        tfrmwaitroom.Find("sroompassword").GetComponent<UILabel>().text = password ?? string.Empty;

        PhotonPlayer[] players = PhotonNetwork.playerList;
        for (int i = 0; i < 4; i++)
        {
            bool present = i < players.Length;
            tfrmwaitroom.Find("lplayer" + (i + 1).ToString()).GetComponent<UILabel>().text = present ? players[i].name : string.Empty;
            tfrmwaitroom.Find("player" + (i + 1).ToString()).GetComponent<UIWidget>().enabled = present;
        }

        tfrmwaitroom.Find("lwait").GetComponent<UILabel>().text = "Waiting for players: " + room.playerCount.ToString() + "/4";
        // solo il master avvia la partita
        tfrmwaitroom.Find("btstartnetworkgame").gameObject.SetActive(PhotonNetwork.isMasterClient);
    }
}

using UnityEngine;
using System;

// L'utente del server di gioco
public class OnlineUserInfo
{
    public string user = string.Empty;
}

// Il conto online del giocatore (sessione sul server di gioco) e le maschere online del menu.
// L'indirizzo del server e' l'impostazione Resources/serversettings (la variabile d'ambiente
// CAMALEONTE_SERVER, se c'e', la sostituisce).
// La stanza multiplayer tiene in customProperties "password" la sua password (vuota o assente se e' pubblica).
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

    void Start()
    {
        CurrentController = this;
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

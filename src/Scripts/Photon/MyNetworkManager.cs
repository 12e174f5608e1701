/*
 * Connects to Photon multiplayer with custom authentication and routes Photon callbacks to the
 * menu UI. ConnectMultiPlayer joins the lobby at once if already connected, or else connects
 * first. OnJoinedLobby then opens room selection, and OnJoinedRoom opens the wait room. Disconnect
 * sets the static LoggingOut flag so that OnDisconnectedFromPhoton skips its error message for a
 * deliberate logout.
 */
using UnityEngine;

public class MyNetworkManager : MonoBehaviour
{
	public static MyNetworkManager CurrentManager;

	public static bool LoggingOut;

	public MyNetworkManager()
	{
	}
	public static string GameVersion = "LorviLia_v0003";

	public static string PhotonPwd = string.Empty;

	public static bool IsMobilePlatform()
	{
		bool ret = false;
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			ret = true;
		return ret;
	}

	// Use this for initialization
	void Start()
	{
		// The first instance to start becomes the shared CurrentManager, and later instances leave
		// it unchanged.
		if (CurrentManager == null)
			CurrentManager = this;
	}

	public void ConnectMultiPlayer()
	{
		PhotonNetwork.offlineMode = false;
		// With autoJoinLobby set, the connect branch also ends in OnJoinedLobby, so both branches
		// reach room selection.
		PhotonNetwork.autoJoinLobby = true;

		if (PhotonNetwork.connectedAndReady)
		{
			PhotonNetwork.JoinLobby();
		}
		else
		{

			// The wait indicator is hidden again in OnJoinedLobby or OnFailedToConnectToPhoton.
			OnlineAccountController.CurrentController.ShowWait(true);

			PhotonNetwork.player.name = OnlineAccountController.CurrentController.currentuser.user;
			PhotonNetwork.AuthValues = new AuthenticationValues();
			PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.Custom;
			PhotonNetwork.AuthValues.AddAuthParameter("username", OnlineAccountController.CurrentController.currentuser.user);
			PhotonNetwork.AuthValues.AddAuthParameter("password", PhotonPwd);
			PhotonNetwork.AuthValues.AddAuthParameter("gameid", "YOUR_GAME_ID");
			PhotonNetwork.ConnectUsingSettings(GameVersion);
		}
	}

	void OnJoinedLobby()
	{
		if (!PhotonNetwork.offlineMode)
		{
			OnlineAccountController.CurrentController.ShowWait(false);

			GUIManagerMenu.CurrentGuiManager.GotoRoomSelection();
		}
	}

	void OnDisconnectedFromPhoton()
	{
		if (!LoggingOut)
			GUIManagerMenu.CurrentGuiManager.showmessage("Error: Disconnected from Multiplayer Network", OnlineAccountController.CurrentController.ForceDisconnect);
		// Reset so that the next unexpected drop is reported again.
		LoggingOut = false;
	}

	void OnFailedToConnectToPhoton()
	{
		OnlineAccountController.CurrentController.ShowWait(false);
		GUIManagerMenu.CurrentGuiManager.showmessage("Error during multiplayer server connection", null);
	}

	void OnPhotonRandomJoinFailed()
	{
		// A failed random join falls back to creating a room, and a null name lets the server
		// assign one.
		PhotonNetwork.CreateRoom(null);

	}

	void OnJoinedRoom()
	{
		if (!PhotonNetwork.offlineMode)
		{
			OnlineAccountController.CurrentController.DisplayWaitRoom();
			GUIManagerMenu.CurrentGuiManager.GoToWaitRoom();
		}
	}

	void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		GUIManagerMenu.CurrentGuiManager.showmessage("OnPhotonCreateRoomFailed: " + DescribeError(codeAndMsg), null);
	}

	void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		GUIManagerMenu.CurrentGuiManager.showmessage("OnPhotonJoinRoomFailed: " + DescribeError(codeAndMsg), null);
	}

	private static string DescribeError(object[] codeAndMsg)
	{
		// Short or missing data gives an empty string; otherwise {12, "msg"} gives "12 msg".
		if (codeAndMsg == null || codeAndMsg.Length < 2)
			return string.Empty;
		return codeAndMsg[0] + " " + codeAndMsg[1];
	}

	public void Disconnect()
	{
		// The flag is set only when a connection exists, so it is never left set when no
		// disconnect callback follows.
		LoggingOut = PhotonNetwork.connectionState != ConnectionState.Disconnected;
		PhotonNetwork.Disconnect();
	}
}

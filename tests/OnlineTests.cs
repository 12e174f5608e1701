// The online account, cloud slot sync and multiplayer rooms, against the server stand-in on a free loopback port.
using System;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class OnlineTests : IDisposable
{
	private readonly GameServer server = new GameServer();
	private readonly Game g;

	public OnlineTests()
	{
		Environment.SetEnvironmentVariable("CAMALEONTE_SERVER", server.Address);
		OnlineAccountController.currentid_session = string.Empty;
		server.Accounts.Add(new GameServer.Account { user = "mario", password = "pippo1", email = "m@x.it", confirmed = true, level = 3 });
		g = new Game();
		g.Run("load main");
	}

	public void Dispose() { server.Dispose(); Environment.SetEnvironmentVariable("CAMALEONTE_SERVER", null); }

	private static string Text(string path) { return GameObject.Find("GUIMenu/" + path).GetComponent<UILabel>().text; }
	private static string Message() { return Text("frmDialogSingleMessage/lmessage"); }
	private static bool Shown(string form) { return GameObject.Find("GUIMenu/" + form).transform.localPosition == Vector3.zero; }

	private void Login(string user, string password)
	{
		g.Run("click GUIMenu/frmMain/btonlinemode\ntype GUIMenu/frmOnline/suser " + user + "\ntype GUIMenu/frmOnline/spassword " + password + "\nclick GUIMenu/frmOnline/btlogin\nframes 2");
	}

	[Fact]
	public void NewAccountIsConfirmedByMailThenLogsIn()
	{
		g.Run("click GUIMenu/frmMain/btonlinemode\nclick GUIMenu/frmOnline/btgotonewaccount\ntype GUIMenu/frmNewAccount/savatar luigi\ntype GUIMenu/frmNewAccount/spassword1 abcd\ntype GUIMenu/frmNewAccount/spassword2 abcd\ntype GUIMenu/frmNewAccount/semail l@x.it\nclick GUIMenu/frmNewAccount/btsignin\nframes 2\nclick GUIMenu/frmDialogSingleMessage/btok");
		Assert.True(Shown("frmOnline"));
		Login("luigi", "abcd");
		Assert.Contains("not confirmed", Message());
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\ntype GUIMenu/frmSendEmail/ssendemail l@x.it\nclick GUIMenu/frmSendEmail/btsendemail\nframes 2");
		Assert.Equal("The confirmation e-mail has been sent again", Message());
		string mail = server.Mails[server.Mails.Count - 1];
		new HttpClient().GetStringAsync(mail.Substring(mail.IndexOf("http"))).Wait();
		Login("luigi", "wrong");
		Assert.Contains("Wrong user or password", Message());
		Login("luigi", "abcd");
		Assert.True(Shown("frmLoggedIn"));
		Assert.Equal("luigi", OnlineAccountController.CurrentController.currentuser.user);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ChangePasswordLogoutForgottenPasswordAndRemoveAccount()
	{
		Login("mario", "pippo1");
		Assert.Equal("max level 1-4", Text("frmLoggedIn/lmaxlevel"));
		g.Run("click GUIMenu/frmLoggedIn/btcambiapwd\ntype GUIMenu/frmCambiaPwd/soldpassword bad\ntype GUIMenu/frmCambiaPwd/snewpassword1 pluto2\ntype GUIMenu/frmCambiaPwd/snewpassword2 pluto2\nclick GUIMenu/frmCambiaPwd/btconfirmcambiapwd\nframes 2");
		Assert.Contains("Wrong password", Message());
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\ntype GUIMenu/frmCambiaPwd/soldpassword pippo1\nclick GUIMenu/frmCambiaPwd/btconfirmcambiapwd\nframes 2\nclick GUIMenu/frmDialogSingleMessage/btok");
		g.Run("click GUIMenu/frmLoggedIn/btroomselection\nframes 3\nclick GUIMenu/frmLoggedIn/btlogout\nframes 3");
		Assert.True(Shown("frmOnline"));
		Assert.Equal("", OnlineAccountController.currentid_session);
		g.Run("click GUIMenu/frmOnline/btforgotpassword\ntype GUIMenu/frmSendPwd/ssendpwd m@x.it\nclick GUIMenu/frmSendPwd/btsendpwd\nframes 2");
		Assert.EndsWith("password pluto2", server.Mails[0]);
		Login("mario", "pluto2");
		g.Run("click GUIMenu/frmLoggedIn/btshowremoveaccount\nclick GUIMenu/frmLoggedIn/btremoveaccount\nframes 3");
		Assert.Equal("Account removed", Message());
		Assert.Empty(server.Accounts);
		Assert.Equal(0, Engine.Errors);
	}

	// needs the cloud (issue 13)
	[Fact(Skip="needs two games: issue 13")]
	public void PrivateRoomAsksItsPasswordAndTheMasterStartsItsLevel()
	{
		Login("mario", "pippo1");
		g.Run("click GUIMenu/frmLoggedIn/btroomselection\nframes 3\nclick GUIMenu/frmRoomSelection/btback\nclick GUIMenu/frmLoggedIn/btback\nframes 3");
		Assert.True(Shown("frmMain"));
		g.Run("click GUIMenu/frmMain/btonlinemode\nclick GUIMenu/frmLoggedIn/btroomselection\nframes 3\nclick GUIMenu/frmRoomSelection/btcreateroom\nclick GUIMenu/frmCreateRoom/btleveldown\nclick GUIMenu/frmCreateRoom/chkprivateroom\ntype GUIMenu/frmCreateRoom/sroompassword 1234\nclick GUIMenu/frmCreateRoom/btcreateroomandwait\nframes 3");
		Assert.Equal("1234", Text("frmWaitRoom/sroompassword"));
		g.Run("click GUIMenu/frmWaitRoom/btback\nframes 4\nclick GUIMenu/frmRoomSelection/posizione0\ntype GUIMenu/frmJoinRoom/senterroompassword 9999\nclick GUIMenu/frmJoinRoom/btjoinroom");
		Assert.Equal("Wrong room password", Message());
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\ntype GUIMenu/frmJoinRoom/senterroompassword 1234\nclick GUIMenu/frmJoinRoom/btjoinroom\nframes 3");
		Assert.True(Shown("frmWaitRoom"));
		Assert.Equal(0, Engine.Errors);
		g.Run("click GUIMenu/frmWaitRoom/btstartnetworkgame\nframes 1");
		Assert.Equal("world1-3", Application.loadedLevelName);
		// online, the next level posts the score first and shows the server's error on the game's screen
		OnlineAccountController.currentid_session = "expired";
		NetworkGameController.CurrentGameController.BTNextLevel_OnClick();
		g.Run("frames 2");
		Assert.Contains("Error Id", GameObject.Find("GUIGame/frmDialogSingleMessage/lmessage").GetComponent<UILabel>().text);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void RoomsAboveThePlayersLevelOrFullKeepHimOut()
	{
		Login("mario", "pippo1");
		g.Run("click GUIMenu/frmLoggedIn/btroomselection\nframes 3\nclick GUIMenu/frmRoomSelection/btcreateroom\nclick GUIMenu/frmCreateRoom/btcreateroomandwait\nframes 3\nclick GUIMenu/frmWaitRoom/btback\nframes 4");
		OnlineAccountController.currentlevel = 2;
		g.Run("click GUIMenu/frmRoomSelection/btrefreshroom\nclick GUIMenu/frmRoomSelection/posizione0");
		Assert.Equal("You cannot enter this room until you reach level 1-4", Message());
		RoomController room = GameObject.Find("GUIMenu/frmRoomSelection/posizione0").GetComponent<RoomController>();
		room.SetRoom(room.RoomName, 0, 2, 4, "", false);
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\nclick GUIMenu/frmRoomSelection/posizione0");
		Assert.Equal("You cannot enter this room because the room is full", Message());
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void SlotSyncUploadsThenDownloadsTheNewerSlot()
	{
		g.Run("click GUIMenu/frmMain/btstorymode\nclick GUIMenu/frmSlotSelection/btsync");
		Assert.Equal("login to multiplayer zone if you want to use this feature", Message());
		StoryModeInfo story = GameObject.Find("GUIManagerMenu").GetComponent<StoryModeInfo>();
		story.score = 777;
		story.SetDate(new DateTime(2020, 5, 6, 7, 8, 9));
		story.Save();
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\nclick GUIMenu/frmSlotSelection/btback");
		Login("mario", "pippo1");
		g.Run("click GUIMenu/frmLoggedIn/btback\nframes 1\nclick GUIMenu/frmMain/btstorymode\nclick GUIMenu/frmSlotSelection/btsync\nframes 2\nclick GUIMenu/frmSlotSync/btdevicetocloud\nframes 2");
		Assert.Equal("Slot synced", Message());
		g.Run("click GUIMenu/frmDialogSingleMessage/btok\nclick GUIMenu/frmSlotSelection/bteraseslot\nclick GUIMenu/frmDialog/btyes\nclick GUIMenu/frmSlotSelection/btsync\nframes 2\nclick GUIMenu/frmSlotSync/btcloudtodevice\nframes 2");
		Assert.Equal("Slot synced", Message());
		Assert.Equal(777, story.score);
		Assert.Equal(0, Engine.Errors);
	}
}
